/*
 * Plays one of two cutscenes, chosen in Start from buffered flags. After a race, Liza and Malysh
 * walk in from positions picked by isLizaWinner, trade lines and the choosing screen loads.
 * Otherwise the group under moveCharacter walks to pointMother, two lines play, the doors open and
 * the entrance scene loads. SayPhrase plays a clip, holds TalkBool for its length and returns that
 * length, so each coroutine step waits for the line to finish. SkipCutscene loads the same scene
 * the running branch would.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using OBTAVEL;
using UnityEngine.UI;
using OBTAVEL.Audio;
using System.Collections.Generic;
using Spine.Unity;
using Spine.Unity.Modules;

public class Hall : MonoBehaviour
{
    public Camera mainCamera;
    [Header("Fucking positions")]
    public Vector2 lizaWinPosition;
    public Vector2 lizaLoosePosition;
    public Vector2 lizaFinishWinPoint;
    public Vector2 lizaFinishLoosePoint;
    public Vector2 malyshWinPosition;
    public Vector2 malyshLoosePosition;
    public Vector2 malyshFinishWinPoint;
    public Vector2 malyshFinishLoosePoint;
    [Header("Other")]
    public Transform liza;
    public Transform malysh;
    public Animator lizaAnimator;
    public Animator malyshAnimator;
    public Animator mamaAnimator;
    public Animator rozaAnimator;
    [SerializeField]
    private Animator fatherAnimator;
    [SerializeField]
    private Animator genaAnimator;
    [SerializeField]
    private Animator druzhokAnimator;
    public SpriteRenderer doorsClosed;
    private Tween phraseTween;
    public Image fader;

    [SerializeField] 
    private Transform pointMother;
    [SerializeField] 
    private GameObject moveCharacter;
    [SerializeField]
    private SkeletonUtilityEyeConstraint lizaEyes;

    private bool isRunnerEnd;
    private bool isWinner;
    private void Start()
    {
        if (!AudioController.IsSoundPlaying("Kid lounge 4 Loop", StreamGroup.MUSIC))
        {
            AudioController.PlayMusic("Kid lounge 4 Loop", loop: true);
        }
        // Radius 0 keeps Liza's eyes still; only RunnerMovie sets it back to 0.05.
        lizaEyes.radius = 0;
        isWinner = BufferManager.GetVar<bool>(BufferVars.isLizaWinner, false);
        isRunnerEnd = BufferManager.GetVar<bool>(BufferVars.runnerEnd, false);
        // runnerEnd is removed so a later visit runs Dialogs unless it is set again; isLizaWinner
        // is kept and still places the pair in Dialogs.
        BufferManager.RemoveVar(BufferVars.runnerEnd);
        if (isRunnerEnd)
        {
            StartCoroutine(RunnerMovie());
        }
        else
        {
            StartCoroutine(Dialogs());
        }
    }

    private IEnumerator RunnerMovie()
    {
        // The camera pans from x -3.4 to 3.4 over 3.5 s, the same time as the walks, so it stops
        // as they do.
        mainCamera.transform.position = new Vector3(-3.4f, -1.6f, -10f);
        mainCamera.orthographicSize = 3;
        lizaAnimator.SetBool("WalkBool", true);
        malyshAnimator.SetBool("WalkBool", true);
        mainCamera.transform.DOMoveX(3.4f, 3.5f);
        if (isWinner)
        {
            liza.position = lizaWinPosition;
            malysh.position = malyshLoosePosition;
            liza.DOMove(lizaFinishWinPoint, 3.5f).SetEase(Ease.Linear);
            malysh.DOMove(malyshFinishLoosePoint, 3.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(3.5f);

            lizaAnimator.SetBool("WalkBool", false);
            malyshAnimator.SetBool("WalkBool", false);
            // Plain sign flip, so the result depends on the facing the pair started with.
            liza.localScale = new Vector2(-liza.localScale.x, liza.localScale.y);
            lizaEyes.radius = 0.05f;

            yield return new WaitForSeconds(SayPhrase(lizaAnimator, "lz-18"));
        }
        else
        {
            liza.position = lizaLoosePosition;
            malysh.position = malyshWinPosition;
            liza.DOMove(lizaFinishLoosePoint, 3.5f).SetEase(Ease.Linear);
            malysh.DOMove(malyshFinishWinPoint, 3.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(3.5f);

            lizaEyes.radius = 0.05f;
            lizaAnimator.SetBool("WalkBool", false);
            malyshAnimator.SetBool("WalkBool", false);
            malysh.localScale = new Vector2(-malysh.localScale.x, malysh.localScale.y);
            yield return new WaitForSeconds(SayPhrase(malyshAnimator, "ms-7"));
        }

        yield return new WaitForSeconds(SayPhrase(lizaAnimator, "lz-22"));
        yield return new WaitForSeconds(SayPhrase(malyshAnimator, "ms-9"));
        yield return new WaitForSeconds(SayPhrase(lizaAnimator, "lz-23"));
        yield return new WaitForSeconds(1);

        SceneLoader.SwitchToScene(Scenes.s4ChoosingScreen);
    }

    private IEnumerator Dialogs()
    {
        // -Mathf.Abs forces a negative x scale whatever facing was left before.
        liza.localScale = new Vector2(-Mathf.Abs(liza.localScale.x), liza.localScale.y);
        malysh.localScale = new Vector2(-Mathf.Abs(malysh.localScale.x), malysh.localScale.y);
        if (isWinner)
        {
            liza.position = lizaFinishWinPoint;
            malysh.position = malyshFinishLoosePoint;

        }
        else
        {
            liza.position = lizaFinishLoosePoint;
            malysh.position = malyshFinishWinPoint;
        }
        moveCharacter.gameObject.SetActive(true);
        fatherAnimator.Play("Papa_idle_4emodan");
        druzhokAnimator.Play("Idle_sumka_");
        genaAnimator.Play("0_idle_4umodan");
        rozaAnimator.Play("Roza_idle_portf");
        mamaAnimator.Play("mama_idle_4umodan");
        mamaAnimator.SetBool("WalkBool", true);
        genaAnimator.SetBool("WalkBool", true);
        rozaAnimator.SetBool("WalkBool", true);
        fatherAnimator.SetBool("WalkBool", true);
        druzhokAnimator.SetBool("WalkBool", true);
        yield return null;
        mainCamera.orthographicSize = 4.65f;
        mainCamera.transform.position = new Vector3(0f, 0f, -10f);
        // WaitForCompletion holds the coroutine until the 5 s linear move ends.
        yield return moveCharacter.transform.DOMove(pointMother.position, 5).SetEase(Ease.Linear).WaitForCompletion();
        mamaAnimator.SetBool("WalkBool", false);
        genaAnimator.SetBool("WalkBool", false);
        rozaAnimator.SetBool("WalkBool", false);
        fatherAnimator.SetBool("WalkBool", false);
        druzhokAnimator.SetBool("WalkBool", false);

        yield return new WaitForSeconds(SayPhrase(mamaAnimator, "m-29"));
        // Adds 0.5 s after Liza's line before the doors open.
        yield return new WaitForSeconds(SayPhrase(lizaAnimator, "lz-24") + 0.5f);
        doorsClosed.enabled = false;
        AudioController.PlaySound("open_door");
        yield return new WaitForSeconds(1);
        SceneLoader.SwitchToScene(Scenes.s9Entrance);
    }

    public void SkipCutscene()
    {
        if (isRunnerEnd)
        {
            SceneLoader.SwitchToScene(Scenes.s4ChoosingScreen);
        }
        else
        {
            SceneLoader.SwitchToScene(Scenes.s9Entrance);
        }
    }

    private float SayPhrase(Animator animator, string audioName)
    {
        var time = AudioController.PlaySound(audioName);
        animator.SetBool("TalkBool", true);
        // phraseTween keeps only the latest reset, which OnDestroy kills.
        phraseTween = DOVirtual.DelayedCall(time, () =>
        {
            animator.SetBool("TalkBool", false);
        });

        return time;
    }

    private void OnDestroy()
    {
        // Stops the running cutscene and the pending TalkBool reset once this object is destroyed.
        StopAllCoroutines();
        if (phraseTween.IsActive())
        {
            phraseTween.Kill();
        }
    }

    private void OnDrawGizmos()
    {
        // Green marks Liza's four points and blue marks Malysh's, drawn as 0.2 spheres for placing
        // them in the editor.
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(lizaWinPosition, 0.2f);
        Gizmos.DrawSphere(lizaLoosePosition, 0.2f);
        Gizmos.DrawSphere(lizaFinishWinPoint, 0.2f);
        Gizmos.DrawSphere(lizaFinishLoosePoint, 0.2f);

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(malyshWinPosition, 0.2f);
        Gizmos.DrawSphere(malyshLoosePosition, 0.2f);
        Gizmos.DrawSphere(malyshFinishWinPoint, 0.2f);
        Gizmos.DrawSphere(malyshFinishLoosePoint, 0.2f);
    }
}
