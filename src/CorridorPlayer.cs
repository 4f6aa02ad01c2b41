/*
 * Moves one runner of a two-runner corridor race. Update turns a jump request into JumpCoroutine,
 * which lifts the transform to maxJumpHeight and drops it back to groundPosY; whenever
 * canChangePosition is set, Update also slides the parent _perent along x toward
 * racePositions[runnerPositionIndex]. Touching an obstacle that is not yet marked passed while
 * grounded plays the break animation and blocks jumping for that clip's length. It also steps the
 * slot index through ChangeRunnerPosition, which may push the opponent's slot when the index runs
 * past an end. Index steps and the slide's stop tests flip when
 * CoridorController.instance.isReverve is set.
 */
using OBTAVEL;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections;

public class CorridorPlayer : MonoBehaviour
{
    /// <summary>
    /// Delayed call started when the index hits its bound; it is killed at the start of the next
    /// ChangeRunnerPosition on this runner, so only the latest one can fire.
    /// </summary>
    private Tween increaseTweener;
    public CorridorPlayer opponent;
    public Transform _perent;
    public bool canChangePosition;
    public bool isSelfControllActivated;
    public string runAnimationName;
    public string jumpAnimationName;
    public string idleAnimationName;
    public string breakAnimationName;

    /// <summary>
    /// x targets for _perent, read by runnerPositionIndex, which ChangeRunnerPosition clamps to
    /// 0..5, so six entries are read.
    /// </summary>
    public float[] racePositions;
    public string obstaclesTag;
    public int runnerPositionIndex;

    public bool isDisabled;

    [HideInInspector]
    public Animator thisAnimator;
    [Header("Jump logic")]
    public float corridorJumpHeight = 2f;
    public float maxJumpHeight = 2f;
    public float roomJumpHeight;
    public float jumpSpeed = 5f;
    public float fallSpeed = 5f;
    /// <summary>
    /// y that a jump lands on; Update compares transform y to it exactly to set isGrounded.
    /// </summary>
    private float groundPosY;
    public bool inputJump;
    public bool jumpAllow;
    public bool isGrounded = true;
    private bool isJump;
    private Coroutine moveroutine;
    [SerializeField]
    private Transform _shadow;
    [SerializeField]
    private float roomShadowOffsetY;

    private bool isIncrease;

    /// <summary>
    /// Length of the break clip, set in Awake; jumpAllow stays false this long after a hit.
    /// </summary>
    private float jumpAllowDelay;

    private AudioSource _source;

    private void Awake()
    {
        thisAnimator = GetComponent<Animator>();
        groundPosY = transform.position.y;
        // Turns the relative height into an absolute top y: start y -1 with maxJumpHeight 2 gives
        // a top of 1.
        maxJumpHeight = transform.position.y + maxJumpHeight;
        jumpAllowDelay = thisAnimator.GetClipLength(breakAnimationName);
    }

    /// <summary>
    /// Picks the corridor or room height and adds it to the new ground y: newPosition.y 3 with
    /// roomJumpHeight 1.5 gives ground 3 and top 4.5.
    /// </summary>
    public void UpdateJumpPositioons(Vector2 newPosition, bool isCorridor)
    {
        if(isCorridor)
            maxJumpHeight = corridorJumpHeight;
        else
            maxJumpHeight = roomJumpHeight;
        groundPosY = newPosition.y;
        maxJumpHeight = newPosition.y + maxJumpHeight;
    }

