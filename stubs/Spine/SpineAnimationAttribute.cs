// Stands in for spine-unity's [SpineAnimation] attribute: an Inspector dropdown of clip names, nothing at runtime.
using System;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimationAttribute : Attribute
    {
    }
}
