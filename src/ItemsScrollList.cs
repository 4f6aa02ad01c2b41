/*
 * A horizontal strip of items that shifts by moveStep on each arrow click and stops at the x
 * limits hz1 and hz2. Elements outside the border transforms are deactivated after every move.
 * Dark overlays appear on an arrow once the strip has reached that end. A hint coroutine finds the
 * item of a requested type and either shows a finger drag from it or pulses an arrow, then repeats
 * every 10 seconds.
 */
using DG.Tweening;
using Galvovan;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemsScrollList : MonoBehaviour
{
    public Transform rightBorder;
    public Transform leftBorder;
    public List<Transform> scrollElements;
    public SpriteRenderer[] elementScroll;
    public Sprite[] spitesElements;
    public float hz1; 
    public float hz2;
    public float moveStep;
    float moveStep2;
    [SerializeField]
    GameObject buttonLeft, buttonRight;
    [SerializeField]
    GameObject darkBtnLeft, darkBtnRight;

    private void Awake()
    {
        HideInvesible();
    }

    public void MoveList(bool isRight)
    {
        moveStep2 = moveStep;
        // For example, with hz1 = -5 and x = -5, a left click sets the step to 0, so x stays -5
        // and the dark left overlay is shown.
        if (transform.position.x <= hz1 && !isRight)
        {
            moveStep2 = 0;
        }
        else if (transform.position.x >= hz2 && isRight)
        {
            moveStep2 = 0;
        }
        // The overlays are hidden only when the strip actually moves, so a blocked click leaves
        // them as they are.
        if (moveStep2 != 0)
        {
            darkBtnLeft.SetActive(false);
            darkBtnRight.SetActive(false);
        }
        transform.position = new Vector2(transform.position.x + (isRight ? moveStep2 : -moveStep2),
            transform.position.y);

        if (transform.position.x <= hz1 && !isRight)
        {
            darkBtnLeft.SetActive(true);
        }
        else if (transform.position.x >= hz2 && isRight)
        {
            darkBtnRight.SetActive(true);
        }

        HideInvesible();
    }
    void HideInvesible()
    {
        foreach (Transform t in scrollElements)
        {
            // Strict comparisons, so an element exactly on a border stays active.
            if (t.position.x < leftBorder.position.x || t.position.x > rightBorder.position.x)
            {
                t.gameObject.SetActive(false);
            }
            else
            {
                t.gameObject.SetActive(true);
            }
        }
    }

    public Coroutine HelperBorder(Things type)
    {
        // Stopping all coroutines first keeps only one hint loop running.
        StopAllCoroutines();
        return StartCoroutine(Help(type));
    }

    public void StopHelper()
    {
        StopAllCoroutines();
        FingerHelper.Instance.Hide();
    }

    IEnumerator Help(Things element)
    {
        yield return null;
        while (true)
        {
            yield return null;
            for (int i = 0; i < scrollElements.Count; i++)
            {
                if (scrollElements[i].GetComponent<BaggageThingMovable>().type == element)
                {
                    // An active element lies within the borders, so the finger can point at it
                    // directly.
                    if (scrollElements[i].gameObject.activeSelf)
                    {
                        FingerHelper.Instance.FingerDragAndDrop(scrollElements[i].position, new Vector3(5.7f,.89f,0),1);
                        yield return BaggageInspectionDialogs.Instance.LizaTalkFloat("lz-44");
                    }
                    else
                    {
                        float t1 = Vector3.Distance(scrollElements[i].position, buttonLeft.transform.position);
                        float t2 = Vector3.Distance(scrollElements[i].position, buttonRight.transform.position);
                        // When the item is farther from the left button than from the right, the
                        // left button is pulsed, and otherwise the right one.
                        if (t1 > t2)
                        {
                            Vector3 myScale = buttonLeft.transform.localScale;
                            // Four yoyo half-cycles of 0.5 s end back at the starting scale.
                            buttonLeft.transform.DOScale(buttonLeft.transform.localScale + Vector3.one * 0.2f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo);
                            yield return BaggageInspectionDialogs.Instance.LizaTalkFloat("lz-45");
                        }
                        else
                        {
                            Vector3 myScale = buttonRight.transform.localScale;
                            buttonRight.transform.DOScale(buttonRight.transform.localScale + Vector3.one * 0.2f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo);
                            yield return BaggageInspectionDialogs.Instance.LizaTalkFloat("lz-45");
                        }
                    }
                    // Only the first element of the requested type is hinted each round.
                    break;
                }
            }
            // The loop repeats until StopHelper or another HelperBorder call stops it.
            yield return new WaitForSeconds(10);
        }
    }
}
