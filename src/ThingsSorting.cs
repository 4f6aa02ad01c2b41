/*
 * Singleton scene controller for the sorting minigame. It voices Roza and Druzhok, keeping each
 * Animator's TalkBool on for the clip's length, and it blocks touch input during the intro and the
 * first joke. It also holds the sorted count. Finish, called on the ninth sort, waits for any joke
 * still running, plays an outro, records completion in BufferManager and PlayerPrefs, and shows
 * FinishPanel.
 */
using OBTAVEL;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class ThingsSorting : MonoBehaviour
{
    [SerializeField] Camera mainCamera;
    /// <summary>
    /// Assigned in Awake; items read it from their input handlers, so Awake must run before any
    /// tap.
    /// </summary>
    public static ThingsSorting Instance;

    public bool isTouchAllow;
    public string rozaIdle;
    public string[] rozaTalk;
    public Animator roza;
    public Animator druzhok;
    public Animator genka;
    public bool isFivePlus;

    public int sortedCount;

    public bool wasLevelComplete;
    bool isJokeSaid; // Only first joke has to have special joke answer.

    Coroutine rozaStopTalkroutine,jokeRoutine;
    private void Awake()
    {
        Instance = this;
        isJokeSaid = false;
        roza.Play("Roza_idle");
        if (OBTAVEL.BufferManager.GetVar<string>(BufferVars.difficulty) == "fiveplus")
        {
            isFivePlus = true;
        }
    }
    IEnumerator Start()
    {
        isTouchAllow = false;
        // RozaSayPhrase returns the clip length, so touch stays blocked for the whole intro clip
        // rz-1.
        yield return new WaitForSeconds(RozaSayPhrase("rz-1"));
        isTouchAllow = true;
    }
    public float RozaSayPhrase(string audioName)
    {
        // Cancels the pending stop left by an earlier line, so it cannot clear TalkBool partway
        // through this one.
        if (rozaStopTalkroutine!=null)
        {
            StopCoroutine(rozaStopTalkroutine);
        }
        AudioController.Release(StreamGroup.VOICE);
        roza.SetBool("TalkBool", true);
        roza.CrossFade(rozaTalk[Random.Range(0, rozaTalk.Length)], .1f);
        // The clip length from PlaySound drives both this stop timer and the caller's wait.
        float audioTime = (float)AudioController.PlaySound(audioName, StreamGroup.VOICE);
        rozaStopTalkroutine = StartCoroutine(StopTalkRoza(audioTime));
        return audioTime;
    }
    IEnumerator StopTalkRoza(float audioTime)
    {
        yield return new WaitForSeconds(audioTime);
        roza.SetBool("TalkBool", false);
    }

    public float DruzhokSayPhrase(string audioName)
    {
        AudioController.Release(StreamGroup.VOICE);
        float audioTime = (float)AudioController.PlaySound(audioName, StreamGroup.VOICE);
        druzhok.SetBool("TalkBool", true);
        // Unlike Roza's stop, this one is not tracked, so a stop from an earlier line still fires
        // on its own schedule.
        DOVirtual.DelayedCall(audioTime, () => druzhok.SetBool("TalkBool", false));
        return audioTime;
    }

    public void SayJoke(string phrase)
    {
        if (isJokeSaid)
        {
            // Every joke item after the first gets the short rz-8_1 reply.
            RozaSayPhrase("rz-8_1");
        }
        else
        {
            jokeRoutine = StartCoroutine(Joke(phrase));
            isJokeSaid = true;
        }
    }
    IEnumerator Joke(string phrase)
    {
        isTouchAllow = false;
        // Roza's joke, Druzhok's dr-1 and Roza's rz-8 play in sequence, each waiting out its full
        // clip length, with touch blocked throughout.
        yield return new WaitForSeconds(RozaSayPhrase(phrase));
        yield return new WaitForSeconds(DruzhokSayPhrase("dr-1"));
        yield return new WaitForSeconds(RozaSayPhrase("rz-8"));
        isTouchAllow = true;
    }

    public void Finish()
    {
        StartCoroutine(Finishroutine());
    }
    IEnumerator Finishroutine()
    {
        if (jokeRoutine!=null)
        {
            // If the ninth item is sorted while the joke is playing, the outro waits for the joke
            // to end.
            yield return jokeRoutine;
        }
        // Set before the outro, so no item can be grabbed or dragged once all nine are sorted.
        wasLevelComplete = true;
        // Adds one second after the outro clip before saving and showing the panel.
        yield return new WaitForSeconds(RozaSayPhrase("rz-17") + 1f);
        BufferManager.SetVar(BufferVars.isSecondMinigameCompleted, true);
        PlayerPrefs.SetInt("isSecondMinigameCompleted", 1);
        PlayerPrefs.Save();
        FinishPanel.instance.Show();
    }
}
