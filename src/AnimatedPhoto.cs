/*
 * Tweens the object to hidenPosition over half a second, or simply deactivates it.
 */
using DG.Tweening;
using UnityEngine;

public class AnimatedPhoto : MonoBehaviour {

    public Vector3 hidenPosition;

    public void Hide () {
        transform.DOMove (hidenPosition, 0.5f);
    }

    public void Disable () {
        gameObject.SetActive (false);
    }
}
