// Stand-in for Unity's post-processing stack v2 (UnityEngine.Rendering.PostProcessing): volumes, profiles,
// effect settings with override parameters, PostProcessManager.QuickVolume and RuntimeUtilities.DestroyVolume.
// Values are kept; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;

        /// <summary>Sets the value (Unity also marks it overridden).</summary>
        public void Override(T x) => value = x;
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
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile { get; set; }
    }

    public sealed class PostProcessManager
    {
        static PostProcessManager current;
        public static PostProcessManager instance => current ??= new PostProcessManager();

        /// <summary>Spawns a volume named "Quick Volume" with a new profile holding the settings (layer and priority are not kept).</summary>
        public PostProcessVolume QuickVolume(int layer, float priority, params PostProcessEffectSettings[] settings)
        {
            var volume = new GameObject("Quick Volume").AddComponent<PostProcessVolume>();
            volume.profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            volume.profile.settings.AddRange(settings);
            return volume;
        }
    }

    public static class RuntimeUtilities
    {
        /// <summary>Destroys the volume (its object too when asked) and, when asked, its profile with the profile's settings.</summary>
        public static void DestroyVolume(PostProcessVolume volume, bool destroyProfile, bool destroyGameObject = false)
        {
            if (volume == null) return;
            if (destroyProfile)
            {
                foreach (var effect in volume.profile.settings) Object.Destroy(effect);
                Object.Destroy(volume.profile);
            }
            Object.Destroy(destroyGameObject ? volume.gameObject : volume);
        }
    }
}
