/*
 * Drag-and-drop for scene items: a pointer press lifts the item to the cursor, dragging makes it
 * follow the cursor, and releasing sends it back to its start spot with a tween. Three flags gate
 * input: isInteractible, onRoad while the item is travelling home, and isDragAllow, which is set
 * only by an accepted press. Subclasses override PlayThingPhrase to voice a line on pickup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class MovingBase : MonoBehaviour,IDragHandler,IEndDragHandler,IPointerDownHandler,IPointerUpHandler
{
    public Vector3 startPosition;
    protected Vector3 screenPoint;
    protected Vector3 offset;

    public Vector3 cursorPoint;
    public Vector3 cursorPosition;

    public bool isInteractible;

    bool isDragAllow = false;

    [HideInInspector]
    public bool onRoad;

    SpriteRenderer _sr;

    private void Awake()
    {
        // The home position is captured once in Awake, and BackOnStart tweens back to it.
        startPosition = transform.position;
        // Keeps the item 0.75 world units left of and above the cursor point.
        offset = new Vector3(-.75f, .75f, 0);
        _sr = GetComponent<SpriteRenderer>();
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!ThingsSorting.Instance.isTouchAllow) return;
        if (ThingsSorting.Instance.wasLevelComplete) return;
        if (!isInteractible || onRoad) return;
        isDragAllow = true;
        OBTAVEL.AudioController.PlaySound("Select_item", OBTAVEL.StreamGroup.FX);
        PlayThingPhrase();
        // A raised sorting order draws the held item above the others; BackOnStart drops it to 3
        // when the item lands.
        _sr.sortingOrder = 21;
        // Reusing the item's own screen depth makes ScreenToWorldPoint return a point in the
        // item's plane.
        screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        cursorPoint.Set(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + offset;
        transform.position = cursorPosition;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Runs on every release, even without a drag; an item that is not interactible and not
        // travelling stays where it is, for example one placed on the sofa.
        if (isInteractible || onRoad)
        {
            BackOnStart();
        }
        isDragAllow = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDragAllow) return;
        if (ThingsSorting.Instance.wasLevelComplete) return;
        if (!isInteractible || onRoad) return;
        cursorPoint.Set(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + offset;
        transform.position = cursorPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDragAllow) return;
        if (ThingsSorting.Instance.wasLevelComplete) return;
        if (!isInteractible || onRoad) return;
        onRoad = true;
        BackOnStart();
    }

    void BackOnStart()
    {
        // Pointer up ends the drag before OnEndDrag runs, so the return itself marks the item on
        // its way back.
        onRoad = true;
        // OutBack overshoots slightly before settling, and onRoad stays true until the tween
        // completes, which blocks new grabs in the meantime.
        transform.DOMove(startPosition, .5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            _sr.sortingOrder = 3;
            onRoad = false;
        });
    }

    public virtual void PlayThingPhrase() { }
}
