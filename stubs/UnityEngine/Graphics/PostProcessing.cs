// Stand-in for Unity's post-processing stack v2 (UnityEngine.Rendering.PostProcessing): volumes, profiles,
// effect settings with override parameters, and PostProcessManager.QuickVolume. Values are kept; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public bool overrideState;
        public T value;

        /// <summary>Sets the value and marks it overridden.</summary>
        public void Override(T x)
        {
            overrideState = true;
            value = x;
        }
    }

    public sealed class BoolParameter : ParameterOverride<bool> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter();
    }

    public sealed class MotionBlur : PostProcessEffectSettings { }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public PostProcessEffectSettings AddSettings(PostProcessEffectSettings effect)
        {
            settings.Add(effect);
            return effect;
        }

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.Find(s => s is T) as T;
            return outSetting != null;
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile { get; set; }
        public bool isGlobal;
        public float priority;
        public float weight = 1f;
    }

    public sealed class PostProcessManager
    {
        static PostProcessManager current;
        public static PostProcessManager instance => current ??= new PostProcessManager();

        /// <summary>Spawns a global volume named "Quick Volume" on that layer, with a new profile holding the settings.</summary>
        public PostProcessVolume QuickVolume(int layer, float priority, params PostProcessEffectSettings[] settings)
        {
            var go = new GameObject("Quick Volume") { layer = layer };
            var volume = go.AddComponent<PostProcessVolume>();
            volume.priority = priority;
            volume.isGlobal = true;
            volume.profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            foreach (var s in settings) volume.profile.AddSettings(s);
            return volume;
        }
    }
}
