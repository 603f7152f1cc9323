// Stand-in for Unity's UnityEngine.Playables.PlayableDirector: plays a TimelineAsset in game time (scaled deltaTime,
// stepped once a frame on Engine.FrameUpdate). Play builds the graph: each track's mixer (CreateTrackMixer) with
// its clips' playables (CreatePlayable) as inputs. Each frame a clip is active while start <= time < end (a clip
// shorter than a frame is active for the frame it passes). Behaviours get OnGraphStart / OnBehaviourPlay /
// ProcessFrame (playerData = the track's binding) / OnBehaviourPause / OnGraphStop. Markers are sent, as their time
// passes, to the INotificationReceiver components of the track binding's GameObject (the director's own for the
// timeline's marker track or an unbound track). Pause stops the graph (behaviours pause) and Resume restarts it; at the end
// the graph stops and stopped is raised. Wrap mode is none.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        sealed class ClipRun { public TimelineClip clip; public Playable playable; public bool active; }
        sealed class TrackRun { public Playable mixer; public object binding; public readonly List<ClipRun> clips = new(); }
        sealed class MarkerRun { public IMarker marker; public GameObject target; public Playable origin; public bool fired; }
        sealed class Run
        {
            public readonly List<TrackRun> tracks = new();
            public readonly List<MarkerRun> markers = new();
            public bool playing, evaluated;
            public double lastTime;
        }

        readonly Dictionary<Object, Object> bindings = new();
        readonly Dictionary<PropertyName, Object> references = new();
        PlayableAsset asset;
        Run run;

        /// <summary>
        /// Unity's director also raises played and paused events. Only stopped exists here. It is
        /// raised by Stop and by reaching the end, never by Pause or by assigning another asset.
        /// </summary>
        public event Action<PlayableDirector> stopped;

        public double initialTime { get; set; }
        /// <summary>
        /// Unity lets scripts set time to seek. Here it is set only by Play (to initialTime) and
        /// advanced by Tick with scaled deltaTime.
        /// </summary>
        public double time { get; private set; }
        public double duration => asset == null ? 0 : asset.duration;
        public PlayState state => run != null && run.playing ? PlayState.Playing : PlayState.Paused;

        // Another asset drops the current graph without raising stopped.
        public PlayableAsset playableAsset
        {
            get => asset;
            set
            {
                if (ReferenceEquals(value, asset)) return;
                if (run != null && run.playing) StopGraph(run);
                run = null;
                asset = value;
            }
        }

        public void Play(PlayableAsset asset)
        {
            playableAsset = asset;
            Play();
        }

        // Builds the graph and plays from initialTime; on a paused graph, resumes.
        public void Play()
        {
            if (asset == null) return;
            if (run != null) { Resume(); return; }
            var r = run = new Run();
            time = initialTime;
            Build(r);
            FrameTasks.Add(() => Tick(r));
            StartGraph(r);
        }

        public void Pause()
        {
            if (run != null && run.playing) StopGraph(run);
        }

        public void Resume()
        {
            if (run != null && !run.playing) StartGraph(run);
        }

        public void Stop()
        {
            var r = run;
            if (r == null) return;
            if (r.playing) StopGraph(r);
            run = null;
            stopped?.Invoke(this);
        }

        public void SetGenericBinding(Object key, Object value) => bindings[key] = value;
        public Object GetGenericBinding(Object key) => key is not null && bindings.TryGetValue(key, out var v) ? v : null;

        public void SetReferenceValue(PropertyName id, Object value) => references[id] = value;
        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            idValid = references.TryGetValue(id, out var value);
            return value;
        }
        public void ClearReferenceValue(PropertyName id) => references.Remove(id);

        void Build(Run r)
        {
            var graph = new PlayableGraph(this);
            if (asset is not TimelineAsset timeline) return;
            foreach (var track in timeline.tracks)
            {
                var tr = new TrackRun { binding = GetGenericBinding(track) };
                var clips = track.clips;
                Engine.Safe(() => tr.mixer = track.CreateTrackMixer(graph, gameObject, clips.Count));
                if (tr.mixer.IsNull()) tr.mixer = Playable.Create(graph, clips.Count);
                for (int i = 0; i < clips.Count; i++)
                {
                    var cr = new ClipRun { clip = clips[i] };
                    Engine.Safe(() => cr.playable = ((IPlayableAsset)cr.clip.asset).CreatePlayable(graph, gameObject));
                    if (cr.playable.IsNull()) cr.playable = Playable.Create(graph);
                    var mixer = tr.mixer.node;
                    while (mixer.inputs.Count <= i) mixer.inputs.Add(null);
                    mixer.inputs[i] = cr.playable.node;
                    tr.clips.Add(cr);
                }
                var bound = tr.binding as GameObject ?? (tr.binding as Component)?.gameObject;
                AddMarkers(r, track, bound ?? gameObject, tr.mixer);
                r.tracks.Add(tr);
            }
            if (timeline.markerTrack != null) AddMarkers(r, timeline.markerTrack, gameObject, Playable.Null);
            r.markers.Sort((a, b) => a.marker.time.CompareTo(b.marker.time));
        }

        // Markers before the start time are not sent.
        void AddMarkers(Run r, TrackAsset track, GameObject target, Playable origin)
        {
            foreach (var m in track.markers)
                r.markers.Add(new MarkerRun { marker = m, target = target, origin = origin, fired = m.time < initialTime });
        }

        void StartGraph(Run r)
        {
            r.playing = true;
            foreach (var tr in r.tracks)
            {
                Call(tr.mixer, b => b.OnGraphStart(tr.mixer));
                foreach (var cr in tr.clips) Call(cr.playable, b => b.OnGraphStart(cr.playable));
            }
            foreach (var tr in r.tracks)
            {
                Call(tr.mixer, b => b.OnBehaviourPlay(tr.mixer, default));
                foreach (var cr in tr.clips.Where(c => c.active)) ClipPlay(cr);
            }
        }

        void StopGraph(Run r)
        {
            r.playing = false;
            foreach (var tr in r.tracks)
            {
                foreach (var cr in tr.clips.Where(c => c.active)) ClipPause(cr);
                Call(tr.mixer, b => b.OnBehaviourPause(tr.mixer, default));
            }
            foreach (var tr in r.tracks)
            {
                Call(tr.mixer, b => b.OnGraphStop(tr.mixer));
                foreach (var cr in tr.clips) Call(cr.playable, b => b.OnGraphStop(cr.playable));
            }
        }

        // Once a frame; true drops the task.
        bool Tick(Run r)
        {
            if (r != run || this == null) return true;
            if (!r.playing || !isActiveAndEnabled) return false;
            if (r.evaluated) time += Time.deltaTime;
            double end = duration, t = Math.Min(time, end), prev = r.evaluated ? r.lastTime : t;
            r.evaluated = true;
            r.lastTime = t;
            Evaluate(r, prev, t);
            if (r == run && r.playing && time >= end) Stop();
            return r != run;
        }

        void Evaluate(Run r, double prev, double t)
        {
            foreach (var tr in r.tracks)
            {
                var on = tr.clips.Select(cr => cr.clip.start <= t && (t < cr.clip.end || (!cr.active && cr.clip.end > prev))).ToList();
                for (int i = 0; i < on.Count; i++)
                {
                    var cr = tr.clips[i];
                    if (on[i] || !cr.active) continue;
                    cr.active = false;
                    ClipPause(cr);
                }
                for (int i = 0; i < on.Count; i++)
                {
                    var cr = tr.clips[i];
                    if (!on[i]) continue;
                    cr.playable.SetTime(Math.Clamp(t - cr.clip.start, 0, cr.clip.duration));
                    if (cr.active) continue;
                    cr.active = true;
                    ClipPlay(cr);
                }
                foreach (var cr in tr.clips.Where(c => c.active)) Call(cr.playable, b => b.ProcessFrame(cr.playable, default, tr.binding));
                Call(tr.mixer, b => b.ProcessFrame(tr.mixer, default, tr.binding));
                if (r != run || !r.playing) return;
            }
            foreach (var m in r.markers)
            {
                if (m.fired || m.marker.time > t) continue;
                m.fired = true;
                if (m.marker is not INotification n || m.target == null) continue;
                foreach (var receiver in m.target.components.OfType<INotificationReceiver>().ToList())
                    Engine.Safe(() => receiver.OnNotify(m.origin, n, null));
                if (r != run || !r.playing) return;
            }
        }

        static void ClipPlay(ClipRun cr) => Call(cr.playable, b => b.OnBehaviourPlay(cr.playable, default));
        static void ClipPause(ClipRun cr) => Call(cr.playable, b => b.OnBehaviourPause(cr.playable, default));

        // An exception in a behaviour is logged and playback goes on, as in Unity.
        static void Call(Playable p, Action<PlayableBehaviour> call)
        {
            var b = p.node?.behaviour;
            if (b != null) Engine.Safe(() => call(b));
        }
    }
}
