// Stand-in for the Unity engine: AudioSource and AudioClip hold state only; nothing is heard. A clip
// with a length ends that many seconds after Play unless looped; one without (a placeholder) plays on.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private bool _playing;
        private float _started;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return _playing && clip != null && (loop || clip.length <= 0 || Time.realtimeSinceStartup - _started < clip.length); }
        }

        public void Play()
        {
            _playing = clip != null;
            _started = Time.realtimeSinceStartup;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
