/*
 * Drives a Spine character. It plays idle, walk, run or jump on track 0 and moves the transform
 * with DOTween, turning to face the direction of travel. Moving with a target returns its tween,
 * which falls back to idle when it ends. Tweens on the transform are killed when the object is
 * disabled or destroyed.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

namespace s18
{
    public class Character : MonoBehaviour
    {
        private SkeletonAnimation skeletonAnimation;
        [SerializeField, SpineAnimation]
        private string idle;
        [SerializeField, SpineAnimation]
        private string move;
        [SerializeField, SpineAnimation]
        private string jump;
        [SerializeField, SpineAnimation]
        private string run;

        private void Awake()
        {
            skeletonAnimation = GetComponent<SkeletonAnimation>();
        }

        private void Start()
        {
            // Forces the asset's skeleton data to load at start.
            skeletonAnimation.skeletonDataAsset.GetSkeletonData(false);
        }

        public void Idle()
        {
            // The integer Range gives a start offset of 0 to 9 s, so characters looping the same
            // animation stay out of step.
            skeletonAnimation.AnimationState.SetAnimation(0, idle, true).TrackTime = Random.Range(0, 10);
        }

        public void Moving()
        {
            skeletonAnimation.AnimationState.SetAnimation(0, move, true).TrackTime = Random.Range(0, 10);
        }

        public Tween Moving(Vector3 position, float time, bool isRun = false)
        {
            if (isRun)
            {
                skeletonAnimation.AnimationState.SetAnimation(0, run, true).TrackTime = Random.Range(0, 10);
            }
            else
            {
                skeletonAnimation.AnimationState.SetAnimation(0, move, true).TrackTime = Random.Range(0, 10);
            }

            // dir points from the target to the current position, and only the sign of its x is
            // used to flip the scale. For example, moving from x 2 to x -1 gives dir.x 3, so scale
            // x becomes positive. Equal x leaves the facing unchanged.
            Vector3 dir = transform.position - position;

            if(dir.x != 0)
            {
                Vector3 newScale = transform.localScale;
                newScale.x = Mathf.Abs(newScale.x) * Mathf.Sign(dir.x);
                transform.localScale = newScale;
            }



            return transform.DOMove(position, time).SetEase(Ease.Linear).OnComplete(()=> 
            {
                Idle();
            });
        }

        public void Jump(float delay = 0)
        {
            if(delay > 0)
            {
                // With a delay, the jump is queued after the current entry instead of cutting it
                // off. Either way it plays once without looping.
                skeletonAnimation.AnimationState.AddAnimation(0, jump, false, delay);
            }
            else
            {
                skeletonAnimation.AnimationState.SetAnimation(0, jump, false);
            }
        }


        public void StopAnimation(bool stop = true)
        {
            // A zero time scale plus a disabled component freezes the pose, and passing false
            // restores both.
            skeletonAnimation.timeScale = stop ? 0 : 1;
            skeletonAnimation.enabled = !stop;
        }

        private void OnDisable()
        {
            // Killing tweens here keeps a move, and its OnComplete call to Idle, from running on a
            // hidden character.
            transform.DOKill();
        }

        private void OnDestroy()
        {
            transform.DOKill();
        }
    }
}
