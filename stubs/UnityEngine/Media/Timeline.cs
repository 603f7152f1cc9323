// Stand-in for Unity's Timeline package (UnityEngine.Timeline): a TimelineAsset holds tracks, a track holds
// clips (a PlayableAsset placed at start for duration) and markers; built with Unity's public API
// (CreateTrack<T>, CreateClip<T>, CreateMarker<T>). A PlayableDirector plays it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public readonly Type type;
        public TrackBindingTypeAttribute(Type type) { this.type = type; }
    }

    public interface ITimeControl
    {
        void SetTime(double time);
        void OnControlTimeStart();
        void OnControlTimeStop();
    }

    public interface IMarker
    {
        double time { get; set; }
    }

    public abstract class Marker : ScriptableObject, IMarker
    {
        public double time { get; set; }
    }

    public class TimelineClip
    {
        public Object asset { get; set; }
        public double start { get; set; }
        public double duration { get; set; }
        public double end => start + duration;
    }

    public abstract class TrackAsset : PlayableAsset
    {
        internal readonly List<TimelineClip> clips = new();
        internal readonly List<IMarker> markers = new();

        // A clip whose asset is a new T, placed after the track's last clip, as long as the asset's duration (else 5 s).
        public TimelineClip CreateClip<T>() where T : ScriptableObject, IPlayableAsset
        {
            var asset = ScriptableObject.CreateInstance<T>();
            var length = asset.duration;
            var clip = new TimelineClip
            {
                asset = asset,
                start = clips.Count == 0 ? 0 : clips.Max(c => c.end),
                duration = length > 0 && !double.IsInfinity(length) ? length : 5,
            };
            clips.Add(clip);
            return clip;
        }

        public T CreateMarker<T>(double time) where T : ScriptableObject, IMarker
        {
            var marker = ScriptableObject.CreateInstance<T>();
            marker.time = time;
            markers.Add(marker);
            return marker;
        }

        // Unity's default mixer: a plain playable with one input a clip.
        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => Playable.Create(graph, inputCount);

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;

        public override double duration =>
            clips.Select(c => c.end).Concat(markers.Select(m => m.time)).DefaultIfEmpty(0).Max();

        public override IEnumerable<PlayableBinding> outputs
        {
            get
            {
                yield return new PlayableBinding
                {
                    sourceObject = this,
                    outputTargetType = GetType().GetCustomAttribute<TrackBindingTypeAttribute>(true)?.type,
                };
            }
        }
    }

    public class PlayableTrack : TrackAsset { }

    [TrackBindingType(typeof(Animator))]
    public class AnimationTrack : TrackAsset { }

    // Markers that belong to the timeline itself: they notify the director's own GameObject.
    public class MarkerTrack : TrackAsset { }

    [TrackClipType(typeof(ControlPlayableAsset))]
    public class ControlTrack : TrackAsset { }

    // A control clip: drives the ITimeControl components of sourceGameObject (resolved through the director).
    public class ControlPlayableAsset : PlayableAsset
    {
        public ExposedReference<GameObject> sourceGameObject;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<TimeControlPlayable>.Create(graph);
            var source = sourceGameObject.Resolve(graph.GetResolver());
            if (source != null)
                playable.GetBehaviour().controls = source.GetComponents<MonoBehaviour>().OfType<ITimeControl>().ToList();
            return playable;
        }
    }

    // Unity's behaviour for ITimeControl on a control clip: start as the clip begins, time each frame, stop as it ends.
    public class TimeControlPlayable : PlayableBehaviour
    {
        internal List<ITimeControl> controls = new();

        public override void OnBehaviourPlay(Playable playable, FrameData info)
        {
            foreach (var c in controls) c.OnControlTimeStart();
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            foreach (var c in controls) c.SetTime(playable.GetTime());
        }

        public override void OnBehaviourPause(Playable playable, FrameData info)
        {
            foreach (var c in controls) c.OnControlTimeStop();
        }
    }

    public class TimelineAsset : PlayableAsset
    {
        public enum DurationMode { BasedOnClips, FixedLength }

        internal readonly List<TrackAsset> tracks = new();

        public DurationMode durationMode { get; set; }
        public double fixedDuration { get; set; }
        public MarkerTrack markerTrack { get; private set; }

        public T CreateTrack<T>(string trackName = null) where T : TrackAsset, new()
        {
            var track = ScriptableObject.CreateInstance<T>();
            track.name = trackName ?? typeof(T).Name;
            tracks.Add(track);
            return track;
        }

        public void CreateMarkerTrack()
        {
            if (markerTrack != null) return;
            markerTrack = ScriptableObject.CreateInstance<MarkerTrack>();
            markerTrack.name = "Markers";
        }

        public override double duration => durationMode == DurationMode.FixedLength
            ? fixedDuration
            : tracks.Append(markerTrack).Where(t => t != null).Select(t => t.duration).DefaultIfEmpty(0).Max();

        public override IEnumerable<PlayableBinding> outputs => tracks.SelectMany(t => t.outputs);

        // The director builds the graph track by track (see PlayableDirector); the timeline's own playable is not used.
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;
    }
}
