/*
 * Lets a character take passing family bags and park them in fixed slots, one bag per slot.
 * BagBack takes them back one at a time through GetRandomBag. A stealable bag entering the trigger
 * is taken with about a one-in-four chance. The bags list serves random picks, slotBags maps slots
 * to bags, and countBags follows both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Galvovan
{
    public class StealBags : MonoBehaviour
    {
        private Animator anim;
        private bool canSteal = false;
        [SerializeField]
        private Transform[] positionBags;
        private List<MovingCase> bags;
        /// <summary>
        /// The bag held in each slot of positionBags, null where the slot is free.
        /// </summary>
        private MovingCase[] slotBags;
        private int countBags;
        [SerializeField]
        private Transform pointTap;
        [SerializeField]
        private bool isLiza;
        [SerializeField]
        private Transform pointMoveBag;
        /// <summary>
        /// Static, so the tap hint shows once across all StealBags objects, not once per character.
        /// </summary>
        private static bool firstSteal = false;
        void Start()
        {
            anim = GetComponent<Animator>();
            bags = new List<MovingCase>();
            slotBags = new MovingCase[positionBags.Length];
        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            // With every slot filled, further bags pass by. With three slots, for example, a
            // fourth bag is ignored until one is taken back.
            if (countBags < positionBags.Length)
            {
                MovingCase bag = collision.GetComponent<MovingCase>();
                if (bag.isFamily)
                {
                    // Random.value lies between 0 and 1, so values above .75 give about a 25%
                    // chance on each entry.
                    if (UnityEngine.Random.value > .75f)
                    {
                        if (bag.GetCanSteal())
                        {
                            if (!firstSteal)
                            {
                                firstSteal = true;
                                FingerHelper.Instance.Tap(pointTap.position);
                            }
                            anim.SetTrigger("StealBag");
                            StartCoroutine(RozaTalkStop());
                            // The bag takes the first free slot, which may be one a bag taken
                            // back has left.
                            int slot = Array.IndexOf(slotBags, null);
                            slotBags[slot] = bag;
                            countBags++;
                            bags.Add(bag);
                            // The bag stops moving and is marked unstealable, so it cannot be
                            // taken twice. BagBack restores both when it brings the bag back.
                            bag.enabled = false;
                            bag.SetCanSteal(false);
                            BagBack bagMove = collision.GetComponent<BagBack>();
                            bagMove.SetStealBags(this);
                            bagMove.SetPointMoveBag(pointMoveBag);
                            bagMove.enabled = true;
                            // Slides the bag to its slot's position over 0.7 seconds.
                            collision.transform.DOMove(positionBags[slot].position, .7f).SetEase(Ease.Linear);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes a random taken bag from the list, frees its slot and lowers the count. Returns
        /// null when no bag is held, which BagBack checks.
        /// </summary>
        public MovingCase GetRandomBag()
        {
            if (bags.Count > 0)
            {
                var bag = bags[UnityEngine.Random.Range(0, bags.Count)];
                bags.Remove(bag);
                slotBags[Array.IndexOf(slotBags, bag)] = null;
                countBags--;
                return bag;
            }
            return null;
        }

        /// <summary>
        /// On Liza's side, calls RozaTalkStop with two lines; on the other side, RozaTalk with one.
        /// The yield only lets this method run as a coroutine.
        /// </summary>
        IEnumerator RozaTalkStop()
        {
            if (isLiza)
            {
                AirportIndorPart4Cases.Instance.RozaTalkStop(new[] { "rz-24", "rz-25" });
                yield return null;
            }
            else
            {
                AirportIndorPart4Cases.Instance.RozaTalk("rz-25");
                yield return null;
            }
        }
    }
}
