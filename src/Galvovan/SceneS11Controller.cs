/*
 * Runs a scripted scene. The whole group walks in, Roza speaks, and the others spread to their own
 * points while she walks aside and speaks again. The camera then closes on the two kids for a
 * short talk, and they walk off before the baggage inspection scene loads. Start puts the luggage
 * carriers into holding-idle clips and launches Plot. MoveOtherCharacters runs alongside Plot and
 * is timed from the same sound length.
 */
using System.Collections;
using DG.Tweening;
using OBTAVEL;
using Spine.Unity.Modules;
using UnityEngine;

namespace Galvovan
{
    public class SceneS11Controller : MonoBehaviour
    {
        [SerializeField]
        private GameObject charactersAll;
        [SerializeField]
        private Transform pointMoveAllCharacters;
        [SerializeField]
        private Animator lizaAnimator;
        [SerializeField]
        private Animator malyshAnimator;
        [SerializeField]
        private Animator genaAnimator;
        [SerializeField]
        private Animator RozaAnimator;
        [SerializeField]
        private Animator motherAnimator;
        [SerializeField]
        private Animator fatherAimator;
        [SerializeField]
        private Animator druzhokAnimator;
        [SerializeField]
        private Animator timohaAnimator;
        [SerializeField]
        private Transform poinRoza;
        [SerializeField]
        private Transform pointMotherMove = default;
        [SerializeField]
        private Transform pointFatherMove = default;
        [SerializeField]
        private Transform pointGenaMove = default;
        [SerializeField]
        private Transform pointDruzhokMove = default;
        [SerializeField]
        private Transform pointCamera = null;
        [SerializeField]
        private float cameraSize;
        private Camera mainCamera;
        [SerializeField]
        private SkeletonUtilityEyeConstraint eyesConstraint;
        /// <summary>
        /// Cached waits that both coroutines reuse.
        /// </summary>
        private WaitForSeconds wait02sec = new WaitForSeconds(0.2f);
        private WaitForSeconds wait1sec = new WaitForSeconds(1f);


        private void Start()
        {
            mainCamera = Camera.main;
            fatherAimator.Play("Papa_idle_4emodan");
            druzhokAnimator.Play("Idle_sumka_");
            genaAnimator.Play("0_idle_4umodan");
            RozaAnimator.Play("Roza_idle_portf");
            motherAnimator.Play("mama_idle_4umodan");
            StartCoroutine(Plot());
        }


