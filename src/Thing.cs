/*
 * Tap-to-find item for a scene run by FindThings. Tapping a wanted item removes its sibling index
 * from FindThings.spawnedList, flies it to its case slot and ticks its note entry. The mother then
 * voices a random line, or FindThings.Finish starts once the list is empty. Tapping any other item
 * gets a random line from a second set, and items in the sofa ignore taps while the sofa is
 * closed. SetInCase puts an item in the case at once, with no animation.
 */
using DG.Tweening;
using OBTAVEL.Audio;
using UnityEngine;

public class Thing : MonoBehaviour
{
    /// <summary>
    /// World position the item flies to when found; it is drawn as a red sphere while the object is
    /// selected in the editor.
    /// </summary>
    public Vector2 casePosition;
    public float caseScale;
    public bool isChoosed;
    public bool inSofa;

    [HideInInspector]
    public int spawnedPosition;

    /// <summary>
    /// The flag is per item, so the first tap on every item calls NamingAllThingsStop, not just the
    /// first tap in the scene.
    /// </summary>
    bool isKostyl = false;
    SpriteRenderer _sr;

    void Start()
    {
        _sr = GetComponent<SpriteRenderer>();
    }

    private void OnMouseDown()
    {
        // Sofa items give no response at all, not even the wrong-item line, while the sofa is
        // closed.
        if (inSofa && !FindThings.instance.isSofaOpened) return;
        if (!isKostyl)
        {
            isKostyl = true;
            FindThings.instance.NamingAllThingsStop();
        }
        if (isChoosed && !FindThings.instance.isFinished)
        {
            FindThings.instance.lastFind = 0;
            // spawnedList holds sibling indices, so the item's position among its parent's
            // children must equal the value stored when it was spawned.
            FindThings.instance.spawnedList.Remove(transform.GetSiblingIndex());
            // Disabling the collider stops further taps on this item, so it cannot be counted
            // twice.
            GetComponent<BoxCollider2D>().enabled = false;
            AudioControllerBase.Play("Zvyk_zaleta")
                .Pitch(Random.Range(0.9f, 1.1f))
                .Start();
            // The item is drawn at 93 while it flies over the scene, then set to 60 once it lands
            // in the case.
            _sr.sortingOrder = 93;
            transform.DOMove(casePosition, 0.6f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                _sr.sortingOrder = 60;
                // The count is checked when the move tween ends, so the last find starts Finish
                // only after its item has landed.
                if (FindThings.instance.spawnedList.Count == 0)
                {
                    FindThings.instance.notesListTicks.GetChild(spawnedPosition).gameObject.SetActive(true);
                    FindThings.instance.StartCoroutine(FindThings.instance.Finish());
                }
                else
                {
                    // Integer Random.Range excludes its upper bound, so values 0 to 3 each select
                    // one of the four clips the switch covers.
                    int random = Random.Range(0, 4);
                    string phrase = string.Empty;
                    FindThings.instance.notesListTicks.GetChild(spawnedPosition).gameObject.SetActive(true);
                    switch (random)
                    {
                        case 0:
                            phrase = "m-23";
                            break;
                        case 1:
                            phrase = "m-24";
                            break;
                        case 2:
                            phrase = "m-25";
                            break;
                        case 3:
                            phrase = "m-26";
                            break;
                    }
                    FindThings.instance.MotherSayPhrase(phrase);
                }
            });
            // The scale tween runs alongside the 0.6 s move and ends 0.1 s after it.
            transform.DOScale(caseScale, 0.7f).SetEase(Ease.OutElastic);
        }
        else if (!FindThings.instance.isFinished)
        {
            int random = Random.Range(0, 4);
            string phrase = string.Empty;
            switch (random)
            {
                case 0:
                    phrase = "m-19";
                    break;
                case 1:
                    phrase = "m-20";
                    break;
                case 2:
                    phrase = "m-21";
                    break;
                case 3:
                    phrase = "m-22";
                    break;
            }
            FindThings.instance.MotherSayPhrase(phrase);
        }
    }
    public void SetInCase()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        transform.position = casePosition;
        transform.localScale = new Vector3(caseScale, caseScale, caseScale);
        GetComponent<SpriteRenderer>().sortingLayerName = "UI";
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere((Vector3)casePosition, 0.2f);
    }
}
