/*
 * A draggable baggage item that follows the pointer only while the scanner is scanning and the
 * item is not flagged onRoad. On release it sets onRoad, and if underScan is false it tweens back
 * to its start position and scale over half a second. When that tween finishes it clears onRoad,
 * restores its sorting order and restarts its glow. The glow is an endless elastic scale pulse
 * that runs only after StartGrow, and a new drag kills it. ResetItem snaps the item back at once
 * and clears the drag from the last stored pointer event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class BaggageThingMovable : BaggageThing, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool onRoad;
    public bool underScan;
    Vector3 startPosition;
    Vector3 screenPoint;
    Vector3 offset;
    Vector3 cursorPoint;
    Vector3 cursorPosition;
    Vector3 startScale;
    PointerEventData eventData;
    bool glow;
    bool isGlow;
    bool canGlow;
    [SerializeField]
    float scaleAdd;
    SpriteRenderer _sr;

    void Start()
    {
        _sr = GetComponent<SpriteRenderer>();
        startScale = transform.localScale;
        startPosition = transform.localPosition;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        this.eventData = eventData;
        if(isGlow)
        {
            transform.DOKill(false);
            isGlow = false;
        }
        
        if(onRoad||!BaggageInspection.Instance.scaner.scanning)
            return;
        _sr.sortingOrder = 14;
        screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        // Offset is the item's position minus the cursor's world point at the item's depth, so the
        // grab point stays under the cursor instead of the item jumping to centre on it.
        offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
    }

    public void OnDrag(PointerEventData eventData)
    {
        this.eventData = eventData;
        if (onRoad||!BaggageInspection.Instance.scaner.scanning)
            return;
        cursorPoint.Set(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + offset;
        transform.position = cursorPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        this.eventData = eventData;
        if (onRoad||!BaggageInspection.Instance.scaner.scanning)
            return;
        // onRoad blocks further drags until the return tween's callback or ResetItem clears it.
        onRoad = true;
        if (!underScan)
        {
            BackOnStart();
        }
    }

    public void ResetItem()
    {
        _sr.sortingOrder = 13;
        onRoad = false;
        underScan = false;
        transform.localPosition = startPosition;
        transform.localScale = startScale;
        // Clearing pointerDrag on the stored event makes the event system stop sending this drag's
        // remaining callbacks.
        eventData.pointerDrag = null;
    }

    void BackOnStart()
    {
        transform.DOLocalMove(startPosition, 0.5f).OnComplete(() => { ShowGlow();
            _sr.sortingOrder = 13;
            onRoad = false; });
        transform.DOScale(startScale, 0.5f);
    }
    public void StartGrow()
    {
        canGlow = true;
        ShowGlow();
    }
    void ShowGlow()
    {
        // isGlow keeps a second pulse from stacking on a running one, and canGlow keeps it off
        // until StartGrow and after StopGlow.
        if (!isGlow & canGlow)
        {
            isGlow = true;
            // The target is the world scale plus scaleAdd on each axis, applied as local scale,
            // and the yoyo loop runs until OnBeginDrag kills it.
            transform.DOScale(transform.lossyScale + new Vector3(scaleAdd, scaleAdd, scaleAdd), 1f).SetEase(Ease.OutElastic).SetLoops(-1, LoopType.Yoyo);
        }
    }
    public void StopGlow()
    {
        canGlow = false;
    }

    /// <summary>
    /// Empty overrides, so the base class's enable and disable handlers do not run for this item.
    /// </summary>
    protected override void OnEnable() { }
    protected override void OnDisable() { }
}
