// Stand-in for Unity's audio (UnityEngine, UnityEngine.Audio): a source plays its clip for the clip's length, in
// real time and not while the listener is paused; nothing is heard. The host may print what starts playing.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour, ITickable
    {
        private bool _playing;
        private float _elapsed;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        /// <summary>
        /// Told of every source that starts playing a clip. Not a Unity member: the host prints it.
        /// </summary>
        public static event Action<AudioSource> started;

        public bool isPlaying
        {
            get { return _playing && clip != null && (loop || _elapsed < clip.length); }
        }

        public void Play()
        {
            _playing = true;
            _elapsed = 0f;
            if (clip != null && started != null)
            {
                started(this);
            }
        }

        public void Stop()
        {
            _playing = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip == null ? 0f : clip.length);
        }

        internal override void OnEngineEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        void ITickable.Tick()
        {
            if (_playing && !AudioListener.pause && enabled)
            {
                _elapsed += Time.unscaledDeltaTime;
            }
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// The snapshot that the mixer moves to last. Not a Unity member.
        /// </summary>
        public static AudioMixerSnapshot current { get; private set; }

        public void TransitionTo(float timeToReach)
        {
            current = this;
        }
    }
}