        private IEnumerator Plot()
        {
            // The move is created and its completion wait is kept first, so the walk flags below
            // are set before the coroutine yields on it.
            var moveAllCharacters = charactersAll.transform.DOMove(pointMoveAllCharacters.position, 3)
                .SetEase(Ease.Linear)
                .WaitForCompletion();
            // on walk anim
            lizaAnimator.SetBool("WalkBool", true);
            malyshAnimator.SetBool("WalkBool", true);
            genaAnimator.SetBool("WalkBool", true);
            RozaAnimator.SetBool("WalkBool", true);
            motherAnimator.SetBool("WalkBool", true);
            fatherAimator.SetBool("WalkBool", true);
            druzhokAnimator.SetBool("WalkBool", true);

            // All walk flags drop only once the 3-second group move completes.
            yield return moveAllCharacters;
            // off walk anim
            genaAnimator.SetBool("WalkBool", false);
            motherAnimator.SetBool("WalkBool", false);
            fatherAimator.SetBool("WalkBool", false);
            lizaAnimator.SetBool("WalkBool", false);
            malyshAnimator.SetBool("WalkBool", false);
            druzhokAnimator.SetBool("WalkBool", false);
            RozaAnimator.SetBool("WalkBool", false);
            timohaAnimator.SetTrigger("Hello");
            yield return wait02sec;
            RozaAnimator.SetBool("TalkWithBag", true);
            // roza talk
            var timeLenght = AudioController.PlaySound("rz-18");
            StartCoroutine(MoveOtherCharacters(timeLenght));
            yield return new WaitForSeconds(timeLenght);
            RozaAnimator.SetBool("TalkWithBag", false);
            yield return wait02sec;

            // Resets Roza's Spine skeleton to its setup pose before she walks, which clears bones
            // left by the talk-with-bag pose.
            RozaAnimator.GetComponent<Spine.Unity.SkeletonAnimator>().Skeleton.SetToSetupPose();
            RozaAnimator.SetBool("WalkBool", true);
            // Plot waits only for Roza's 2-second walk. Gena and father are still on their
            // 4-second moves.
            yield return RozaAnimator.transform.DOMove(poinRoza.position, 2).SetEase(Ease.Linear)
                .WaitForCompletion();
            RozaAnimator.SetBool("WalkBool", false);
            RozaAnimator.SetBool("TalkBool", true);
            RozaAnimator.SetBool("TalkWithBag", true);
            yield return new WaitForSeconds(AudioController.PlaySound("rz-19"));
            RozaAnimator.SetBool("TalkWithBag", false);
            // The 1-second pan and zoom are not waited on, so they overlap Liza's line.
            mainCamera.transform.DOMove(pointCamera.position, 1).SetEase(Ease.Linear);
            mainCamera.DOOrthoSize(cameraSize, 1).SetEase(Ease.Linear);
            // Malysh becomes the eye target and is turned to zero rotation at once, with a
            // duration of 0, before the kids talk.
            eyesConstraint.target = malyshAnimator.transform;
            lizaAnimator.SetBool("TalkBool", true);
            malyshAnimator.transform.DORotate(Vector3.zero, 0f);
            yield return new WaitForSeconds(AudioController.PlaySound("lz-25"));
            lizaAnimator.SetBool("TalkBool", false);
            yield return wait02sec;
            malyshAnimator.SetBool("TalkBool", true);
            yield return new WaitForSeconds(AudioController.PlaySound("ms-5"));
            malyshAnimator.SetBool("TalkBool", false);
            yield return wait02sec;

            // A radius of 0 is set on the eye constraint. Negating Liza's x scale with a
            // zero-length tween flips her to face the other way instantly.
            eyesConstraint.radius = 0;
            lizaAnimator.transform.DOScaleX(-lizaAnimator.transform.localScale.x, 0);

            lizaAnimator.SetBool("WalkBool", true);
            malyshAnimator.SetBool("WalkBool", true);
            yield return wait02sec;
            // Both kids head to fixed x positions over 5 seconds. The scene switches 3 seconds
            // later, so the walk is still under way when it loads.
            lizaAnimator.transform.DOMoveX(-10, 5f);

            malyshAnimator.transform.DOMoveX(-8, 5f);
            yield return new WaitForSeconds(3f);

            SceneLoader.SwitchToScene(Scenes.s12BaggageInspection);
        }

        /// <summary>
        /// Waits as long as Roza's first line, then sends four characters to their points. Walk
        /// flags drop in stages: Druzhok once Gena's 4-second move ends, mother 1 second later,
        /// then Gena and father after another second. By then Druzhok's 2-second and mother's
        /// 3-second moves are done.
        /// </summary>
        IEnumerator MoveOtherCharacters(float time)
        {
            yield return new WaitForSeconds(time);
            // start walking
            genaAnimator.SetBool("WalkBool", true);
            motherAnimator.SetBool("WalkBool", true);
            fatherAimator.SetBool("WalkBool", true);
            druzhokAnimator.SetBool("WalkBool", true);
            // move characters to them points
            motherAnimator.transform.DOMove(pointMotherMove.position, 3).SetEase(Ease.Linear);
            fatherAimator.transform.DOMove(pointFatherMove.position, 4).SetEase(Ease.Linear);
            druzhokAnimator.transform.DOMove(pointDruzhokMove.position, 2).SetEase(Ease.Linear);
            yield return genaAnimator.transform.DOMove(pointGenaMove.position, 4).SetEase(Ease.Linear)
                .WaitForCompletion();
            // stop walk
            druzhokAnimator.SetBool("WalkBool", false);
            yield return wait1sec;
            motherAnimator.SetBool("WalkBool", false);
            yield return wait1sec;
            genaAnimator.SetBool("WalkBool", false);
            fatherAimator.SetBool("WalkBool", false);
        }
    }
}
