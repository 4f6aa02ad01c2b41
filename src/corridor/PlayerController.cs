/*
 * Drives one runner in a corridor race by moving its parent transform between six run points
 * indexed by positionIndex, while Animator triggers and looping sounds follow its state. Moving or
 * MovingWithAI starts a loop coroutine that raycasts ahead every 0.1 s; a close hit makes the
 * runner stumble back one point, and the AI loop may call Jump instead. Jumproutine advances one
 * point when an obstacle lies within 3 units. The isJump flag is shared by all coroutines and
 * blocks new jumps and stumbles until it is cleared. PrepareReverse mirrors the points and the ray
 * for a run in the opposite direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL.Audio;
using DG.Tweening;

namespace corridor
{
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// Start looks up playerName here to find the jump clip, so a Players value without an
        /// entry throws KeyNotFoundException.
        /// </summary>
        Dictionary<Players, string> jumpAnimationName = new Dictionary<Players, string>()
        {{Players.Liza, "Run_stumbled_3" }, {Players.Malysh, "Baby_Jamp_3" } };

        [SerializeField]
        Players playerName;
        /// <summary>
        /// ChangePositionIndex clamps to 0..5, so runPointOffset must hold at least this many
        /// points.
        /// </summary>
        const int RUNPOINTLENGTH = 6;

        [SerializeField]
        private Vector3[] runPointOffset;

        Animator _animator;

        private Transform _parent;
        [SerializeField]
        private GameObject playerIndicator;

        /// <summary>
        /// Handle of the sound playing now; it is reassigned on every jump, stumble, hit effect and
        /// run restart.
        /// </summary>
        PlayingSound _source;

        /// <summary>
        /// Counts the human runner's stumbles and resets after every second one.
        /// </summary>
        int countOfStumbled = 0;

        private int positionIndex;

        private bool isJump;
        private bool canChangePosition = false;

        private bool isPlayer = false;

        Vector2 rayDirection;

        Coroutine moveroutine;

        private float jumpDurationTime;
        /// <summary>
        /// Built in Start from the clip length, so a jump holds isJump for exactly one clip.
        /// </summary>
        private WaitForSeconds jumpDuration;

        WaitForSeconds wait01sec = new WaitForSeconds(0.1f);
        WaitForSeconds wait1sec = new WaitForSeconds(1f);
        WaitWhile waitLand;

        [SerializeField]
        ParticleSystem stumbledSmoke;

        void Awake()
        {
            // All movement is applied to the parent, so it must be cached before Start places it
            // on point 0.
            _parent = transform.parent;

            _animator = GetComponent<Animator>();
        }

        void Start()
        {
            rayDirection = Vector2.right;
            positionIndex = 0;
            _parent.position = runPointOffset[positionIndex];
            // GetClipLength is applied to this character's jump clip; the result sets both the
            // jump wait and the tween time to the next point.
            jumpDurationTime = _animator.GetClipLength(jumpAnimationName[playerName]);
            jumpDuration = new WaitForSeconds(jumpDurationTime);

            isJump = false;
            // The lambda reads the field each frame, so the loops resume as soon as any coroutine
            // clears isJump.
            waitLand = new WaitWhile(() => isJump);
            canChangePosition = true;

            countOfStumbled = 0;
        }

        private void Update()
        {
            // Only the human runner reads touches, and a tap counts when the first touch is
            // released; Jump ignores it during a jump or stumble.
            if (isPlayer)
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        Jump();
                        CoridorController.Instance.ShowTapTip(false);
                    }

                }
        }

        IEnumerator Mainroutine()
        {
            while (true)
            {
                
                // The short 0.75 ray means the human runner stumbles only when an obstacle is
                // almost touching; avoiding it is left to taps.
                RaycastHit2D hit = Physics2D.Raycast(transform.position, rayDirection, 0.75f);
                Debug.DrawRay(transform.position, rayDirection * 0.75f);

                if (hit.collider != null)
                {
                    // A hit during a jump or recovery is ignored, so it costs nothing.
                    if (!isJump)
                    {
                        isJump = true;
                        _source.Stop();
                        // At point 0 there is nowhere to fall back to, so only the short stumble
                        // animation plays.
                        if (positionIndex == 0)
                        {
                            _animator.SetTrigger("StumbledShort");
                        }
                        else
                        {
                            // Example: at index 3 the runner slides back to point 2 over 0.75 s at
                            // constant speed.
                            positionIndex = ChangePositionIndex(false);
                            _animator.SetTrigger("Stumbled");
                            _parent.DOMove(runPointOffset[positionIndex], 0.75f).SetEase(Ease.Linear);
                        }
                        PlayStumbledEffect();

                        countOfStumbled++;
                        // Every second stumble shows the tap tip; Update hides it on the next tap.
                        if (countOfStumbled >= 2)
                        {
                            countOfStumbled = 0;
                            CoridorController.Instance.ShowTapTip(true);
                        }

                        // isJump stays true through this one-second recovery, so further hits and
                        // taps are ignored.
                        yield return wait1sec;

                        isJump = false;
                        _source = AudioControllerBase.Play("Run").Loop().Pitch(Random.Range(0.95f, 1.05f)).Start();
                    }
                }

                if (isJump)
                {
                    yield return waitLand;
                }
                else
                {
                    yield return wait01sec;
                }
            }
        }

        IEnumerator MainroutineWithAI()
        {
            while (true)
            {

                // The AI looks 2 units ahead so it has room to decide before contact.
                RaycastHit2D hit = Physics2D.Raycast(transform.position, rayDirection, 2f);
                Debug.DrawRay(transform.position, rayDirection * 2f);

                if (hit.collider != null)
                {
                    float distance = hit.distance;

                    // Example: with an obstacle at 1.5 units, each 0.1 s check jumps with a 50%
                    // chance; between 0.5 and 1 nothing happens; at 0.5 or closer it stumbles.
                    if (Random.Range(0, 1f) > 0.5f && distance > 1f)
                    {
                        Jump();
                    }
                    else if (distance <= 0.5f)
                    {
                        isJump = true;

                        _source.Stop();
                        if (positionIndex == 0)
                        {
                            _animator.SetTrigger("StumbledShort");
                        }
                        else
                        {
                            // Stops any running jump tween so it does not fight the backward move
                            // over the parent.
                            _parent.DOKill();

                            positionIndex = ChangePositionIndex(false);
                            _animator.SetTrigger("Stumbled");
                            _parent.DOMove(runPointOffset[positionIndex], 0.75f).SetEase(Ease.Linear);
                        }
                        PlayStumbledEffect();

                        yield return wait1sec;

                        isJump = false;
                        _source = AudioControllerBase.Play("Run").Loop().Pitch(Random.Range(0.95f, 1.05f)).Start();
                    }
                }

                if (isJump)
                {
                    yield return waitLand;
                }
                else
                {
                    yield return wait01sec;
                }
            }
        }

        IEnumerator Jumproutine()
        {
            isJump = true;

            _source.Stop();
            _source = AudioControllerBase.Play("Jump").Pitch(Random.Range(0.95f, 1.05f)).Start();

            // The jump advances a point only when an obstacle lies within 3 units ahead and
            // forward moving has not disabled position changes.
            RaycastHit2D hitJump = Physics2D.Raycast(transform.position, rayDirection, 3f);
            Debug.DrawRay(transform.position, rayDirection * 3);

            _animator.SetTrigger("Jump");
            if (hitJump.collider != null)
            {
                if (canChangePosition)
                {
                    positionIndex = ChangePositionIndex();
                    // The tween lasts as long as the clip, so the runner reaches the next point as
                    // the animation ends.
                    _parent.DOMove(runPointOffset[positionIndex], jumpDurationTime).SetEase(Ease.InOutCubic);
                }
            }

            yield return jumpDuration;

            isJump = false;

            _source = AudioControllerBase.Play("Run").Loop().Pitch(Random.Range(0.95f, 1.05f)).Start();
        }

        int ChangePositionIndex(bool increase = true)
        {
            // The pre-increment also writes positionIndex before clamping; for example, 5
            // increased gives 6, which is clamped to 5 and stored by the caller.
            return Mathf.Clamp( ( increase ? ++positionIndex : --positionIndex), 0, 5);
        }

        public void Moving()
        {
            isPlayer = true;
            isJump = false;
            _animator.SetTrigger("Run");

            _source = AudioControllerBase.Play("Run").Loop(true).Pitch(Random.Range(0.95f, 1.05f)).Start();
            StartCoroutine(Mainroutine());
        }

        public void MovingWithAI()
        {
            isPlayer = false;
            isJump = false;
            _animator.SetTrigger("Run");

            _source = AudioControllerBase.Play("Run").Loop(true).Pitch(Random.Range(0.95f, 1.05f)).Start();
            StartCoroutine(MainroutineWithAI());
        }

        public void Jump()
        {
            if (isJump) return;

            StartCoroutine(Jumproutine());
        }

        public int GetPositionIndex()
        {
            return positionIndex;
        }

        public void MoveForward(float speed)
        {
            // Disables jump advances while the parent slides.
            canChangePosition = false;
            moveroutine = StartCoroutine(MoveForwardCoroutine(speed));
        }

        public void StopMovingForward()
        {
            canChangePosition = true;
            // moveroutine is null if MoveForward was never called.
            if (moveroutine != null) StopCoroutine(moveroutine);
        }

        public IEnumerator MoveForwardCoroutine(float speed)
        {
            // Kills tweens so a running DOMove does not override the Translate calls.
            _parent.DOKill();
            _parent.Translate(Vector3.left * speed * Time.deltaTime);

            while (true)
            {
                yield return null;
                // The step is scaled by frame time, so speed is in units per second.
                _parent.Translate(Vector3.left * speed * Time.deltaTime);
            }
        }

        public void MoveToLeadPosition()
        {
            // Snaps without a tween; point 1 is the leading spot and point 0 the losing one.
            _parent.transform.position = runPointOffset[1];

            positionIndex = 1;
        }

        public void MoveToLosePosition()
        {
            _parent.transform.position = runPointOffset[0];

            positionIndex = 0;
        }

        /// <summary>
        /// Mirrors the track for a reversed run: it flattens all six points onto one line and
        /// reverses their order, starts at the new index 1, raises sorting so Liza's mesh,
        /// indicator and smoke draw above the other runner's, and aims the ray left.
        /// </summary>
        public void PrepareReverse()
        {
            bool isLiza = (playerName == Players.Liza);
            float lineY = isLiza ? -2.5f : -0.69f;

            // Swaps the pairs (0,5), (1,4) and (2,3) after setting both points of each pair to the
            // line height.
            for (int i = 0, j = 5; i < 3; i++, j--)
            {
                runPointOffset[i].y = lineY;
                runPointOffset[j].y = lineY;

                Vector3 v = runPointOffset[i];
                runPointOffset[i] = runPointOffset[j];
                runPointOffset[j] = v;
            }

            _parent.localEulerAngles = Vector3.zero;

            positionIndex = 1;
            _parent.position = runPointOffset[positionIndex];

            GetComponent<MeshRenderer>().sortingOrder = isLiza ? 15 : 12;
            playerIndicator.GetComponent<SpriteRenderer>().sortingOrder = isLiza ? 14 : 11;
            stumbledSmoke.GetComponent<ParticleSystemRenderer>().sortingOrder = isLiza ? 16 : 13;

            rayDirection = Vector2.left;
        }

        public void ActiveIndicator(bool isActive)
        {
            playerIndicator.SetActive(isActive);
        }

        private void PlayStumbledEffect()
        {
            // The integer Random.Range excludes its upper bound, so this picks hit1 or hit2.
            string hitEffect = "hit" + Random.Range(1, 3);
            _source = AudioControllerBase.Play(hitEffect).Pitch(Random.Range(0.95f, 1.05f)).Start();

            // The smoke is placed 1.4 units ahead along rayDirection, so it follows the reversal.
            stumbledSmoke.transform.position = transform.position + (Vector3)rayDirection * 1.4f;
            stumbledSmoke.Play();
        }


        private void OnDisable()
        {
            // Setting isJump keeps Jump from starting until Moving or MovingWithAI resets it.
            isJump = true;
            _source.Stop();
            StopAllCoroutines();
        }

        private void OnDrawGizmosSelected()
        {
            // Draws each run point as a world-space sphere for placing them in the editor.
            for (int i = 0; i < RUNPOINTLENGTH; i++)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(runPointOffset[i], 0.2f);
            }
        }
    }
}
