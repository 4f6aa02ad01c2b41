/*
 * While enabled, the sprite's color cycles endlessly between its current color and yellow, half a
 * second each way; the tween is killed on disable so it stops with the object.
 */
using UnityEngine;
using DG.Tweening;

public class BaggageThing : MonoBehaviour
{
    public Things type;
    SpriteRenderer sr;
    Tween colorGlow;

    protected virtual void OnEnable()
    {
        sr = GetComponent<SpriteRenderer>();
        colorGlow = sr.DOColor(new Color(1, 1, 0), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    protected virtual void OnDisable()
    {
        colorGlow.Kill();
    }
}
