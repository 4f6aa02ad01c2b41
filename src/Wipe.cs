/*
 * A tutorial primitive that shows a wipe gesture at a point captured once at construction.
 * CreateTweens moves the finger there, kills any old tween, and creates a placeholder float tween
 * lasting WIPE_ANIM_LENGTH. That tween takes its delay, loops and callbacks from tParams.
 * DefineAnimation loops the Wipe clip, and Complete kills the tween before running the completion
 * callbacks.
 */
using DG.Tweening;
using OBTAVEL_Tutorials;
using UnityEngine;

public class Wipe : TutorialPrimitiveBase
{

    Tween tween;
    Vector3 cleanPosition;
    Transform parent;

    public Wipe(Vector3 cleanPosition)
    {
        this.cleanPosition = cleanPosition;
    }

    /// <summary>
    /// Only the position at construction is kept; later moves of the transform are ignored unless
    /// SetParent is used.
    /// </summary>
    public Wipe(Transform cleanTransform):this(cleanTransform.position) {  }

    public override void Kill()
    {
        tween.KillAndClear();
    }

    protected override void CreateTweens()
    {
        base.CreateTweens();
        finger.transform.position = cleanPosition;
        // The old tween is killed first, so creating the tweens again never leaves two running.
        Kill();
        // The empty update lambda means the tween only carries timing, looping and callbacks.
        tween = DOVirtual.Float(0, 1, FingerUtils.WIPE_ANIM_LENGTH, (a) => { })
        .SetAs(tParams());
    }

    protected override void DefineAnimation()
    {
        base.DefineAnimation();
        finger.SetAnimation(FingerAnimations.Wipe, FingerAnimations.None, true);
    }

    public override void Pause()
    {
        finger.Pause();
    }

    public override void Complete()
    {
        Kill();
        StartCallbacks(onCompleteCallbacks);
    }

    public Wipe OnComplete(TweenCallback callback) { return OnComplete<Wipe>(callback); }
    public Wipe SetDelay(float delay) { return SetDelay<Wipe>(delay); }
    /// <summary>
    /// Each update moves the finger to the parent's current position, so it follows a moving
    /// target. Each call adds one more such callback.
    /// </summary>
    public Wipe SetParent(Transform parent)
    {
        this.parent = parent;
        onUpdateCallbacks.Add(() =>
        {
            finger.transform.position = this.parent.position;
        });
        return this;
    }
    public Wipe SetLoops(int cycles) { return SetLoops<Wipe>(cycles); }
    public Wipe OnPause(TweenCallback callback) { return OnPause<Wipe>(callback); }
    public Wipe OnStart(TweenCallback callback) { return OnStart<Wipe>(callback); }
    public Wipe OnUpdate(TweenCallback callback)
    {
        onUpdateCallbacks.Add(callback);
        return this;
    }
    public Wipe OnStepComplete(TweenCallback callback) { return OnStepComplete<Wipe>(callback); }
}
