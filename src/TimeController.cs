using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes game speed in steps of 0.5.
/// </summary>
public class TimeController : MonoBehaviour
{
    public Button btnAdd;
    public Button btnSub;
    public Text text;

    public void AddScale()
    {
        Time.timeScale += 0.5f;
        text.text = Time.timeScale.ToString();
    }

    public void SubScale()
    {
        // Unity rejects a negative timeScale, so stepping below zero fails rather than reversing
        // time.
        Time.timeScale -= 0.5f;
        text.text = Time.timeScale.ToString();
    }
}
