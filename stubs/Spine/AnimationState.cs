// Stands in for the Spine runtime's AnimationState and TrackEntry (spine-csharp): per track the current entry and
// the entries queued after it, advanced by the owning component each frame. Nothing is drawn or mixed; the mix
// duration is only kept.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        // Settable from the game's code, as when the Spine sources are compiled into the game.
        public float mixDuration;
        internal float delay;
        internal TrackEntry next;

        public Animation Animation { get; }
        public bool Loop { get; set; }
        /// <summary>Seconds since the entry started; a looping entry wraps it over the duration when posed.</summary>
        public float TrackTime { get; set; }

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
        }
    }

    public class AnimationState
    {
        readonly Func<SkeletonData> data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState(Func<SkeletonData> data)
        {
            this.data = data;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Replaces the track's current entry at once and drops what was queued.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(Find(animationName), loop);
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues after the track's last entry. delay > 0: seconds after that entry starts; delay <= 0: when it
        /// ends (a looping one at the end of its running cycle), plus delay.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                return SetAnimation(trackIndex, animationName, loop);
            }
            while (last.next != null)
            {
                last = last.next;
            }
            if (delay <= 0)
            {
                float d = last.Animation.Duration;
                delay += last.Loop && d > 0 ? d * (1 + (int)(last.TrackTime / d)) : d;
            }
            var entry = new TrackEntry(Find(animationName), loop) { delay = Math.Max(delay, 0) };
            last.next = entry;
            return entry;
        }

        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null)
                {
                    continue;
                }
                e.TrackTime += delta;
                // A queued entry becomes current once its delay has run on the entry before it.
                while (e.next != null && e.TrackTime >= e.next.delay)
                {
                    e.next.TrackTime = e.TrackTime - e.next.delay;
                    e = e.next;
                }
                tracks[i] = e;
            }
        }

        Animation Find(string animationName)
        {
            var d = data();
            if (d == null)
            {
                // A blank placeholder skeleton (no data asset) knows no clips: any name plays with length 0.
                return new Animation(animationName, 0);
            }
            return d.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
        }
    }
}
