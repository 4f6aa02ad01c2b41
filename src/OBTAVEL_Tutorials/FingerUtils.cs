/*
 * Provides static helpers for the finger tutorial. Init reads the durations of named animations
 * from a Spine skeleton data asset into static fields, and primitives such as Wipe and Zoom use
 * these as their tween lengths, so Init must run before those fields are read or they stay 0.
 * Other helpers set or queue Spine clips, start a clip at a random time, and kill DOTween tweens
 * only while they are active. The copy and shuffle helpers always return new collections and leave
 * their input unchanged.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    public static class FingerUtils
    {
        public static float INFINITY=1000;

        public static float SWIPE_ANIM_LEENGTH;
        public static float TAP_ANIM_LENGTH;
        public static float TAP_DOWN_ANIM_LENGTH;
        public static float TAP_UP_ANIM_LENGTH;
        public static float SHAKE_ANIM_LENGTH;
        public static float ZOOM_ANIM_LENGTH;
        public static float DOUBLE_TAP_ANIM_LENGTH;
        public static float TWIST_ANIM_LENGTH;
        public static float POINT_ANIM_LENGTH;
        public static float WIPE_ANIM_LENGTH;


        /// <summary>
        /// Every listed name must exist in the skeleton data. FindAnimation returns null for a
        /// missing name, and reading Duration from that null throws.
        /// </summary>
        public static void Init(SkeletonDataAsset finger)
        {
            SWIPE_ANIM_LEENGTH = GetAnimLength(finger, "Swipe_Up");
            TAP_ANIM_LENGTH = GetAnimLength(finger, "Tap");
            TAP_DOWN_ANIM_LENGTH = GetAnimLength(finger, "Tap_Down");
            TAP_UP_ANIM_LENGTH = GetAnimLength(finger, "Tap_Up");
            SHAKE_ANIM_LENGTH = GetAnimLength(finger, "Shake");
            ZOOM_ANIM_LENGTH = GetAnimLength(finger, "Zoom_In");
            DOUBLE_TAP_ANIM_LENGTH = GetAnimLength(finger, "Double_Tap");
            TWIST_ANIM_LENGTH = GetAnimLength(finger, "Twist_ClockWise");
            POINT_ANIM_LENGTH = GetAnimLength(finger, "Point_Up");
            WIPE_ANIM_LENGTH = GetAnimLength(finger, "Wipe");
        }

        public static float GetAnimLength(this SkeletonDataAsset asset, string name)
        {
            // This only logs an error; with a null asset the next line still throws.
            if(asset==null)
            {
                Debug.LogError("Finger Manager Is Not Initialised. Call  \"FingerManager.Init()\" in the main thread once");
            }
            return asset.GetSkeletonData(true).FindAnimation(name).Duration;
        }

        /// <summary>
        /// With clip2 empty, clip1 takes the loop flag. Otherwise clip1 plays once and clip2 is
        /// queued with the flag, so ("Tap", "Idle", loop: true) plays Tap once and then loops Idle.
        /// An empty clip1 does nothing.
        /// </summary>
        public static void SetSpineAnimation(this SkeletonAnimation anim,string clip1, string clip2="", bool delay=false,float delayFrom=0,float delayTo=0,bool loop=false)
        {
            if(anim!=null)
            {
                // Delayed call re-enters with delay off and the same loop flag.
                if (delay)
                {
                    // The delay is a random float between delayFrom and delayTo, and the delayed
                    // call re-enters with the same clips and loop flag but without the delay.
                    DOVirtual.DelayedCall(Random.Range(delayFrom, delayTo), () =>
                    {
                        SetSpineAnimation(anim, clip1, clip2, false, 0, 0,loop);
                    });
                }
                else
                {
                    if (clip1 != string.Empty)
                    {
                        anim.state.SetAnimation(0, clip1, clip2==string.Empty ? loop : false);
                        if (clip2 != string.Empty)
                        {
                            anim.state.AddAnimation(0, clip2, loop, 0f);
                        }
                    }
                }
            }
            else
            {
                Debug.Log("SetAnimation: Anim is null");
            }
           
        }


        /// <summary>
        /// The tween is killed only when it is non-null and still active, so calling this on a
        /// finished or already killed tween does nothing.
        /// </summary>
        public static void KillAndClear(this Tween tween)
        {
            if (tween!=null && tween.IsActive())
            {
                tween.Kill();
                tween = null;
            }
        }

        public static void KillAndClear(this Sequence seq)
        {
            if (seq != null && seq.IsActive())
            {
                // Passing true completes the sequence before killing it, so its tweens jump to
                // their end values.
                seq.Kill(true);
                seq = null;
            }
        }

        /// <summary>
        /// Makes a shallow copy: element references are shared, and a null array throws on Length.
        /// </summary>
        public static T[] Copy<T>(T[] array)
        {
            T[] copy = new T[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                copy[i] = array[i];
            }
            return copy;
        }
        public static List<T> Copy<T>(List<T> list)
        {
            List<T> copy = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                copy.Add(list[i]);
            }
            return copy;
        }


        public static TrackEntry SetAnimationAtRandomFrame(this Spine.AnimationState state, int trackIndex, string animationName, bool loop)
        {
            var anim = state.SetAnimation(trackIndex, animationName, loop);
            // Starting at a random time within the clip keeps instances that are started together
            // from moving in step.
            anim.TrackTime = UnityEngine.Random.Range(0f, anim.Animation.Duration); 
            return anim;
        }

        /// <summary>
        /// Fisher–Yates shuffle on a copy. Each step swaps slot n with a random k in [0, n],
        /// because the integer Range excludes its upper bound. For three items: n=2 picks k from
        /// 0–2, n=1 picks from 0–1, and n=0 swaps with itself. An empty list returns empty.
        /// </summary>
        public static List<T> Shuffle<T>(this List<T> list)
        {
            int n = list.Count;
            List<T> sortedList = list.CopyList();
            while (n > 0)
            {
                n--;
                int k = Random.Range(0, n + 1);
                T temp = sortedList[n];
                sortedList[n] = sortedList[k];
                sortedList[k] = temp;
            }
            return sortedList;
        }

        public static List<T> CopyList<T>(this List<T> list)
        {
            int count = list.Count;
            List<T> arr = new List<T>();
            for (int i = 0; i < count; i++)
            {
                arr.Add(list[i]);
            }
            return arr;
        }
        public static T[] CopyArray<T>(this T[] array)
        {
            int count = array.Length;
            T[] arr = new T[count];
            for (int i = 0; i < count; i++)
            {
                arr[i] = array[i];
            }
            return arr;
        }

        /// <summary>
        /// The array counterpart of the list shuffle, with the same algorithm;
        /// AirportIndorPart4Cases relies on it returning a new array.
        /// </summary>
        public static T[] Shuffle<T>(this T[] array)
        {
            int n = array.Length;
            T[] copyArray = array.CopyArray();
            while (n > 0)
            {
                n--;
                int k = UnityEngine.Random.Range(0, n + 1);
                T temp = copyArray[n];
                copyArray[n] = copyArray[k];
                copyArray[k] = temp;
            }
            return copyArray;
        }

    }
}
