/*
 * Runs the menu scene from which three minigames and a final scene are chosen. Awake reads the
 * saved completion flags, swaps the matching button sprites and counts the finished games, so the
 * count is ready when Start picks which voice lines to play. A button press goes through
 * LoadScene, which sets wasLoad. That flag blocks further presses and ends the repeating Tip voice
 * loop. LoadScene also pulses the pressed button with a looping DOTween sequence, which is killed
 * only after the delayed scene switch.
 */
using System.Collections;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChoosingScreen : MonoBehaviour
{
    public Sprite[] completedSprites;
    
    public Image[] buttonImages;
    
    /// <summary>
    /// Set once a scene load has begun; LoadScene uses it to ignore later presses and Tip uses it
    /// as its stop condition.
    /// </summary>
    private bool wasLoad;

    /// <summary>
    /// Incremented only in UpdateIcons, once for each saved flag equal to 1, so it is between 0 and
    /// 3 after Awake.
    /// </summary>
    private int numOfCompleted;

    [SerializeField]
    private Button toAirportButton;

    [SerializeField]
    private Sprite toAirportActive;

    /// <summary>
    /// Looping pulse tween of the pressed button, created in LoadScene and killed at the end of
    /// LoadSceneroutine.
    /// </summary>
    private Sequence btn;
    private void Awake()
    {
        UpdateIcons();
    }

    private void Start()
    {
        wasLoad = false;
        // Music is restarted only when the loop is not already playing, so arriving with it still
        // running keeps it going without a restart.
        if (!AudioControllerBase.IsSoundPlaying("Kid lounge 4 Loop"))
        {
            AudioControllerBase.Release(false);
            AudioControllerBase.PlayMusic("Kid lounge 4 Loop");
        }
        LizasMonologue();
    }

    private void UpdateIcons()
    {
        if (PlayerPrefs.GetInt("isFirstMinigameCompleted") == 1)
        {
            buttonImages[0].sprite = completedSprites[0];
            numOfCompleted++;
        }
        if (PlayerPrefs.GetInt("isSecondMinigameCompleted") == 1)
        {
            buttonImages[1].sprite = completedSprites[1];
            numOfCompleted++;
        }
        if (PlayerPrefs.GetInt("isThirdMinigameCompleted") == 1)
        {
            buttonImages[2].sprite = completedSprites[2];
            numOfCompleted++;
        }

        // The airport button is made interactable and white only when all three flags are 1;
        // otherwise it keeps whatever state the scene gave it.
        if (numOfCompleted == 3)
        {
            toAirportButton.interactable = true;
            toAirportButton.GetComponent<Image>().color = Color.white;
        }
    }

    public void GoTo()
    {
        SceneLoader.SwitchToScene(Scenes.s8Hall);
    }

    private void LizasMonologue()
    {
        // With all three games done, the two-line intro starts after 10 seconds; otherwise a coin
        // flip picks either the intro with no delay or a single line followed by the tip loop.
        if (numOfCompleted >= 3)
        {
            StartCoroutine(FooSay(10f));
        }
        else if(Random.Range(0, 2) == 0)
        {
            StartCoroutine(FooSay(0f));
        }
        else
        {
            AudioController.PlaySound("lz-14", StreamGroup.FX, 1f, false);
            StartCoroutine(Tip());
        }
    }

    private IEnumerator FooSay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // PlaySound's return is used as the clip length, so each wait lasts as long as its line,
        // with 0.2 seconds of extra gap after the first.
        yield return new WaitForSeconds(AudioController.PlaySound("lz-13", StreamGroup.FX, 1f, false) + 0.2f);
        yield return new WaitForSeconds(AudioController.PlaySound("lz-14", StreamGroup.FX, 1f, false));
        StartCoroutine(Tip());
    }

    private IEnumerator Tip()
    {
        yield return new WaitForSeconds(5f);
        // Repeats the line every clip length plus 5 seconds until a load starts; for example, a
        // 3-second clip gives an 8-second cycle.
        while (!wasLoad)
        {
            yield return new WaitForSeconds(AudioController.PlaySound("lz-14", StreamGroup.FX, 1f, false) + 5f);
        }
    }

    private void OnDestroy()
    {
        // Stops the voice coroutines together with the audio release, so none of them keeps
        // playing lines after the scene is gone.
        AudioControllerBase.Release(true);
        StopAllCoroutines();
    }

    public void LoadScene(int buttonIndex)
    {
        if (wasLoad) return;
        // Uses whatever UI object the EventSystem has selected at click time; its current scale is
        // the rest size the pulse returns to.
        Transform btnTransform = EventSystem.current.currentSelectedGameObject.transform;
        Vector3 scale = btnTransform.localScale;
        AudioController.PlaySound("Button - Click", StreamGroup.FX);
        btn = DOTween.Sequence();
        btn.Append(btnTransform.DOScale(scale * 1.1f, 0.5f).SetEase(Ease.Linear));
        btn.Append(btnTransform.DOScale(scale, 0.5f).SetEase(Ease.Linear));
        // Loops forever (-1): each cycle grows the button by 10% over 0.5 seconds and shrinks it
        // back over 0.5 seconds.
        btn.SetLoops(-1);
        wasLoad = true;
        StartCoroutine(LoadSceneroutine(buttonIndex));
    }

    private IEnumerator LoadSceneroutine(int buttonIndex)
    {
        yield return new WaitForSeconds(1.5f);
        // Indexes 0 to 2 open the three minigames and 3 opens the same hall scene as GoTo; any
        // other value falls back to the main menu.
        switch (buttonIndex)
        {
            case 0:
                SceneLoader.SwitchToScene(Scenes.s5FindThings);
                break;
            case 1:
                SceneLoader.SwitchToScene(Scenes.s6ThingsSorting);
                break;
            case 2:
                SceneLoader.SwitchToScene(Scenes.s7CorridorUpdate);
                break;
            case 3:
                SceneLoader.SwitchToScene(Scenes.s8Hall);
                break;
            default:
                SceneLoader.SwitchToScene(Scenes.MainMenu);
                break;
        }
        btn.Kill();
    }
}
