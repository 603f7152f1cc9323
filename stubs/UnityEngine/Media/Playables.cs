// Stand-in for Unity's UnityEngine.Playables graph types: Playable and ScriptPlayable<T> are handles on
// a node (behaviour, inputs, local time) of a PlayableGraph that a PlayableDirector builds;
// PlayableAsset, PlayableBinding, ExposedReference<T>, PropertyName and the notification interfaces.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    // Unity's FrameData carries evaluation details that the game's behaviours never read.
    public struct FrameData { }

    internal sealed class PlayableNode
    {
        internal PlayableBehaviour behaviour;
        internal readonly List<PlayableNode> inputs = new();
        internal double time;
    }

    public struct Playable : IEquatable<Playable>
    {
        internal readonly PlayableNode node;
        internal Playable(PlayableNode node) { this.node = node; }

        public static Playable Null => default;

        public static Playable Create(PlayableGraph graph, int inputCount = 0) => new(graph.NewNode(null, inputCount));

        public bool IsNull() => node == null;
        public int GetInputCount() => node.inputs.Count;
        public Playable GetInput(int inputIndex) => new(node.inputs[inputIndex]);
        /// <summary>
        /// Unlike Unity, where a playing graph advances each playable's local time, this time
        /// changes only through SetTime, which the director calls each frame for every clip that is
        /// on.
        /// </summary>
        public double GetTime() => node.time;
        public void SetTime(double value) => node.time = value;

        public bool Equals(Playable other) => node == other.node;
        public override bool Equals(object obj) => obj is Playable p && Equals(p);
        public override int GetHashCode() => node?.GetHashCode() ?? 0;
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        readonly PlayableNode node;
        ScriptPlayable(PlayableNode node) { this.node = node; }

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) => new(graph.NewNode(new T(), inputCount));

        // Unity copies the template's values into the new behaviour.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0) =>
            new(graph.NewNode(template == null ? new T() : (T)template.Copy(), inputCount));

        public T GetBehaviour() => (T)node?.behaviour;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new(playable.node);

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.node != null && playable.node.behaviour is not T)
                throw new InvalidCastException("Can't cast the playable to ScriptPlayable<" + typeof(T).Name + ">");
            return new ScriptPlayable<T>(playable.node);
        }
    }

    // A handle on the graph a director builds; its resolver is the director (IExposedPropertyTable).
    public struct PlayableGraph
    {
        readonly IExposedPropertyTable resolver;
        internal PlayableGraph(IExposedPropertyTable resolver) { this.resolver = resolver; }

        public IExposedPropertyTable GetResolver() => resolver;

        internal PlayableNode NewNode(PlayableBehaviour behaviour, int inputCount)
        {
            var node = new PlayableNode { behaviour = behaviour };
            for (int i = 0; i < inputCount; i++) node.inputs.Add(null);
            return node;
        }
    }

    /// <summary>
    /// Unity's PlayableBehaviour also has OnPlayableCreate, OnPlayableDestroy, PrepareFrame and
    /// PrepareData. None of them exists here, so the director only ever calls the five hooks below.
    /// </summary>
    public abstract class PlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }

        internal PlayableBehaviour Copy() => (PlayableBehaviour)MemberwiseClone();
    }

    // One output of an asset; for a timeline, one per track, keyed by the track (sourceObject).
    public struct PlayableBinding
    {
        /// <summary>
        /// Unity's PlayableBinding also carries a streamName. This stub keeps only the source
        /// object and the target type.
        /// </summary>
        public Object sourceObject { get; internal set; }
        public Type outputTargetType { get; internal set; }
    }

    public interface IPlayableAsset
    {
        double duration { get; }
        IEnumerable<PlayableBinding> outputs { get; }
        Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        public virtual double duration => double.PositiveInfinity;
        public virtual IEnumerable<PlayableBinding> outputs => Array.Empty<PlayableBinding>();
    }

    public interface INotification
    {
        PropertyName id { get; }
    }

    public interface INotificationReceiver
    {
        void OnNotify(Playable origin, INotification notification, object context);
    }
}

namespace UnityEngine
{
    // A name kept as its hash (0 for null or empty), as Unity's PropertyName is.
    public struct PropertyName : IEquatable<PropertyName>
    {
        readonly int id;

        public PropertyName(string name) { id = string.IsNullOrEmpty(name) ? 0 : Crc32.Hash(name); }

        public static implicit operator PropertyName(string name) => new(name);
        public static bool operator ==(PropertyName a, PropertyName b) => a.id == b.id;
        public static bool operator !=(PropertyName a, PropertyName b) => a.id != b.id;
        public bool Equals(PropertyName other) => id == other.id;
        public override bool Equals(object obj) => obj is PropertyName p && p.id == id;
        public override int GetHashCode() => id;
        public override string ToString() => "PropertyName(" + id + ")";
    }

    public interface IExposedPropertyTable
    {
        void SetReferenceValue(PropertyName id, Object value);
        Object GetReferenceValue(PropertyName id, out bool idValid);
        void ClearReferenceValue(PropertyName id);
    }

    // A reference an asset can't hold directly: resolved by name through the table (the director), else defaultValue.
    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
            {
                var value = resolver.GetReferenceValue(exposedName, out bool valid);
                if (valid) return value as T;
            }
            return defaultValue as T;
        }
    }

    // CRC-32 of the UTF-8 bytes: the stable string hash behind Animator.StringToHash and PropertyName.
    internal static class Crc32
    {
        static readonly uint[] table = BuildTable();

        static uint[] BuildTable()
        {
            var t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[i] = c;
            }
            return t;
        }

        internal static int Hash(string s)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(s ?? "")) crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)~crc;
        }
    }
}
