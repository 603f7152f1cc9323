// Stand-in for Unity's AudioSource and AudioClip (and UnityEngine.Audio's AudioMixerGroup): nothing is heard.
// A clip is a placeholder with a name and a length; Play prints "[Sound] CLIPNAME" and the source is playing for
// the clip's length in real (unscaled) time, or until Stop, or forever while loop is set.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new() { name = name, length = frequency == 0 ? 0 : (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float panStereo;
        public bool loop;
        bool playing;
        double startedAt;

        public bool isPlaying => playing && clip != null && isActiveAndEnabled && (loop || Time.unscaledTimeD - startedAt < clip.length);

        // As Unity, a disabled source or one without a clip doesn't play.
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            playing = true;
            startedAt = Time.unscaledTimeD;
            Engine.Print("[Sound] " + clip.name);
        }

        public void Stop() => playing = false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
