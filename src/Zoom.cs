/*
 * A tutorial primitive that shows a zoom gesture at a fixed point. It builds the same placeholder
 * float tween as Wipe, lasting ZOOM_ANIM_LENGTH with settings from tParams. The clip name is
 * "Zoom_" followed by the ZoomType member name, so those member names must match the skeleton's
 * clip names. Complete kills the tween, runs the completion callbacks and clears the reference.
 */
using DG.Tweening;
using OBTAVEL_Tutorials;
using UnityEngine;

public class Zoom : TutorialPrimitiveBase
{
    Tween tween;
    Vector3 tapPosition;
    ZoomType type;

    public Zoom(Vector3 tapPosition, ZoomType zoomType)
    {
        type = zoomType;
        this.tapPosition = tapPosition;
    }

    public Zoom(Transform tapTransform, ZoomType zoomType) : this(tapTransform.position, zoomType)  { }

    public override void Kill()
    {
        tween.KillAndClear();
    }

    protected override void CreateTweens()
    {
        base.CreateTweens();
        finger.transform.position = tapPosition;
        Kill();
        // This is added on every CreateTweens call, so after the tweens are created N times, each
        // step completion logs N times.
        onStepCompleteCallbacks.Add(() => {
            Debug.Log("Step Complete");
        });
        tween = DOVirtual.Float(0, 1, FingerUtils.ZOOM_ANIM_LENGTH, (a) => { })
        .SetAs(tParams());
    }

    protected override void DefineAnimation()
    {
        base.DefineAnimation();
        // The clip name is built from the enum's name, so renaming a ZoomType member breaks the
        // lookup.
        finger.SetAnimation("Zoom_" + type.ToString(), string.Empty, true);
    }

    public override void Pause()
    {
        finger.Pause();
    }

    public override void Complete()
    {
        Kill();
        StartCallbacks(onCompleteCallbacks);
        tween = null;
    }

    public Zoom OnComplete(TweenCallback callback)
    {
        return OnComplete<Zoom>(callback);
    }

    public Zoom SetDelay(float delay) { return SetDelay<Zoom>(delay); }
    /// <summary>
    /// Unlike Wipe, this reparents the finger transform once, so it follows the parent through the
    /// hierarchy rather than through per-update callbacks.
    /// </summary>
    public Zoom SetParent(Transform parent)
    {
        finger.transform.parent = parent;
        return this;
    }
    public Zoom SetLoops(int cycles) { return SetLoops<Zoom>(cycles); }
    public Zoom OnPause(TweenCallback callback) { return OnPause<Zoom>(callback); }
    public Zoom OnStart(TweenCallback callback) { return OnStart<Zoom>(callback); }
    public Zoom OnUpdate(TweenCallback callback)
    {
        onUpdateCallbacks.Add(callback);
        return this;
    }
    public Zoom OnStepComplete(TweenCallback callback) { return OnStepComplete<Zoom>(callback); }
}
