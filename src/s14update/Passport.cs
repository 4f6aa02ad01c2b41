/*
 * Works on the passport pages kept as children of this object, each picked out by its tag, which
 * callers pass as a player-name string. A matched child can be looked up, pulsed as a hint, or
 * replaced by the closed-passport object, which then slides to its end point.
 */
using Galvovan;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace s14update
{
    public class Passport : MonoBehaviour
    {
        [SerializeField]
        private Transform closePassport;
        [SerializeField]
        private Transform closePassportPoint;
        private Vector3 scaleStartSize = Vector3.one;
        private Vector3 scaleBigSize = Vector3.one * 1.2f;
        private float tipsStepDelay = 0.3f;
        private WaitForSeconds wait03sec = new WaitForSeconds(0.3f);

        public void PassportGoOut(string _tag)
        {
            foreach (Transform t in transform)
            {
                if (t.CompareTag(_tag))
                {
                    // The closed passport appears where the matched child was, then glides to
                    // closePassportPoint over 1.5 s. With several matching children, the last one
                    // sets the start point.
                    closePassport.position = t.transform.position;
                    t.gameObject.SetActive(false);
                    closePassport.DOMove(closePassportPoint.position, 1.5f);
                }
            }
        }

        public Transform GetCurrentPassport(string _tag)
        {
            foreach (Transform t in transform)
            {
                if (t.CompareTag(_tag))
                {
                    // Returns the first child whose tag matches, or null when none does.
                    return t;
                }
            }

            return null;
        }

        public void TipsScale(string _tag)
        {
            foreach (Transform t in transform)
            {
                if(t.CompareTag(_tag))
                {
                    StartCoroutine(PassportTipsScale(t));
                }
            }
        }

        /// <summary>
        /// Two pulses to 1.2x and back, each step 0.3 s, so about 1.2 s in all. Each tween lasts as
        /// long as the wait, so every step finishes before the next begins.
        /// </summary>
        private IEnumerator PassportTipsScale(Transform t)
        {
            t.DOScale(scaleBigSize, tipsStepDelay);
            yield return wait03sec;
            t.DOScale(scaleStartSize, tipsStepDelay);
            yield return wait03sec;
            t.DOScale(scaleBigSize, tipsStepDelay);
            yield return wait03sec;
            t.DOScale(scaleStartSize, tipsStepDelay);
        }
    }

}
