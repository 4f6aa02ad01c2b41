// Stand-in for UnityEngine.AudioSource and AudioClip: nothing is heard; a clip plays for its length in game time
// (scaled time; pitch is kept, not acted on), loops when asked, and isPlaying follows.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public sealed class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> playing = new List<AudioSource>();
        bool started;

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public float time;

        public bool isPlaying => started;

        public void Play()
        {
            if (clip == null) return;
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            time = 0f;
            started = true;
            if (!playing.Contains(this)) playing.Add(this);
        }

        public void Stop()
        {
            started = false;
            time = 0f;
            playing.Remove(this);
        }

        internal override void EngineDisable() => Stop();

        internal static void Advance(float dt)
        {
            foreach (var s in playing.ToArray())
            {
                if (!Alive(s) || s.clip == null)
                {
                    playing.Remove(s);
                    continue;
                }
                // Time runs at the dt given whatever pitch is set, unlike Unity, where pitch
                // scales the playback rate and so how soon a clip ends.
                s.time += dt;
                float length = s.clip.length;
                if (s.time < length - 1e-5f) continue;
                if (s.loop && length > 0f) s.time %= length;
                else s.Stop();
            }
        }
    }
}
