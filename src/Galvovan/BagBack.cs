/*
 * Handles a tap on a taken bag. It asks the StealBags it was given for a bag picked at random from
 * all it holds, which need not be the tapped one, and slides that bag to a set point. StealBags
 * sets both targets through the setters before it enables this component.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Galvovan
{
    public class BagBack : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField]
        private StealBags stealBag;
        [SerializeField]
        private Transform pointMoveBag;
        [SerializeField]
        private bool isCharacter;

        void Start()
        {
        }

        public void SetPointMoveBag(Transform pointMove)
        {
            pointMoveBag = pointMove;
        }

        public void SetStealBags(StealBags stealBag)
        {
            this.stealBag = stealBag;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            MovingCase bag = stealBag.GetRandomBag();
            if (bag != null)
            {
                FingerHelper.Instance.Hide();
                // The bag finds its next point, becomes stealable and moves again only after the
                // 0.6-second slide ends. Its own BagBack is then switched off.
                bag.transform.DOMove(pointMoveBag.position, 0.6f).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        bag.FindPointNext();
                        bag.SetCanSteal(true);
                        bag.enabled = true;
                        bag.GetComponent<BagBack>().enabled = false;
                    });
            }
        }
    }
}
