/*
 * Shows a cloud with text, then clears both after timeToShow seconds; a new Show kills the pending
 * clear so it cannot wipe the newer text early.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DialogDebug : MonoBehaviour {

    private Text text;
    private Image cloud;
    private Tween temper;

    void Awake () {
        // The first child must hold the Image and the second the Text.
        cloud = transform.GetChild(0).GetComponent<Image> ();
        text = transform.GetChild(1).GetComponent<Text> ();
    }

    public void Show (string text, float timeToShow) {
        if(temper!=null) temper.Kill ();
        cloud.enabled = true;
        this.text.text = text;
        
        temper = DOVirtual.DelayedCall (timeToShow, () => {
            cloud.enabled = false;
            this.text.text = string.Empty;
        });
    }
}
