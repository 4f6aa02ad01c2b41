/*
 * Plays a fixed cutscene in one coroutine. The two kids walk while the camera zooms and pans, and
 * the group laughs after Roza's talk. Five voiced lines then alternate before the ticket scene
 * loads. Each talk flag stays on for the time PlaySound returns, so each line waits for the one
 * before it.
 */
using System.Collections;
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

namespace Galvovan
{
    public class SceneControllerS13 : MonoBehaviour
    {
        [SerializeField]
        private Animator rozaAnimator;
        [SerializeField]
        private Animator genaAnimator;
        [SerializeField]
        private Animator druzhokAnimator;
        [SerializeField]
        private Animator timoxaAnimator;
        [SerializeField]
        private Animator malyshAnimator;
        [SerializeField]
        private Animator lizaAnimator;

        [SerializeField]
        private GameObject charactersMove;
        [SerializeField]
        private Transform pointMoveCharacters;

        IEnumerator Start()
        {
            // One duration drives the walk, the zoom and the pan, so all three end together.
            var duration = 5f;

            var timeTalkRoza = rozaAnimator.GetClipLength("Idle_talk_Roza");

            // Created once and reused for every short pause between lines.
            var wait02sec = new WaitForSeconds(0.2f);
            timoxaAnimator.SetTrigger("Joke");

            lizaAnimator.SetBool("WalkBool", true);
            malyshAnimator.SetBool("WalkBool", true);
            charactersMove.transform.DOMove(pointMoveCharacters.position, duration).SetEase(Ease.Linear);

            Camera.main.DOOrthoSize(3.8f, duration);

            // after
            Camera.main.transform.DOMove(new(3.28f, 0.48f, -10), duration);

            // The laugh fires after Roza's talk clip length. The next wait tops this up to the
            // full duration, so the walk flags drop when the move ends. For example, a 2-second
            // clip gives waits of 2 and 3 seconds.
            yield return new WaitForSeconds(timeTalkRoza);
            rozaAnimator.SetTrigger("Laught");
            genaAnimator.SetTrigger("Laught");
            druzhokAnimator.SetTrigger("Laught");
            yield return new WaitForSeconds(duration - timeTalkRoza);

            lizaAnimator.SetBool("WalkBool", false);
            malyshAnimator.SetBool("WalkBool", false);

            // lesson 2
            yield return wait02sec;
            lizaAnimator.SetBool("TalkBool", true);
            // Liza's talk flag is held for exactly the time PlaySound returns for her line.
            yield return new WaitForSeconds(AudioController.PlaySound("lz-57"));
            lizaAnimator.SetBool("TalkBool", false);
            yield return new WaitForSeconds(0.5f);
            timoxaAnimator.SetBool("TalkBool", true);
            yield return new WaitForSeconds(AudioController.PlaySound("th-1"));
            timoxaAnimator.SetBool("TalkBool", false);
            // Roza takes her talk pose 0.2 seconds before her sound starts. Her second line
            // follows the same pattern.
            rozaAnimator.SetBool("TalkBool", true);
            yield return wait02sec;
            yield return new WaitForSeconds(AudioController.PlaySound("rz-20"));
            rozaAnimator.SetBool("TalkBool", false);
            yield return wait02sec;
            timoxaAnimator.SetBool("TalkBool", true);
            yield return new WaitForSeconds(AudioController.PlaySound("th-2"));
            timoxaAnimator.SetBool("TalkBool", false);
            rozaAnimator.SetBool("TalkBool", true);
            yield return wait02sec;
            yield return new WaitForSeconds(AudioController.PlaySound("rz-21"));
            rozaAnimator.SetBool("TalkBool", false);
            yield return new WaitForSeconds(1);
            // After the last line and a one-second pause, loads the ticket scene.
            SceneLoader.SwitchToScene(Scenes.s14FindTheTicket);
        }
    }
}
