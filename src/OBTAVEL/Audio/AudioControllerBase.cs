using System.Collections.Generic;

using OBTAVEL.Localization;

using UnityEngine;

namespace OBTAVEL.Audio
{
    /// Static sound API: every playing sound gets its own AudioSource on one object kept across scenes.
    public abstract class AudioControllerBase
    {
        static AudioRoot root;
        static readonly List<Playback> playing = new List<Playback>();
        static float musicVolume = 1f;

        /// Plays a clip and returns its length in seconds; volume -1 means the group's default.
        public static float PlaySound(string name, StreamGroup group = StreamGroup.FX, float volume = -1, bool loop = false)
        {
            return Start(new[] { name }, group, volume, loop, 1f).length;
        }

        /// Plays the clips one after another as one playback and returns the total length.
        public static float PlaySound(string[] names, StreamGroup group)
        {
            return Start(names, group, -1, false, 1f).length;
        }

        public static void PlayMusic(string name, bool loop = true)
        {
            PlaySound(name, StreamGroup.MUSIC, -1, loop);
        }

        /// Returns a sound that is not started yet (FX group).
        public static PlayingSound Play(string name)
        {
            return new PlayingSound(name);
        }

        public static void SetMusicVolume(float volume)
        {
            musicVolume = volume;
            foreach (Playback p in playing)
            {
                if (p.group == StreamGroup.MUSIC && p.source != null)
                    p.source.volume = volume;
            }
        }

        public static bool IsSoundPlaying(string name, StreamGroup group)
        {
            return playing.Exists(p => p.group == group && p.Current == name && p.IsPlaying);
        }

        public static bool IsSoundPlaying(string name)
        {
            return playing.Exists(p => p.Current == name && p.IsPlaying);
        }

        public static void StopSound(string name, StreamGroup group)
        {
            StopWhere(p => p.group == group && p.Current == name);
        }

        public static void StopSound(string name)
        {
            StopWhere(p => p.Current == name);
        }

        public static void Release(StreamGroup group)
        {
            StopWhere(p => p.group == group);
        }

        /// Stops every sound; with keepMusic the MUSIC group plays on.
        public static void Release(bool keepMusic)
        {
            StopWhere(p => !keepMusic || p.group != StreamGroup.MUSIC);
        }

        public static void Release()
        {
            Release(false);
        }

        internal static Playback Start(string[] names, StreamGroup group, float volume, bool loop, float pitch)
        {
            if (root == null)
            {
                // First use, or the old object went with an engine reset.
                playing.Clear();
                GameObject go = new GameObject("AudioController");
                Object.DontDestroyOnLoad(go);
                root = go.AddComponent<AudioRoot>();
            }
            Playback p = new Playback { names = names, group = group, clips = new AudioClip[names.Length] };
            for (int i = 0; i < names.Length; i++)
            {
                p.clips[i] = LocalizationManager.GetSound(names[i]);
                p.length += p.clips[i].length;
            }
            p.source = root.gameObject.AddComponent<AudioSource>();
            p.source.volume = volume >= 0 ? volume : (group == StreamGroup.MUSIC ? musicVolume : 1f);
            p.source.loop = loop && names.Length == 1;
            p.source.pitch = pitch;
            p.source.clip = p.clips[0];
            p.source.Play();
            playing.Add(p);
            return p;
        }

        internal static void Stop(Playback p)
        {
            if (p.source != null)
            {
                p.source.Stop();
                Object.Destroy(p.source);
            }
            playing.Remove(p);
        }

        static void StopWhere(System.Predicate<Playback> match)
        {
            foreach (Playback p in playing.FindAll(match))
                Stop(p);
        }

        /// Called each frame by the root: moves sequences on and drops finished sounds.
        internal static void Advance()
        {
            foreach (Playback p in playing.ToArray())
            {
                if (p.source == null)
                    playing.Remove(p);
                else if (!p.source.isPlaying)
                {
                    if (p.index + 1 < p.clips.Length)
                    {
                        p.index++;
                        p.source.clip = p.clips[p.index];
                        p.source.Play();
                    }
                    else
                        Stop(p);
                }
            }
        }
    }

    /// One playback: a clip, or clips played in a row, on its own AudioSource.
    internal class Playback
    {
        public string[] names;
        public AudioClip[] clips;
        public int index;
        public float length;
        public StreamGroup group;
        public AudioSource source;

        public string Current => names[index];
        public bool IsPlaying => source != null && (source.isPlaying || index + 1 < clips.Length);
    }

    /// The object that holds the sources and drives sequences.
    internal class AudioRoot : MonoBehaviour
    {
        void Update()
        {
            AudioControllerBase.Advance();
        }
    }

    /// A sound set up by Play(name): Loop/Pitch, then Start; Stop on an unset value does nothing.
    public struct PlayingSound
    {
        string name;
        bool loop;
        float pitch;
        Playback playback;

        internal PlayingSound(string name)
        {
            this.name = name;
            loop = false;
            pitch = 1f;
            playback = null;
        }

        public PlayingSound Loop(bool loop = true)
        {
            this.loop = loop;
            return this;
        }

        public PlayingSound Pitch(float pitch)
        {
            this.pitch = pitch;
            return this;
        }

        public PlayingSound Start()
        {
            if (name != null && playback == null)
                playback = AudioControllerBase.Start(new[] { name }, StreamGroup.FX, -1, loop, pitch);
            return this;
        }

        public void Stop()
        {
            if (playback != null)
                AudioControllerBase.Stop(playback);
        }
    }
}
