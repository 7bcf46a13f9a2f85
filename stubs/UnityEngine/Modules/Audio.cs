// Stand-in for Unity's audio module (UnityEngine.AudioSource, AudioClip, AudioListener); the engine
// can't be had here and nothing is heard: sources play nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void Play() { }

        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioListener : Behaviour
    {
        // Master volume; back to 1 on Host.Reset.
        public static float volume = 1f;

        static AudioListener()
        {
            Host.OnReset(() => volume = 1f);
        }
    }
}
