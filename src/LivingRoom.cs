/*
 * Drives a scripted living-room cutscene around a ticket-erasing minigame. Start launches
 * background loops for the baby, Liza reading and Roza walking, then the main Dialogs coroutine.
 * Dialogs steps through voice lines, animator states and DOTween moves, waiting on each audio
 * length so that animation follows speech. It hands control to the Cleaning minigame twice and
 * polls erasedNum until each round is done. Screen fades hide the switches between scene and
 * minigame. Shared coroutine handles let later steps stop the loops started earlier.
 */
using DG.Tweening;
using OBTAVEL;
using Spine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using Spine.Unity.Modules;

/// <summary>
/// Every step is timed by coroutines and tweens, so the timing depends on Time.timeScale, which the
/// speed buttons below change.
/// </summary>
public class LivingRoom : MonoBehaviour
{
    public Cleaning cleaningMinigame;
    public GameObject fathersCase;
    public GameObject malyshCar;
    /// <summary>
    /// Progress counter polled by Dialogs: it waits while the value is 0 for the first round and
    /// until it equals 2 for the second.
    /// </summary>
    public int erasedNum;

    /// <summary>
    /// Set in Awake, so it holds whichever LivingRoom object woke last.
    /// </summary>
    public static LivingRoom instance;
    public Image fader;
    public Transform father;
    public Transform liza;
    public Transform gena;
    public Transform roza;
    public Animator malyshAnimator;
    public Animator lizaAnimator;
    public Animator rozaAnimator;
    public Animator fathersAnimator;
    public Animator genasAnimator;
    /// <summary>
    /// Dialogs disables all of these one second after the first fade starts, then turns them back
    /// on every frame while the first erase round runs.
    /// </summary>
    public SkeletonAnimator[] skeletonAnimators;
    [SerializeField] private SkeletonUtilityEyeConstraint genaEyes;
    [SerializeField] private Transform targetGenaEyes;
    /// <summary>
    /// Hold the latest handle of each self-restarting loop, so StopCoroutine on the field stops the
    /// cycle that is currently running.
    /// </summary>
    Coroutine malyshCoroutine, lizaReadroutine;
    WaitForSeconds wait1sec = new WaitForSeconds(1);
    WaitForSeconds wait2sec = new WaitForSeconds(2);

    /// <summary>
    /// Set true only by StandUpLiza, and Dialogs waits on it before Liza's first line.
    /// </summary>
    private bool transitionAllowed = false;
    private Coroutine rozaMovroutine;

    [SerializeField] private Transform pointMalysh;
    [SerializeField] private SpriteRenderer newspaper;
    [SerializeField] private SpriteRenderer partSofa;
    public bool canStart = true;
    private Camera mainCam;
    [SerializeField] private Animator ball;
    [SerializeField] private Animator droog;
    [SerializeField] private Transform pointBall;
    [SerializeField] private Transform pointDroog;
    [SerializeField] private GameObject fixBilet;
    private SkeletonAnimator lizaSkeletonAnim;

    /// <summary>
    /// Sets the opening poses before any Start runs, so the first frame already shows the seated
    /// family.
    /// </summary>
    private void Awake()
    {
        instance = this;
        malyshAnimator.Play("Baby_car");
        fathersAnimator.Play("Papa_Idle_1_1");
        lizaAnimator.Play("sit_journal_1");
        mainCam = Camera.main;
    }

    private void Start()
    {
        // When canStart is false, the scene keeps its Awake poses and none of the loops or
        // dialogue begin.
        if (!canStart)
        {
            return;
        }
        RozaMoving();
        StartCoroutine(Dialogs());
        malyshCoroutine = StartCoroutine(MalyshCoroutine());
        lizaReadroutine = StartCoroutine(LizaReadroutine());
        // Starts on a close-up. Two seconds into Dialogs the camera tweens to (0, 0, -10).
        mainCam.transform.position = new Vector3(3.21f, 0.98f, -11.41f);
        mainCam.orthographicSize = 2.73f;
        // Cached here because GiveTicketLiza and the later Dialogs steps change its Translator and
        // skeleton through this reference.
        lizaSkeletonAnim = lizaAnimator.GetComponent<SkeletonAnimator>();
    }

