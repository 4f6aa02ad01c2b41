/*
 * Sequences the voiced lines and talk animations of the two Spine characters: the intro, each
 * stage's instruction naming the target color, the wrong-bag reprimand, random reactions and the
 * finish cutscene. Each line plays on the VOICE stream through OBTAVEL.AudioController. The
 * coroutine waits for the length PlaySound returns and then switches the character back to idle.
 * lizaTalk holds at most one Liza line, and starting a new one stops the old. A repeating tip
 * names the target color every five seconds, and it is held off while the reprimand plays.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using OBTAVEL;

public class BaggageInspectionDialogs : MonoBehaviour
{
    public static BaggageInspectionDialogs Instance;
    [SerializeField]
    private SkeletonAnimation lizaAnimator;
    [SerializeField]
    private SkeletonAnimation malyshAnimator;
    /// <summary>
    /// True while the reprimand plays; StartBagTip does nothing while it is set.
    /// </summary>
    private bool isWrongBackActive;
    /// <summary>
    /// Never reset here, so it counts reminders across every tip run, and the finger hint fires
    /// only when the count reaches exactly 2.
    /// </summary>
    private int countTip;
    private Coroutine lizaTalk;
    private Coroutine bagReapetTip;
    private Coroutine wrongBag;

    void Awake()
    {
        Instance = this;
    }

    public void StartingDialog(BagColor color)
    {
        StartCoroutine(StartingDialogroutine(color));
    }

    System.Collections.IEnumerator StartingDialogroutine(BagColor color)
    {
        yield return MalyshTalk("ms-10");
        yield return LizaTalk(new string[] { "lz-26", "lz-27" });
        yield return MalyshTalk("ms-5");
        // The array form plays several clips together, for example "find the" + color + "bag"
        // style sequences, and waits for the single float PlaySound returns.
        yield return LizaTalk(new string[] { "lz-28", "lz-29", GetBagColorPhrase(color), "lz-40" });
        isWrongBackActive = false;
        StartBagTip();
        yield return new WaitForSeconds(1);
        // Bags become usable one second after the tip timer starts, not at the start of the
        // dialog.
        BaggageInspection.Instance.SetAllBagsState(true);
    }

    public Coroutine CompleteStage(Players currentPlayer, BagColor bagColor)
    {
        return StartCoroutine(CompleteStageroutine(currentPlayer, bagColor));
    }

    System.Collections.IEnumerator CompleteStageroutine(Players currentPlayer, BagColor bagColor)
    {
        if (currentPlayer == Players.Malysh)
        {
            yield return LizaTalk("lz-53");
            yield return MalyshTalk("ms-17");
        }
        else
        {
            yield return LizaTalk("lz-54");
        }
        // Every stage ends with the same instruction, built around the new target's color.
        yield return LizaTalk(new string[] { "lz-29", GetBagColorPhrase(bagColor), "lz-40" });

        isWrongBackActive = false;
        StartBagTip();
    }

    public Coroutine FinishCutscene()
    {
        return StartCoroutine(FinishCutroutine());
    }

    System.Collections.IEnumerator FinishCutroutine()
    {
        // Turns the Malysh animator 180 degrees about y before the closing lines.
        malyshAnimator.transform.localRotation = Quaternion.Euler(0, 180, 0);
        yield return MalyshTalk("ms-18");
        yield return LizaTalk("lz-55");
        yield return MalyshTalk("ms-19");
        yield return LizaTalk("lz-56");
        GoOut();
    }

    public void GoOut()
    {
        Vector3 scale = lizaAnimator.transform.localScale;
        // Negating the x scale mirrors Liza so she faces the direction she walks.
        scale.x *= -1;
        lizaAnimator.transform.localScale = scale;
        lizaAnimator.AnimationState.SetAnimation(0, "walk_1", true);
        // Both characters walk for four seconds, Liza to x 18 and Malysh to x 16.
        lizaAnimator.transform.DOMoveX(18, 4).SetEase(Ease.Linear);
        malyshAnimator.AnimationState.SetAnimation(0, "Baby_walk", true);
        malyshAnimator.transform.DOMoveX(16, 4).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Maps each bag color to the voice clip that names it; a color not listed returns an empty
    /// string.
    /// </summary>
    public string GetBagColorPhrase(BagColor color)
    {
        string sound = string.Empty;

        switch (color)
        {
            case BagColor.Blue:
                sound = "lz-36";
                break;
            case BagColor.LightBlue:
                sound = "lz-35";
                break;
            case BagColor.Green:
                sound = "lz-34";
                break;
            case BagColor.Black:
                sound = "lz-38";
                break;
            case BagColor.Violet:
                sound = "lz-37";
                break;
            case BagColor.Orange:
                sound = "lz-32";
                break;
            case BagColor.Yellow:
                sound = "lz-33";
                break;
            case BagColor.Red:
                sound = "lz-31";
                break;
            default:
                break;
        }
        return sound;
    }

    public void WrongBagMessage()
    {
        StopBagTip();
        isWrongBackActive = true;
        // A reprimand already running is restarted from its first clip.
        if (wrongBag != null)
            StopCoroutine(wrongBag);
        wrongBag = StartCoroutine(WrongBag());
    }

    System.Collections.IEnumerator WrongBag()
    {
        // Names the current target's color, read when the reprimand starts.
        yield return LizaTalk(new string[] { "lz-42", "lz-30", GetBagColorPhrase(BaggageInspection.Instance.GetCurrentBag().color), "lz-41" });
        isWrongBackActive = false;
        StartBagTip();
    }

    public void GetRightThingMessage()
    {
        if (BaggageInspection.Instance.currentPlayer == Players.Liza)
        {
            // The integer Random.Range excludes its upper bound, so 0 to 3 selects one of four
            // Liza clips; the Malysh branch below picks from three.
            int rand = Random.Range(0, 4);

            string sound = string.Empty;

            switch (rand)
            {
                case 0:
                    sound = "lz-46";
                    break;
                case 1:
                    sound = "lz-47";
                    break;
                case 2:
                    sound = "lz-48";
                    break;
                case 3:
                    sound = "lz-49";
                    break;
            }

            // The returned Coroutine is not awaited; the reaction plays over whatever comes next.
            LizaTalk(sound);
        }
        else
        {
            int rand = Random.Range(0, 3);

            string sound = string.Empty;

            switch (rand)
            {
                case 0:
                    sound = "ms-10";
                    break;
                case 1:
                    sound = "ms-11";
                    break;
                case 2:
                    sound = "ms-12";
                    break;
            }

            MalyshTalk(sound);
        }
    }

    public void GetWrongThingMessage()
    {
        if (BaggageInspection.Instance.currentPlayer == Players.Liza)
        {
            // Liza has three wrong-item clips here and Malysh has four.
            int rand = Random.Range(0, 3);

            string sound = string.Empty;

            switch (rand)
            {
                case 0:
                    sound = "lz-50";
                    break;
                case 1:
                    sound = "lz-51";
                    break;
                case 2:
                    sound = "lz-52";
                    break;
            }

            LizaTalk(sound);
        }
        else
        {
            int rand = Random.Range(0, 4);

            string sound = string.Empty;

            switch (rand)
            {
                case 0:
                    sound = "ms-13";
                    break;
                case 1:
                    sound = "ms-14";
                    break;
                case 2:
                    sound = "ms-15";
                    break;
                case 3:
                    sound = "ms-16";
                    break;
            }
            MalyshTalk(sound);
        }
    }

    /// <summary>
    /// Returns a length audio
    /// </summary>
    /// <param name="soundName"></param>
    /// <returns></returns>
    public float LizaTalkFloat(string soundName)
    {
        if (lizaTalk != null)
        {
            lizaAnimator.AnimationState.SetAnimation(0, "idle_2", true).mixDuration = 0.2f;
            StopCoroutine(lizaTalk);
        }
        OBTAVEL.AudioController.Release(OBTAVEL.StreamGroup.VOICE);
        lizaAnimator.AnimationState.SetAnimation(0, "idle_talk", true).mixDuration = 0.2f;
        float waitSound = OBTAVEL.AudioController.PlaySound(soundName, OBTAVEL.StreamGroup.VOICE);
        // Unlike LizaTalk, the clip starts at once and lizaTalk stores only the timer back to
        // idle, so a later Liza line stops that reset; the length is returned to the caller.
        lizaTalk = StartCoroutine(LizaStoptalk(waitSound));
        return waitSound;
    }

    System.Collections.IEnumerator LizaStoptalk(float time)
    {
        yield return new WaitForSeconds(time);
        lizaAnimator.AnimationState.SetAnimation(0, "idle_2", true).mixDuration = 0.2f;
    }

    public Coroutine LizaTalk(string soundName)
    {
        if (lizaTalk != null)
        {
            // The old line is set back to idle before it is stopped, because a stopped coroutine
            // never reaches its own idle step.
            lizaAnimator.AnimationState.SetAnimation(0, "idle_2", true).mixDuration = 0.2f;
            StopCoroutine(lizaTalk);
        }
        lizaTalk = StartCoroutine(LizaTalkroutine(soundName));
        // Callers can yield on the returned Coroutine to wait for the line to end.
        return lizaTalk;
    }

    public Coroutine LizaTalk(string[] soundName)
    {
        if (lizaTalk != null)
        {
            lizaAnimator.AnimationState.SetAnimation(0, "idle_2", true).mixDuration = 0.2f;
            StopCoroutine(lizaTalk);
        }
        lizaTalk = StartCoroutine(LizaTalkroutine(soundName));
        return lizaTalk;
    }

    System.Collections.IEnumerator LizaTalkroutine(string sound)
    {
        // Releasing the VOICE stream first cuts off any clip still playing before the new one
        // starts.
        OBTAVEL.AudioController.Release(OBTAVEL.StreamGroup.VOICE);
        lizaAnimator.AnimationState.SetAnimation(0, "idle_talk", true).mixDuration = 0.2f;
        yield return new WaitForSeconds(OBTAVEL.AudioController.PlaySound(sound, OBTAVEL.StreamGroup.VOICE));
        lizaAnimator.AnimationState.SetAnimation(0, "idle_2", true).mixDuration = 0.2f;
    }

    System.Collections.IEnumerator LizaTalkroutine(string[] sounds)
    {
        OBTAVEL.AudioController.Release(OBTAVEL.StreamGroup.VOICE);
        lizaAnimator.AnimationState.SetAnimation(0, "idle_talk", true).mixDuration = 0.2f;
        yield return new WaitForSeconds(OBTAVEL.AudioController.PlaySound(sounds, OBTAVEL.StreamGroup.VOICE));
        lizaAnimator.AnimationState.SetAnimation(0, "idle_2", true).mixDuration = 0.2f;
    }

    public Coroutine MalyshTalk(string soundName)
    {
        // This stops Liza's current line but does not keep its own coroutine, so a later call
        // cannot cancel a running Malysh line.
        if (lizaTalk != null)
        {
            lizaAnimator.AnimationState.SetAnimation(0, "idle_2", true).mixDuration = 0.2f;
            StopCoroutine(lizaTalk);
        }
        return StartCoroutine(MalyshTalkroutine(soundName));
    }

    System.Collections.IEnumerator MalyshTalkroutine(string sounds)
    {
        OBTAVEL.AudioController.Release(OBTAVEL.StreamGroup.VOICE);
        malyshAnimator.AnimationState.SetAnimation(0, "Baby_idle_talk", true).mixDuration = 0.2f;
        yield return new WaitForSeconds(OBTAVEL.AudioController.PlaySound(sounds, OBTAVEL.StreamGroup.VOICE));
        malyshAnimator.AnimationState.SetAnimation(0, "Baby_idle", true).mixDuration = 0.2f;
    }

    public void StartBagTip()
    {
        if (isWrongBackActive)
            return;
        // Overwrites bagReapetTip, so StopBagTip stops only the tip coroutine stored last.
        bagReapetTip = StartCoroutine(BagTiproutine());
    }

    public void StopBagTip()
    {
        // The finger hint is hidden only when a tip coroutine has been started at least once.
        if (bagReapetTip != null)
        {
            StopCoroutine(bagReapetTip);
            Galvovan.FingerHelper.Instance.Hide();
        }
    }

    System.Collections.IEnumerator BagTiproutine()
    {
        var wait5sec = new WaitForSeconds(5);
        // The target and its color phrase are captured once, at the start of this run.
        Bag currentBag = BaggageInspection.Instance.GetCurrentBag();
        var tipSound = new string[] { "lz-29", GetBagColorPhrase(currentBag.color), "lz-40" };
        // The first reminder comes after five seconds; after that, each reminder is followed by
        // another five-second wait.
        yield return wait5sec;
        while (true)
        {
            countTip++;
            yield return LizaTalk(tipSound);
            // Example: the first reminder sets countTip to 1, and the second sets it to 2 and
            // shows a tap hint on the target bag.
            if (countTip == 2)
            {
                Galvovan.FingerHelper.Instance.Tap(currentBag.transform.position);
            }
            yield return wait5sec;
        }
    }
}
