/*
 * Shows a debug text message for a set time and then clears it, optionally after a delay; instance
 * is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PhrasesDebug : MonoBehaviour
{
    public Text text;
    public static PhrasesDebug instance;
    private Tween delayer;

    void Awake()
    {
        instance = this;
    }

    public void ShowMessage(string text, float time, float delay = 0)
    {
        if (delay > 0)
        {
            // Pending delayed calls are not tracked, so each one still fires even after newer
            // messages.
            DOVirtual.DelayedCall(delay, () => { Show(text, time); });
        }
        else
        {
            Show(text, time);
        }
    }

    private void Show(string text, float time)
    {
        this.text.text = text;
        // A new message cancels the older clear timer. Example: showing A for 3 s and then B for 3
        // s one second later leaves B visible until the 4-second mark.
        if (delayer != null && delayer.IsActive())
        {
            delayer.Kill();
        }
        delayer = DOVirtual.DelayedCall(time, () =>
        {
            this.text.text = string.Empty;
        });
    }
}
