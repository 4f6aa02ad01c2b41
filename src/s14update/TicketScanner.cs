/*
 * Scanner prop that tells the manager when a ticket enters its trigger during the Scanner stage.
 * It also flickers its ray sprite for as long as the object runs, and can pulse its own scale as a
 * hint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace s14update
{
    public class TicketScanner : MonoBehaviour
    {
        public bool scannerDrag;
        [SerializeField]
        private Transform startScannerPos;
        [SerializeField]
        private Transform ticketScanner;

        [SerializeField]
        private SpriteRenderer ticketScannerRay;

        private Tween killMove;
        private WaitForSeconds wait005sec = new WaitForSeconds(0.05f);

        private WaitForSeconds wait03sec = new WaitForSeconds(0.3f);

        private void Start()
        {
            // The ray coroutine loops without end and stops only when the object is deactivated or
            // destroyed.
            StartCoroutine(ScannerRay());
        }


        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Triggers from other tags, or in any stage other than Scanner, are ignored.
            if (collision.gameObject.CompareTag("Ticket") && s14FindTheTicket.Instance.gameStage == s14FindTheTicket.GameStage.Scanner)
                s14FindTheTicket.Instance.ScannerDettectTicket();
        }

         public void TipsScale()
        {
            // scannerDrag is read here but not set anywhere in this class.
            if (!scannerDrag)
            {
                StartCoroutine(ScannerTipsScale());
            }
        }

        private IEnumerator ScannerTipsScale()
        {
            // Two pulses to 1.1x and back, each 0.3 s step matching the wait.
            transform.DOScale(Vector3.one * 1.1f, 0.3f);
            yield return wait03sec;
            transform.DOScale(Vector3.one, 0.3f);
            yield return wait03sec;
            transform.DOScale(Vector3.one * 1.1f, 0.3f);
            yield return wait03sec;
            transform.DOScale(Vector3.one, 0.3f);
        }

        private IEnumerator ScannerRay()
        {
           while(true)
            {
                // Every 0.05 s the ray's alpha fades toward a new random value between 0.5 and
                // 0.7. Each fade lasts as long as the wait, which gives a steady flicker.
                float value = Random.Range(0.5f, 0.7f);
                ticketScannerRay.DOFade(value, 0.05f);
                yield return wait005sec;
            }

        }
    }
}