    private void Update()
    {
        if (isDisabled) return;
        // The jump request set by Jump() is used here one frame later, so the ground y is sampled
        // from the runner's current position; a jump still rising refuses it.
        if (isJump)
        {
            isJump = false;
            if (isGrounded && !inputJump)
            {
                groundPosY = transform.position.y;
                inputJump = true;
                StartCoroutine(JumpCoroutine());
            }
        }
        // Exact float equality works because a landing snaps y to groundPosY; any other y counts
        // as airborne, and Jump refuses while airborne.
        if (transform.position.y == groundPosY)
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }
        // The slide moves _perent at half raceSpeed per second; once the stop test for the current
        // direction holds, the slide ends and x is snapped onto the target slot.
        if (canChangePosition)
        {
            if (!CoridorController.instance.isReverve)
            {
                if (isIncrease)
                {
                    print("this point");
                    _perent.Translate(Vector2.left * (CoridorController.instance.raceSpeed * 0.5f) * Time.deltaTime);
                    if (_perent.position.x > racePositions[runnerPositionIndex])
                    {
                        canChangePosition = false;
                        _perent.SetPosition(x: racePositions[runnerPositionIndex]);
                    }
                }
                else
                {
                    print("this point2");
                    _perent.Translate(Vector2.right * (CoridorController.instance.raceSpeed * 0.5f) * Time.deltaTime);

                    if (_perent.position.x < racePositions[runnerPositionIndex])
                    {
                        canChangePosition = false;
                        _perent.SetPosition(x: racePositions[runnerPositionIndex]);
                    }
                }
            }
            else
            {
                if (isIncrease)
                {
                    print("this point3");

                    _perent.Translate(Vector2.left * (CoridorController.instance.raceSpeed * 0.5f) * Time.deltaTime);

                    if (_perent.position.x < racePositions[runnerPositionIndex])
                    {
                        canChangePosition = false;
                        _perent.SetPosition(x: racePositions[runnerPositionIndex]);
                    }
                }
                else
                {
                    print("this point4");

                    _perent.Translate(Vector2.right * (CoridorController.instance.raceSpeed * 0.5f) * Time.deltaTime);

                    if (_perent.position.x > racePositions[runnerPositionIndex])
                    {
                        canChangePosition = false;
                        _perent.SetPosition(x: racePositions[runnerPositionIndex]);
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == obstaclesTag)
        {
            var obstacle = collision.GetComponent<Obstacle>();
            // passed makes each obstacle count once; CorridorSimpleAI also sets it when it chooses
            // to jump, and if that comes first the hit is ignored here.
            if (!obstacle.passed)
            {
                obstacle.passed = true;
                // An airborne runner takes no penalty, yet the obstacle stays marked passed.
                if (isGrounded)
                {
                    jumpAllow = false;
                    thisAnimator.Play(breakAnimationName);

                    ChangeRunnerPosition(false);

                    DOVirtual.DelayedCall(jumpAllowDelay, () =>
                    {
                        jumpAllow = true;
                    });
                }
            }
        }
    }

    /// <summary>
    /// Steps the index by one and starts the slide. Not reversed, with index 0 and a hit: index -1
    /// clamps to 0, the opponent steps with true, and 2 s later both step true again if the
    /// opponent's index is still below 5. In reverse, it is the upper bound 5 that triggers the
    /// opponent.
    /// </summary>
    private void ChangeRunnerPosition(bool isIncrease)
    {
        if (increaseTweener != null)
        {
            increaseTweener.Kill();
        }
        this.isIncrease = isIncrease;
        canChangePosition = true;
        if (!CoridorController.instance.isReverve)
        {
            if (isIncrease)
            {
                runnerPositionIndex++;
            }
            else
            {
                runnerPositionIndex--;
            }
            if (runnerPositionIndex < 0)
            {
                runnerPositionIndex = 0;

                // The opponent's call kills the opponent's own pending increaseTweener before
                // stepping.
                opponent.ChangeRunnerPosition(true);

                increaseTweener = DOVirtual.DelayedCall(2, () =>
                {
                    if (opponent.runnerPositionIndex < 5)
                    {
                        ChangeRunnerPosition(true);
                        opponent.ChangeRunnerPosition(true);
                    }
                });
            }
            else if (runnerPositionIndex > 5)
            {
                runnerPositionIndex = 5;
            }
        }
        else
        {
            if (isIncrease)
            {
                runnerPositionIndex--;
            }
            else
            {
                runnerPositionIndex++;
            }
            if (runnerPositionIndex < 0)
            {
                runnerPositionIndex = 0;
            }
            else if(runnerPositionIndex > 5)
            {
                runnerPositionIndex = 5;

                opponent.ChangeRunnerPosition(true);

                increaseTweener = DOVirtual.DelayedCall(2, () =>
                {
                    if (opponent.runnerPositionIndex > 0)
                    {
                        ChangeRunnerPosition(true);
                        opponent.ChangeRunnerPosition(true);
                    }
                });
            }
        }
    }


    

    public void Break()
    {
    }

    /// <summary>
    /// Rises at jumpSpeed until y reaches maxJumpHeight, which clears inputJump, then falls at
    /// fallSpeed until y drops below groundPosY and is snapped back. With jumpSpeed 5 and a height
    /// of 2 the rise takes about 0.4 s. inputJump stays true while rising, so Update starts no
    /// second jump then.
    /// </summary>
    private IEnumerator JumpCoroutine()
    {
        var jumpAnimStarted = false;
        // Waits one frame before the first move.
        yield return null;
        while (true)
        {
            if (transform.position.y >= maxJumpHeight)
            {
                inputJump = false;
            }
            if (inputJump)
            {
                if (!jumpAnimStarted)
                {
                    thisAnimator.Play(jumpAnimationName);
                    jumpAnimStarted = true;
                }
                transform.Translate(Vector3.up * jumpSpeed * Time.deltaTime);
            }
            else if(!inputJump)
            {
                transform.Translate(Vector3.down * fallSpeed * Time.deltaTime);
                if (transform.position.y < groundPosY)
                {
                    jumpAnimStarted = false;
                    thisAnimator.CrossFade("Run_stumbled_3", 0.2f);
                    transform.SetPosition(y: groundPosY);
                    AudioController.PlaySound("Run", StreamGroup.FX);
                    yield break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Only the last started coroutine is stored, so StopMovingForward stops that one.
    /// </summary>
    public void MoveForward(float speed, float time)
    {
        moveroutine = StartCoroutine(MoveForwardCoroutine(speed, time));
    }

    public void StopMovingForward()
    {
        if(moveroutine !=null)
            StopCoroutine(moveroutine);
    }

    public IEnumerator MoveForwardCoroutine(float speed, float time)
    {
        var timer = 0f;

        // Moves _perent left for time seconds; the timer sums deltaTime, so the last frame can run
        // slightly past time.
        while (timer < time)
        {
            timer += Time.deltaTime;
            _perent.Translate(Vector3.left * speed * Time.deltaTime);
            yield return null;
        }
    }

    public void Jump()
    {
        // Only flags the request; the sound plays now, while Update starts the coroutine.
        if (!jumpAllow) return;
        if (isGrounded)
        {
            if (_source != null)
                _source.Stop();
            AudioController.PlaySound("Jump", StreamGroup.FX);
            isJump = true;
        }
    }

    public void StartRunning()
    {
        thisAnimator.Play(runAnimationName);
        AudioController.PlaySound("Run", StreamGroup.FX);
    }

    

    public void StopSound()
    {
        if (_source != null)
            _source.Stop();
    }
}
