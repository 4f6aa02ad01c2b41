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
        // Stops at 0.5, so the game never stalls at zero or below.
        Time.timeScale = Mathf.Max(0.5f, Time.timeScale - 0.5f);
        text.text = Time.timeScale.ToString();
    }
}
