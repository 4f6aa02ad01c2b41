/*
 * Lets the player drag a ticket sprite with the mouse, sweep it past the scanner, or drop it onto
 * a passport, depending on the manager's stage. On release in the Ticket stage it probes the point
 * under itself: the passport tagged with the current player takes it in, and anything else sends
 * it back to its start point. The manager calls PrewarmTicket and then TicketOnPosition to bring
 * each new ticket into play. The hint methods act only while the ticket is not held.
 */
using Galvovan;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace s14update
{
    public class Ticket : MonoBehaviour
    {
        private BoxCollider2D bc2d;
        private CircleCollider2D cc2d;
        private SpriteRenderer sr;

        private Transform startTicketCheckPositon;


        private string _tag;
        private bool correctPassprot;
        private bool ticketDrag = false;
        /// <summary>
        /// Holds the return-to-start tween so that a new grab can cancel it mid-flight.
        /// </summary>
        private Tween killMove;
        /// <summary>
        /// Set on the first grab and never cleared, so TicketOnPosition skips any ticket that has
        /// been dragged.
        /// </summary>
        private bool isDraged;

        private float tipsStepDelay = 0.3f;
        private WaitForSeconds wait03sec = new WaitForSeconds(0.3f);
        private Vector3 ticketEndRotat = new Vector3(0, 0, 75);
        private Vector3 ticketEndScale = new Vector3(0.64f, 0.64f, 1);

        private void Awake()
        {
            bc2d = GetComponent<BoxCollider2D>();
            cc2d = GetComponent<CircleCollider2D>();
            sr = GetComponent<SpriteRenderer>();
        }

        private void Start()
        {
            // Read from the manager singleton, which sets Instance in its Awake, before any Start
            // runs.
            startTicketCheckPositon = s14FindTheTicket.Instance.startTicketCheckPositon;
            correctPassprot = false;
            ticketDrag = false;
            isDraged = false;
        }

        private void OnMouseDown()
        {
            ticketDrag = true;

            // The raised sort order keeps the held ticket drawn over sprites with a lower order.
            sr.sortingOrder = 26;

            if (killMove != null)
            {
                if (killMove.IsActive())
                {
                    killMove.Kill();
                }
            }

            // The pixel offsets are added in screen space, and z 10 is the distance from the
            // camera used for the conversion. For example, mouse (400, 300) with offsets (0, 80)
            // converts the screen point (400, 380) to world space.
            Vector3 mousePos = new Vector3(Input.mousePosition.x + s14FindTheTicket.Instance.offset_x, Input.mousePosition.y + s14FindTheTicket.Instance.offset_y, 10);
            Vector3 objPos = Camera.main.ScreenToWorldPoint(mousePos);
            transform.position = objPos;

            isDraged = true;
            // While the ticket is held, the box collider replaces the circle one.
            cc2d.enabled = false;
            bc2d.enabled = true;
        }

        private void OnMouseDrag()
        {
            ticketDrag = true;

            sr.sortingOrder = 26;

            if (killMove != null)
            {
                if(killMove.IsActive())
                {
                    killMove.Kill();
                }
            }

            // Each drag frame eases the ticket back to zero rotation over 0.25 s.
            transform.DORotate(Vector3.zero, 0.25f).SetEase(Ease.Linear);

            Vector3 mousePos = new Vector3(Input.mousePosition.x + s14FindTheTicket.Instance.offset_x, Input.mousePosition.y + s14FindTheTicket.Instance.offset_y, 10);
            Vector3 objPos = Camera.main.ScreenToWorldPoint(mousePos);
            transform.position = objPos;
        }

        private void OnMouseUp()
        {
            ticketDrag = false;

            if (s14FindTheTicket.Instance.gameStage == s14FindTheTicket.GameStage.Ticket)
            {
                // The ticket's own collider is off during the point probe, so the zero-length ray
                // reports what lies under the ticket rather than the ticket itself. The collider
                // is turned back on right after.
                bc2d.enabled = false;
                RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.zero);

                bc2d.enabled = true;

                if (hit.collider != null)
                {
                    _tag = hit.collider.gameObject.tag;
                    // A hit counts only when the collider's tag equals the name of the player the
                    // manager picked for this round.
                    correctPassprot = _tag == s14FindTheTicket.Instance.playerTicketOrder.ToString();

                    if (correctPassprot)
                    {
                        transform.DOMove(hit.transform.position, 0.5f);
                        transform.DORotate(ticketEndRotat, 0.5f);

                        // Once the ticket has shrunk into the passport, it is hidden and that
                        // passport slides out.
                        transform.DOScale(ticketEndScale, 0.5f).OnComplete(() => 
                        {
                            gameObject.SetActive(false);
                            s14FindTheTicket.Instance.passport.PassportGoOut(_tag);
                        });

                        s14FindTheTicket.Instance.TicketOnCorrectPassport();

                        // Returning here skips the trip back to the start position below.
                        return;
                    }
                    else
                    {
                        // Dropping on the scanner gives no error phrase, while any other wrong hit
                        // does. Both cases fall through to the return move.
                        if (_tag != "Scanner")
                        {
                            s14FindTheTicket.Instance.SayPhraseError();
                        }
                    }
                }
            }

            // Reached on a wrong passport, on no hit, and in every stage other than Ticket.
            killMove = transform.DOMove(startTicketCheckPositon.position, 1);
        }

        public void PrewarmTicket()
        {
            // The circle collider makes the ticket clickable before it has ever been dragged.
            cc2d.enabled = true;
        }

        public void TicketOnPosition()
        {
            // Only an untouched ticket is moved into place. Its box collider comes on when it
            // arrives after 1 s.
            if (!isDraged)
            {
                transform.DORotate(Vector3.zero, 1);
                transform.DOMove(startTicketCheckPositon.position, 1).SetEase(Ease.Linear).OnComplete(()=> 
                {
                    bc2d.enabled = true;
                });
            }
        }

        public void Tips(Vector3 endPoint, float time = 0.75f)
        {
            if (!ticketDrag)
            {
                FingerHelper.Instance.FingerDragAndDrop(transform.position, endPoint, time);
            }
        }

        public void TipsScale()
        {
            if (!ticketDrag)
            {
                StartCoroutine(TicketTipsScale());
            }
        }

        private IEnumerator TicketTipsScale()
        {
            transform.DOScale(Vector3.one * 1.2f, tipsStepDelay);
            yield return wait03sec;
            transform.DOScale(Vector3.one, tipsStepDelay);
            yield return wait03sec;
            transform.DOScale(Vector3.one * 1.2f, tipsStepDelay);
            yield return wait03sec;
            transform.DOScale(Vector3.one, tipsStepDelay);
        }
    }
}
