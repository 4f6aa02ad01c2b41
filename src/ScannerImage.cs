/*
 * A scanner picture whose one or two children are the target items to be found. When a collider
 * tagged Thing enters, its type is matched against the targets. A match hides that target, plays
 * particles, resets the dragged item and counts it. Once every target has been found, the scan
 * completes and this object is disabled. A wrong item only plays the wrong-item message. Five
 * seconds after start, and again after each match, the scroll list is asked to hint the next
 * target.
 */
using System.Collections;
using System.Collections.Generic;
using Galvovan;
using UnityEngine;

public class ScannerImage : MonoBehaviour
{
    public BagColor color;
    int disabledCount;
    int needCount;
    int currentCount;
    [SerializeField]
    ItemsScrollList scroll;
    BaggageThing item1;
    BaggageThing item2;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Thing"))
        {
            bool rightItem = false;
            var thisThing = collision.GetComponent<BaggageThingMovable>();
            BaggageThing rightThing = null;
            if(item1.type == thisThing.type)
            {
                rightThing = item1;
            }
            else if (item2 != null)
            {
                if (item2.type == thisThing.type)
                {
                    rightThing = item2;
                }
            }
            if(rightThing !=null)
            {
                // Setting the type to none stops a later item of the same type from matching this
                // already-found target again.
                rightThing.type = Things.none;
                rightThing.gameObject.SetActive(false);
                scroll.StopHelper();
                ParticlePlay.Instance.Play(rightThing.transform.position);
               
                thisThing.StopGlow();
                thisThing.ResetItem();
                disabledCount++;
                rightItem = true;
            }
            if (rightItem)
            { 
                OBTAVEL.AudioController.Release(OBTAVEL.StreamGroup.VOICE);
                BaggageInspectionDialogs.Instance.GetRightThingMessage();
                // With needCount 2, the first match makes disabledCount 1 and keeps hinting, and
                // the second match completes the scan.
                if (disabledCount == needCount)
                {
                    BaggageInspection.Instance.scaner.ScanComplete();
                    gameObject.SetActive(false);
                }
                else
                {
                    // Hints the other remaining target, dropping a hint still pending for the
                    // matched one. With one target this branch is never reached.
                    StopAllCoroutines();
                    StartCoroutine(Helper(rightThing == item2 ? item1 : item2));
                }
            }
            else
            {
                OBTAVEL.AudioController.Release(OBTAVEL.StreamGroup.VOICE);
                BaggageInspectionDialogs.Instance.GetWrongThingMessage();
            }
        }
    }

    void Start()
    {
        // needCount comes from the child count, and a second target is read only when there are
        // exactly two children.
        needCount = transform.childCount;
        item1 = transform.GetChild(0).GetComponent<BaggageThing>();
        if(needCount==2)
        {
            item2 = transform.GetChild(1).GetComponent<BaggageThing>();
        }

        StartCoroutine(Helper(item1));
    }

    IEnumerator Helper(BaggageThing item)
    {
        // Waits before hinting; restarting this coroutine after a match resets the wait.
        yield return new WaitForSeconds(5);
        scroll.HelperBorder(item.type);
    }
}
