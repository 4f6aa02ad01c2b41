/*
 * Runs a luggage-finding scene. Awake shuffles the cases into a FIFO queue and publishes a static
 * Instance. Start makes sure the music is playing, then Dialogs plays an intro conversation before
 * starting a loop that activates the head of the queue every 3 seconds. Other code can return
 * cases through AddCase, voice Roza's lines through RozaTalk or RozaTalkStop, and report finds
 * through BagFound. The fifth find sets finish, plays a closing line and shows FinishPanel.
 */
using DG.Tweening;
using OBTAVEL;
using OBTAVEL_Tutorials;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirportIndorPart4Cases : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so a second instance in the scene would overwrite it.
    /// </summary>
    public static AirportIndorPart4Cases Instance;

    [SerializeField] private Camera mainCamera;

    [SerializeField] private Animator lizaAnim;
    [SerializeField] private Animator malishAnim;
    [SerializeField] private Animator rozaAnim;
    [SerializeField] private Animator motherAnim;

    /// <summary>
    /// Counts the BagFound calls; the scene finishes when this reaches exactly 5.
    /// </summary>
    private int countBagFound;
    public MovingCase[] casesList;
    public List<MovingCase> casesQueue;
    public List<MovingCase> activated;

    private bool finish;

    /// <summary>
    /// These waits are cached and reused by every yield instead of allocating a new one each time.
    /// </summary>
    private WaitForSeconds wait03sec = new WaitForSeconds(.3f);
    private WaitForSeconds wait1sec = new WaitForSeconds(1);
    private WaitForSeconds wait3sec = new WaitForSeconds(3);

    private void Awake()
    {
        // Shuffle returns a new array, so keep it: the cases leave the queue in random order.
        casesList = casesList.Shuffle();
        Instance = this;
        casesQueue = new List<MovingCase>();
        // The cases are copied into the queue so that casesList keeps the shuffled order while the
        // queue is consumed.
        for (int i = 0; i < casesList.Length; i++)
        {
            casesQueue.Add(casesList[i]);
        }
    }

    void Start()
    {
        // The music is started only if that loop is not already playing, so a running loop is not
        // restarted.
        if(!AudioController.IsSoundPlaying("Kid lounge 4 Loop", StreamGroup.MUSIC))
            AudioController.PlayMusic("Kid lounge 4 Loop");

        StartCoroutine(Dialogs());
    }

    IEnumerator Dialogs()
    {
        yield return wait1sec;
        lizaAnim.SetBool("TalkBool", true);
        yield return new WaitForSeconds(AudioController.PlaySound("lz-61"));
        lizaAnim.SetBool("TalkBool", false);
        yield return wait03sec;
        malishAnim.SetBool("TalkBool", true);
        yield return new WaitForSeconds(AudioController.PlaySound("ms-20"));
        // Malysh's talk animation runs 0.3 s past the end of each of his clips.
        yield return wait03sec;
        malishAnim.SetBool("TalkBool", false);
        lizaAnim.SetBool("TalkBool", true);
        yield return new WaitForSeconds(AudioController.PlaySound("lz-62"));
        lizaAnim.SetBool("TalkBool", false);
        yield return wait03sec;
        malishAnim.SetBool("TalkBool", true);
        yield return new WaitForSeconds(AudioController.PlaySound("ms-21"));
        yield return wait03sec;
        malishAnim.SetBool("TalkBool", false);
        motherAnim.SetBool("TalkBool", true);
        yield return new WaitForSeconds(AudioController.PlaySound("m-30"));
        motherAnim.SetBool("TalkBool", false);
        // The case loop starts only after the whole intro dialog has finished.
        StartCoroutine(EndlessCourotine());
    }


    IEnumerator EndlessCourotine()
    {
        // This loop has no exit; it ends only when Unity stops the coroutine, for example when the
        // object is disabled or destroyed.
        while (true == true)
        {
            // While the queue is empty the loop suspends here; AddCase refills the queue and
            // resumes it.
            yield return new WaitWhile(() => casesQueue.Count < 1);

            // Cases are taken from the head of the queue. With five cases queued, they activate at
            // 0, 3, 6, 9 and 12 s after the loop starts.
            MovingCase tempCase = casesQueue[0];
            casesQueue.RemoveAt(0);
            tempCase.SetActiveState(true);

            yield return wait3sec;
        }
    }

    /// <summary>
    /// The bag is appended at the tail, so a returned case comes up again only after every case
    /// already waiting.
    /// </summary>
    public void AddCase(MovingCase bag)
    {
        casesQueue.Add(bag);
    }
    
    public void RozaTalk(string soundName)
    {
        // Cancels the pending stop call of an earlier line so it cannot end the new talk animation
        // early, and ends the other talk animation whose stop call that was.
        CancelInvoke();
        RozaStopTalkStop();
        AudioController.Release(StreamGroup.VOICE);
        rozaAnim.SetBool("TalkBool", true);
        // Invoke schedules RozaStopTalk for when the clip's length has elapsed, which ends the
        // talk animation with the audio.
        Invoke("RozaStopTalk", AudioController.PlaySound(soundName, StreamGroup.VOICE));
    }

    /// <summary>
    /// Mirrors RozaTalk for the TalkStopBool animation. It cancels RozaTalk's pending stop and ends
    /// TalkBool, and it passes the name array straight to PlaySound.
    /// </summary>
    public void RozaTalkStop(string[] soundName)
    {
        CancelInvoke();
        RozaStopTalk();
        AudioController.Release(StreamGroup.VOICE);
        rozaAnim.SetBool("TalkStopBool", true);
        Invoke("RozaStopTalkStop", AudioController.PlaySound(soundName, StreamGroup.VOICE));
    }

    private void RozaStopTalk()
    {
        rozaAnim.SetBool("TalkBool", false);
    }

    private void RozaStopTalkStop()
    {
        rozaAnim.SetBool("TalkStopBool", false);
    }

    public void BagFound()
    {
        countBagFound++;
        // The check uses equality, so a sixth or later call does not start FinishTalk a second
        // time.
        if (countBagFound == 5)
        {
            finish = true;
            StartCoroutine(FinishTalk());
        }
    }

    /// <summary>
    /// Plays Roza's closing line, then shows the finish panel one second after the clip ends.
    /// </summary>
    IEnumerator FinishTalk()
    {
        rozaAnim.SetBool("TalkSunnyBool", true);
        yield return new WaitForSeconds(AudioController.PlaySound("rz-29", StreamGroup.VOICE));
        rozaAnim.SetBool("TalkSunnyBool", false);
        yield return wait1sec;
        FinishPanel.instance.Show();
    }

    public bool GetIsFinish()
    {
        return finish;
    }

    private void Finish()
    {        
        FinishPanel.instance.Show();
    }
}
