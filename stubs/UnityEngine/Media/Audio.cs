// Stand-in for UnityEngine (Unity 5.x): audio, which keeps state only.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // A placeholder clip has no samples; 0 means "plays until stopped".
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private bool mPlaying;
        private float mStartTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get
            {
                if (!mPlaying || clip == null)
                {
                    return false;
                }
                if (!loop && clip.length > 0f && Time.time - mStartTime >= clip.length)
                {
                    mPlaying = false;
                }
                return mPlaying;
            }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            mPlaying = true;
            mStartTime = Time.time;
        }

        public void Stop()
        {
            mPlaying = false;
        }

        /// <summary>
        /// PlayOneShot does nothing in this stub and leaves isPlaying unchanged, unlike Unity,
        /// which plays the given clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