    /// <summary>
    /// One cycle plays Baby_car four times (i = 0 to 3) and then Baby_car_2 twice (i = 4, 5). Each
    /// play waits that clip's length, and then the coroutine starts a fresh copy of itself.
    /// </summary>
    IEnumerator MalyshCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        // Both clip lengths are read once per cycle after a 0.1 s delay, and the WaitForSeconds
        // objects are reused across the six plays.
        WaitForSeconds firstAnimLength = new WaitForSeconds(malyshAnimator.GetClipLength("Baby_car"));
        WaitForSeconds secondAnimLength = new WaitForSeconds(malyshAnimator.GetClipLength("Baby_car_2"));
        for (int i = 0; i < 6; i++)
        {
            if (i == 4 || i == 5)
            {
                malyshAnimator.Play("Baby_car_2");
                yield return secondAnimLength;
            }
            else
            {
                malyshAnimator.Play("Baby_car");
                yield return firstAnimLength;
            }
        }
        // The handle is replaced, so the StopCoroutine(malyshCoroutine) in Dialogs ends this
        // endless chain.
        malyshCoroutine = StartCoroutine(MalyshCoroutine());
    }

    /// <summary>
    /// Loops a reading routine forever. With clip lengths of 2 s and 1 s, one cycle lasts 2 + 3 + 2
    /// + 1 + 4 + 1 + 4 = 17 s before it restarts itself. StandUpLiza stops it.
    /// </summary>
    IEnumerator LizaReadroutine()
    {
        float firstAnimLength = lizaAnimator.GetClipLength("sit_journal_1");
        float secondAnimLength = lizaAnimator.GetClipLength("sit_journal_2");
        lizaAnimator.Play("sit_journal_1");
        yield return new WaitForSeconds(firstAnimLength);
        lizaAnimator.Play("sit_journal_2");
        // The long page-turn phase lasts three times the clip length and runs PageTurnSound
        // alongside it.
        StartCoroutine(PageTurnSound());
        yield return new WaitForSeconds(secondAnimLength * 3);
        lizaAnimator.Play("sit_journal_1");
        yield return new WaitForSeconds(firstAnimLength);
        lizaAnimator.Play("sit_journal_2");
        AudioController.PlaySound("Give_ticket_and_turn_page", StreamGroup.FX, 0.8f, false);
        yield return new WaitForSeconds(secondAnimLength);
        lizaAnimator.Play("sit_journal_1");
        yield return new WaitForSeconds(firstAnimLength * 2);
        lizaAnimator.Play("sit_journal_2");
        AudioController.PlaySound("Give_ticket_and_turn_page", StreamGroup.FX, 0.8f, false);
        yield return new WaitForSeconds(secondAnimLength);
        lizaAnimator.Play("sit_journal_1");
        yield return new WaitForSeconds(firstAnimLength * 2);
        lizaReadroutine = StartCoroutine(LizaReadroutine());
    }

    /// <summary>
    /// The main script, run as a single sequence. Most waits use the value returned by PlaySound or
    /// SayPhrase, sometimes plus padding, so the next beat starts after a line finishes.
    /// </summary>
    IEnumerator Dialogs()
    {
        Vector3[] pathPoints = new[]
        {
            new Vector3(-4.87f, -4.19f),
            new Vector3(-3.58f, -3.75f),
            new Vector3(-3.02f, -3.32f)
        };
        fathersAnimator.SetBool("WalkBool", true);

        yield return wait2sec;
        mainCam.transform.DOMove(Vector3.back * 10, 2);
        mainCam.DOOrthoSize(4.6f, 5.38f, -5.35f, 2);
        yield return wait2sec;
        AudioController.PlaySound("Step", StreamGroup.FX, -1, true);
        // The father walks the three points over 4 s at constant speed. The footstep loop starts
        // just before the walk and stops once it completes.
        yield return father.DOPath(pathPoints, 4, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear)
            .WaitForCompletion();
        AudioController.StopSound("Step", StreamGroup.FX);
        // Started without waiting. It leads to StandUpLiza, which sets transitionAllowed, and the
        // wait below blocks until then.
        StartCoroutine(BeforeLizaStandUP());

        yield return new WaitForSeconds(AudioController.PlaySound("lz-63", StreamGroup.FX, 1f, false));
        yield return new WaitUntil(() => transitionAllowed);
        lizaAnimator.CrossFade("idle_talk_what's_in_your_hands", 0.2f);
        yield return new WaitForSeconds(AudioController.PlaySound("lz-1", StreamGroup.FX, 1f, false));
        lizaAnimator.CrossFade("idle_2", 0.25f);

        fathersAnimator.CrossFade("Papa_idle_this_is_a_lottery_ticket", 0.2f);
        yield return new WaitForSeconds(AudioController.PlaySound("p-1", StreamGroup.FX, 1f, false));
        fathersAnimator.CrossFade("Papa_Idle_Bilet", 0.2f);

        yield return new WaitForSeconds(SayPhrase(lizaAnimator, "lz-2") + 0.5f);
        fathersAnimator.CrossFade("Smex_2", 0.1f);

        // Gena's walk is timed to the father's line, so he arrives as the line ends.
        float genaWalkTime = SayPhrase(fathersAnimator, "p-2");
        gena.gameObject.SetActive(true);
        genasAnimator.SetTrigger("IdleBook");
        genasAnimator.SetBool("BookWalk", true);
        gena.DOMove(new Vector2(-0.89f, -1.72f), genaWalkTime).SetEase(Ease.Linear);
        yield return new WaitForSeconds(genaWalkTime);
        genasAnimator.SetBool("BookWalk", false);
        yield return new WaitForSeconds(0.1f);
        lizaAnimator.CrossFade("idle_looks_genka", 0.2f);

        genasAnimator.SetBool("BookTalk", true);
        yield return new WaitForSeconds(AudioController.PlaySound("gn-1", StreamGroup.FX, 1f, false) + 0.2f);
        genasAnimator.SetBool("BookTalk", false);
        lizaAnimator.CrossFade("idle_talk_genka", 0.25f);

        yield return new WaitForSeconds(AudioController.PlaySound("lz-3", StreamGroup.FX, 1f, false));
        lizaAnimator.CrossFade("idle_2", 0.25f);
        // Points Gena's eye constraint at the target just before GenaGoOut starts.
        genaEyes.target = targetGenaEyes;
        StartCoroutine(GenaGoOut());

        lizaAnimator.CrossFade("idle_talk_can_i_do_the_action", 0.2f);
        // The intro clip plays first and idle_talk fills the rest of the line. For example, 3 s of
        // audio with a 1.2 s clip leaves 1.8 s of talking.
        float lizaClipLength = lizaAnimator.GetClipLength("idle_talk_can_i_do_the_action");
        float lizaTalkLength = AudioController.PlaySound("lz-4");
        yield return new WaitForSeconds(lizaClipLength);
        lizaAnimator.SetBool("TalkBool", true);
        lizaAnimator.Play("idle_talk");
        yield return new WaitForSeconds(lizaTalkLength - lizaClipLength);
        lizaAnimator.SetBool("TalkBool", false);
        yield return wait1sec;

        lizaAnimator.SetBool("WalkBool", true);
        yield return liza.DOMove(new Vector2(0.76f, -2.35f), 1).SetEase(Ease.Linear).WaitForCompletion();
        lizaAnimator.SetBool("WalkBool", false);

        AudioController.PlaySound("p-3", StreamGroup.FX, 1, false);
        fathersAnimator.Play("Papa_idle_of_course_here_you_go");
        StartCoroutine(GiveTicketLiza());
        // The baby's car loop is stopped here so the crossfade and the car3 trigger below are not
        // overridden by the next loop play.
        StopCoroutine(malyshCoroutine);
        malyshAnimator.CrossFade("Baby_car_1", 0.2f);
        yield return new WaitForSeconds(fathersAnimator.GetClipLength("Papa_idle_of_course_here_you_go"));

        fathersAnimator.Play("Papa_idle_of_course_here_you_go_stop");
        yield return new WaitForSeconds(fathersAnimator.GetClipLength("Papa_idle_of_course_here_you_go_stop"));
        fathersAnimator.Play("Papa_Idle_0_1");
        malyshCar.SetActive(true);
        malyshAnimator.SetTrigger("car3");
        yield return new WaitForSeconds(malyshAnimator.GetClipLength("Baby_car_3"));
        
        malyshAnimator.SetBool("TalkBool", true);
        yield return new WaitForSeconds(AudioController.PlaySound("ms-1", StreamGroup.FX, 1, false) + 0.5f);
        malyshAnimator.SetBool("TalkBool", false);

        lizaAnimator.SetBool("TicketHasTwoSide", true);
        yield return new WaitForSeconds(AudioController.PlaySound("lz-5", StreamGroup.FX, 1, false));
        lizaAnimator.SetBool("TicketHasTwoSide", false);
        // Starts the fade into the first minigame round. The minigame is enabled only after the
        // next two voice lines, at cleaningStarted.
        FirstEraseStart();
        yield return wait1sec;
        for (int i = 0; i < skeletonAnimators.Length; i++)
        {
            skeletonAnimators[i].enabled = false;
        }

        yield return new WaitForSeconds(AudioController.PlaySound("p-7", StreamGroup.FX, 1, false) + 0.5f);
        AudioController.PlaySound("lz-6", StreamGroup.FX, 1, false);
        cleaningMinigame.cleaningStarted = true;

        // This timer is not reset between the two erase waits, so time spent in the first round
        // carries into the second round's 10 s reminder count.
        float signalTimer = 0;
        // Waits for the first round. Every 10 s it replays the reminder on the VOICE stream, and
        // that stream is released once the round ends.
        while (erasedNum == 0)
        {
            for (int i = 0; i < skeletonAnimators.Length; i++)
            {
                skeletonAnimators[i].enabled = true;
            }
            signalTimer += Time.deltaTime;
            if (signalTimer > 10)
            {
                signalTimer = 0;
                AudioController.PlaySound("p-7", StreamGroup.VOICE, 1, false);
            }
            yield return null;
        }

        AudioController.Release(StreamGroup.VOICE);
        yield return new WaitForSeconds(AudioController.PlaySound("lz-7", StreamGroup.FX, 1, false) + 0.5f);
        FirstEraseFinish();
        // Applied right after the closing fade starts, while the screen is still fading out.
        partSofa.sortingOrder = 25;
        yield return new WaitForSeconds(SayPhrase(lizaAnimator, "lz-8") + 0.5f);
        // Resets Liza's skeleton to its setup pose before the father's next line.
        lizaSkeletonAnim.skeleton.SetToSetupPose();
        yield return new WaitForSeconds(SayPhrase(fathersAnimator, "p-4") + 0.5f);

        malyshAnimator.SetBool("WalkBool", true);
        yield return malyshAnimator.transform.DOMove(pointMalysh.position, 2).SetEase(Ease.Linear).WaitForCompletion();
        malyshAnimator.SetBool("WalkBool", false);
        malyshAnimator.Play("Baby_idle");
        lizaAnimator.Play("bilet_gives_Malish");
        float lizaClipTime = lizaAnimator.GetClipLength("bilet_gives_Malish");
        // Restores Translator.autoReset, which GiveTicketLiza turned off, once the hand-over clip
        // ends, and returns Liza to idle.
        DOVirtual.DelayedCall(lizaClipTime, delegate { lizaSkeletonAnim.Translator.autoReset = true; lizaAnimator.CrossFade("idle_2", 0.25f); });
        // 0.61 s into Liza's hand-over clip, the baby's grab animation and the paper sound begin.
        yield return new WaitForSeconds(0.61f);
        AudioController.PlaySound("Give_ticket_and_turn_page", StreamGroup.FX, 1, false);
        malyshAnimator.Play("Baby_bilet_beret");
        float malyshClipTime = malyshAnimator.GetClipLength("Baby_bilet_beret");
        yield return new WaitForSeconds(malyshClipTime);
        malyshAnimator.Play("Baby_bilet_idle");

        lizaAnimator.Play("idle_talk_can_i_do_the_action");
        float lizaTime = lizaAnimator.GetClipLength("idle_talk_can_i_do_the_action");
        float lizaSpeachTime = AudioController.PlaySound("lz-9", StreamGroup.FX, 1, false);
        yield return new WaitForSeconds(lizaTime);
        lizaAnimator.SetBool("TalkBool", true);
        lizaAnimator.Play("idle_talk");
        yield return new WaitForSeconds(lizaSpeachTime - lizaTime);
        lizaAnimator.SetBool("TalkBool", false);
        SecondEraseStart();
        // Waits for the second round, with the same 10 s reminder as the first.
        while (erasedNum != 2)
        {
            signalTimer += Time.deltaTime;
            if (signalTimer > 10)
            {
                signalTimer = 0;
                AudioController.PlaySound("p-7", StreamGroup.VOICE, 1, false);
            }
            yield return null;
        }
        AudioController.Release(StreamGroup.VOICE);
        yield return new WaitForSeconds(AudioController.PlaySound("lz-10", StreamGroup.FX, 1, false) + 1);
        SecondEraseFinish();
        yield return wait2sec;
        yield return new WaitForSeconds(SayPhrase(fathersAnimator, "p-5") + 0.5f);
        StartCoroutine(DroogMove());
        fathersAnimator.Play("Papa_sit_back");
        // Switches to the sitting loop once the sit-back clip has had its full length.
        DOVirtual.DelayedCall(fathersAnimator.GetClipLength("Papa_sit_back"), delegate { fathersAnimator.Play("Papik_sit"); });
        yield return new WaitForSeconds(SayPhrase(lizaAnimator, "lz-11") + 0.5f);
        malyshAnimator.SetTrigger("Ura");
        yield return new WaitForSeconds(SayPhrase(malyshAnimator, "ms-2") + 0.5f);
        fathersAnimator.Play("Papik_sit_Wow");
        yield return new WaitForSeconds(AudioController.PlaySound("p-6", StreamGroup.FX) + 1.5f);

        float signTimer = 0;
        // Waits until FinishPanel's x scale is no longer exactly 0, replaying a voice prompt every
        // 10 s. Only then does it call Show.
        while (FinishPanel.instance.transform.localScale.x == 0)
        {
            signTimer += Time.deltaTime;
            if (signTimer > 10)
            {
                signTimer = 0;
                AudioController.PlaySound("new_oskarbili_2", StreamGroup.VOICE, 1, false);
            }
            yield return null;
        }
        fathersAnimator.Play("Papik_sit");        
        FinishPanel.instance.Show();
    }

    /// <summary>
    /// Ends the father's walk, then drops the bag after the wipes-the-sweat clip length plus 0.31
    /// s, and then starts Liza standing up.
    /// </summary>
    IEnumerator BeforeLizaStandUP()
    {
        fathersAnimator.SetBool("WalkBool", false);
        fathersAnimator.Play("Papa_Idle_2_0");
        yield return new WaitForSeconds(fathersAnimator.GetClipLength("Papa_idle_wipes_the_sweat")+0.31f);
        AudioController.PlaySound("Bag_to_the_Floor", StreamGroup.FX, 1, false);
        fathersCase.SetActive(true);
        StartCoroutine(StandUpLiza());
    }

    /// <summary>
    /// Liza takes the ticket at 80% of the father's hand-over clip. Turning autoReset off here is
    /// undone by the delayed call in Dialogs.
    /// </summary>
    IEnumerator GiveTicketLiza()
    {
        yield return new WaitForSeconds(fathersAnimator.GetClipLength("Papa_idle_of_course_here_you_go")*0.8f);
        lizaAnimator.Play("bilet_took_from_the_papa");
        AudioController.PlaySound("Give_ticket_and_turn_page", StreamGroup.FX, 1, false);
        lizaSkeletonAnim.Translator.autoReset = false;
    }

    /// <summary>
    /// The baby grabs the ticket at 80% of bilet_Maloi's length, then switches to Baby_Joy_1 after
    /// the grab clip.
    /// </summary>
    IEnumerator GiveTicketMalish()
    {
        yield return new WaitForSeconds(lizaAnimator.GetClipLength("bilet_Maloi") * 0.8f);
        malyshAnimator.Play("Baby_bilet_beret");
        float timeAnim = malyshAnimator.GetClipLength("Baby_bilet_beret");
        yield return new WaitForSeconds(timeAnim);
        malyshAnimator.Play("Baby_Joy_1");
    }

    /// <summary>
    /// Plays a line on FX and keeps TalkBool on for the returned duration through a DOTween delayed
    /// call. It returns that duration so callers can wait on it, often with extra padding.
    /// </summary>
    float SayPhrase(Animator animator, string audioName)
    {
        float audioTime = AudioController.PlaySound(audioName, StreamGroup.FX, 1, false);
        animator.SetBool("TalkBool", true);
        DOVirtual.DelayedCall(audioTime, delegate { animator.SetBool("TalkBool", false); });
        return audioTime;
    }

    /// <summary>
    /// Stops the reading loop first, so it cannot replay a journal clip over the stand-up.
    /// </summary>
    IEnumerator StandUpLiza()
    {
        StopCoroutine(lizaReadroutine);
        lizaAnimator.Play("sit_journal_looks_papa_2");
        // The newspaper sprite is shown 0.3 s before the looks-at-papa clip ends, then the
        // remaining 0.3 s elapses before sit_up.
        yield return new WaitForSeconds(lizaAnimator.GetClipLength("sit_journal_looks_papa_2") - 0.3f);
        newspaper.enabled = true;
        yield return new WaitForSeconds(0.3f);
        lizaAnimator.Play("sit_up");
        float clipTime = lizaAnimator.GetClipLength("sit_up");
        // Liza's move spans exactly the sit_up clip, and only after it does the gate for Dialogs
        // open.
        liza.DOMove(new Vector3(2.44f, -2.74f), clipTime);
        yield return new WaitForSeconds(clipTime);
        transitionAllowed = true;
    }

    /// <summary>
    /// The fade is 0.5 s to black, then a swap to the first ticket side, then 0.5 s back. The swap
    /// happens only while the screen is fully covered.
    /// </summary>
    void FirstEraseStart()
    {
        fader.DOFade(1, 0.5f).OnComplete(delegate
        {
            cleaningMinigame.cleaningPlace.SetActive(true);
            cleaningMinigame.SetStartTicketsSide();
            fader.DOFade(0, 0.5f);
        });
    }

    /// <summary>
    /// Hides the minigame and removes Roza, stopping her walk loop if it was started.
    /// </summary>
    void FirstEraseFinish()
    {
        fader.DOFade(1, 0.5f).OnComplete(delegate
        {
            cleaningMinigame.cleaningPlace.SetActive(false);
            if (rozaMovroutine != null)
            {
                StopCoroutine(rozaMovroutine);
            }
            roza.gameObject.SetActive(false);
            fader.DOFade(0, 0.5f);
        });
    }

    /// <summary>
    /// Same fade pattern as the first round, but it loads the next ticket side.
    /// </summary>
    void SecondEraseStart()
    {
        fader.DOFade(1, 0.5f).OnComplete(delegate
        {
            cleaningMinigame.cleaningPlace.SetActive(true);
            cleaningMinigame.SetNextTicketsSide();
            fader.DOFade(0, 0.5f);
        });
    }

    /// <summary>
    /// Brings back the scene with Roza walking again and shows fixBilet. RozaMoving starts a fresh
    /// two-lap loop.
    /// </summary>
    void SecondEraseFinish()
    {
        fader.DOFade(1, 0.5f).OnComplete(delegate
        {
            cleaningMinigame.cleaningPlace.SetActive(false);
            roza.gameObject.SetActive(true);
            RozaMoving();
            fader.DOFade(0, 0.5f);
            fixBilet.SetActive(true);
        });
    }

    /// <summary>
    /// Stores the handle so FirstEraseFinish can stop this loop.
    /// </summary>
    void RozaMoving()
    {
        rozaMovroutine = StartCoroutine(RozaMovroutine());
    }

    /// <summary>
    /// Two laps: wait 5 s, walk 4 s to the right point, then walk 4 s back. That is 13 s per lap
    /// and 26 s in all, after which she stays put.
    /// </summary>
    IEnumerator RozaMovroutine()
    {
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(5);
            rozaAnimator.Play("Roza_walk_phone");
            // The first leg negates the x scale to mirror her. The return leg takes the absolute
            // value, which faces her the original way again if that scale was positive.
            roza.transform.localScale = new Vector2(-roza.transform.localScale.x, roza.transform.localScale.y);
            yield return roza.DOMove(new Vector2(7.5f, 1.09f), 4).WaitForCompletion();

            roza.transform.localScale = new Vector2(Mathf.Abs(roza.transform.localScale.x), roza.transform.localScale.y);
            rozaAnimator.Play("Roza_walk_phone_talk");
            yield return roza.DOMove(new Vector2(3.2f, 1.37f), 4).WaitForCompletion();
        }
    }

    /// <summary>
    /// Rolls the ball over 2 s, runs the dog to its point over 3 s, and triggers TakeBall. It waits
    /// one frame before hiding the ball.
    /// </summary>
    IEnumerator DroogMove()
    {
        ball.gameObject.SetActive(true);
        droog.gameObject.SetActive(true);
        ball.SetBool("Rotation1", true);
        ball.transform.DOMove(pointBall.position, 2);
        yield return wait2sec;
        ball.SetBool("Rotation1", false);
        droog.SetBool("RunBool", true);
        yield return droog.transform.DOMove(pointDroog.position, 3).SetEase(Ease.Linear).WaitForCompletion();
        droog.SetBool("RunBool", false);
        yield return new WaitForSeconds(0.5f);
        droog.SetTrigger("TakeBall");
        yield return null;
        ball.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        AudioController.PlaySound("Ball_up", StreamGroup.FX, 1, false);
    }

    /// <summary>
    /// Three page-turn sounds, each followed by its returned length plus 0.38 s.
    /// </summary>
    IEnumerator PageTurnSound()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(AudioController.PlaySound("Give_ticket_and_turn_page", StreamGroup.FX, 1, false) + 0.38f);
        }
    }

    /// <summary>
    /// Two seconds after the eye target is set, it zeroes the eye constraint radius, mirrors Gena,
    /// walks him off over 5 s and deactivates him.
    /// </summary>
    IEnumerator GenaGoOut()
    {
        yield return wait2sec;
        genaEyes.radius = 0;
        genasAnimator.SetBool("BookWalk", true);
        gena.localScale = new Vector2(-gena.localScale.x, gena.localScale.y);
        yield return gena.DOMove(new Vector2(-7.62f, 0.48f), 5).WaitForCompletion();
        gena.gameObject.SetActive(false);
    }

    public void IncreaseSpeead()
    {
        // This changes the global time scale, which affects every scaled timer and tween in the
        // game. Decreases stop at 0.5, so the scene never stalls.
        Time.timeScale += 0.5f;
    }

    /// <summary>
    /// Steps down by 0.5 but not below 0.5. For example, 1.0 goes to 0.5, and 0.5 gives Max(0.5, 0)
    /// = 0.5.
    /// </summary>
    public void DecreaseSpeead()
    {
        Time.timeScale = Mathf.Max(0.5f, Time.timeScale - 0.5f);
    }

    /// <summary>
    /// Shows the first ticket side and fades the screen in, without the fade-out step that
    /// FirstEraseStart has.
    /// </summary>
    void FirstEATenticketStart()
    {
        cleaningMinigame.cleaningPlace.SetActive(true);
        cleaningMinigame.SetStartTicketsSide();
        fader.DOFade(0, 0.5f);
    }

    /// <summary>
    /// Hides the minigame and Roza, then fades in with no prior fade-out.
    /// </summary>
    void FirstEATenticketFinish()
    {
        cleaningMinigame.cleaningPlace.SetActive(false);
        if (rozaMovroutine != null)
        {
            StopCoroutine(rozaMovroutine);
        }
        roza.gameObject.SetActive(false);
        fader.DOFade(0, 0.5f);
    }

    /// <summary>
    /// Loads the next ticket side and fades in directly.
    /// </summary>
    void SecondEATenticketStart()
    {
        cleaningMinigame.cleaningPlace.SetActive(true);
        cleaningMinigame.SetNextTicketsSide();
        fader.DOFade(0, 0.5f);
    }

    /// <summary>
    /// Restores Roza and her walk loop, shows fixBilet and fades in directly.
    /// </summary>
    void SecondEATenticketFinish()
    {
        cleaningMinigame.cleaningPlace.SetActive(false);
        roza.gameObject.SetActive(true);
        RozaMoving();
        fader.DOFade(0, 0.5f);
        fixBilet.SetActive(true);
    }
}
