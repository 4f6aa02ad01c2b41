// Stands in for the Spine runtime's skeleton data (spine-csharp): a skeleton knows its animations' names and
// durations, read from the skeleton JSON in its plainest form {"animations": {"Tap": {"duration": 1.0}, ...}}.
using System.Collections.Generic;
using System.Text.Json;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; set; }

        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    public class SkeletonData
    {
        readonly List<Animation> animations = new List<Animation>();

        /// <summary>Null when the data has no animation of that name.</summary>
        public Animation FindAnimation(string animationName)
        {
            foreach (var a in animations)
            {
                if (a.Name == animationName)
                {
                    return a;
                }
            }
            return null;
        }

        internal static SkeletonData FromJson(string json)
        {
            var data = new SkeletonData();
            using var doc = JsonDocument.Parse(json);
            if (doc.RootElement.TryGetProperty("animations", out var anims))
            {
                foreach (var p in anims.EnumerateObject())
                {
                    float duration = p.Value.TryGetProperty("duration", out var d) ? d.GetSingle() : 0;
                    data.animations.Add(new Animation(p.Name, duration));
                }
            }
            return data;
        }
    }

    /// <summary>
    /// A skeleton instance. The stand-in keeps no bones or slots, so the setup pose is the only pose there is.
    /// </summary>
    public class Skeleton
    {
        public void SetToSetupPose() { }
    }
}
