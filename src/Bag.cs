/*
 * Controls one bag sprite in the inspection minigame. A short tap sends the bag to the tape's drop
 * point, and a drag always ends with the bag sliding back to its start position. Trigger contacts
 * then drive the bag through its stages: "Tape" starts the belt and this bag's own scroll loop,
 * "Scanner" stops both and hands the bag to the scanner, and "BagStop" clears its flags. The
 * BaggageInspection singleton supplies the tape controller and switches input on or off for all
 * bags together. The scanner calls EndScan to resume scrolling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using OBTAVEL;

public class Bag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public static System.Action OnClick;

    public BagColor color;
    /// <summary>
    /// Where the bag slides back to after a drag; Spawn sets it to the bag's spawn point.
    /// </summary>
    public Vector3 startPosition;
    /// <summary>
    /// Checked first by every pointer handler; SetAllBagsState sets it for all bags at once.
    /// </summary>
    public bool isInteractible;

    private Vector3 screenPoint;
    private Vector3 offset;
    private Vector3 cursorPoint;
    private Vector3 cursorPosition;
    private BaggageInspection sceneManager;
    /// <summary>
    /// Loop condition of TapeScrollroutine; clearing it ends the loop on the next frame.
    /// </summary>
    private bool canScroll;
    /// <summary>
    /// True only for the bag the player must put on the tape; only this bag reacts to trigger
    /// contacts.
    /// </summary>
    [SerializeField]
    private bool isSelected;
    /// <summary>
    /// Set when the bag reaches the tape; IsAnyOnTape looks for it on each bag, and the scanner
    /// branch needs it.
    /// </summary>
    [HideInInspector]
    public bool canScan;
    /// <summary>
    /// True from drag release until the return tween finishes; it blocks input and trigger handling
    /// in the meantime.
    /// </summary>
    private bool isMoving;
    [SerializeField]
    private Galvovan.HelperScaner helperScaner;
    private SpriteRenderer _sr;
    private float tapTimer;
    /// <summary>
    /// The voice line started on tape entry; the scanner branch waits for it so scanning starts
    /// only after the line ends.
    /// </summary>
    private Coroutine lizaTalkAwait;

    void Start()
    {
        // BaggageInspection sets Instance in Awake, so it is ready by the time Start runs.
        sceneManager = BaggageInspection.Instance;
        _sr = GetComponent<SpriteRenderer>();
        tapTimer = 0;
    }

    System.Collections.IEnumerator TapeScrollroutine()
    {
        // The step follows each frame's time, so the bag keeps the belt's speed.
        while (canScroll)
        {
            // Example: at speed 2 and 60 fps each frame moves about 0.033 units, which adds up to
            // 2 units per second.
            Vector2 moveVector = Vector2.right * BaggageInspection.Instance.tapeController.speed * Time.deltaTime;
            transform.Translate(moveVector);
            yield return null;
        }
    }

    /// <summary>
    /// Unity accepts an IEnumerator trigger message, which lets the scanner branch yield while it
    /// waits for the voice line.
    /// </summary>
    System.Collections.IEnumerator OnTriggerEnter2D(Collider2D collision)
    {
        //don't work scan and etc if bag not on tape
        if (!isSelected || isMoving)
            yield break;

        //on tape
        if (collision.CompareTag("Tape"))
        {
            BaggageInspectionDialogs.Instance.StopBagTip();
            OBTAVEL.AudioController.Release(OBTAVEL.StreamGroup.VOICE);
            collision.GetComponent<TapeController>().SetOnTape(transform);
            // Locks every bag, this one included, so nothing can be grabbed while this bag rides
            // the belt.
            sceneManager.SetAllBagsState(false);
            lizaTalkAwait = BaggageInspectionDialogs.Instance.LizaTalk("lz-43");
            sceneManager.tapeController.StartScroll();
            canScroll = true;
            canScan = true;
            StartCoroutine(TapeScrollroutine());
            // Order 7 draws the bag above idle bags, which go back to 6.
            _sr.sortingOrder = 7;
        }
        //start scan
        else if (collision.CompareTag("Scanner") && canScan)
        {
            sceneManager.tapeController.StopScroll();
            canScroll = false;
            // Yielding on the stored Coroutine holds the scan until the tape-entry voice line
            // completes.
            yield return lizaTalkAwait;
            var scaner = collision.GetComponent<Scaner>();
            // The scan coroutine runs on the scanner's own MonoBehaviour, not on this bag.
            scaner.StartCoroutine(scaner.Scan(this));
        }
        //tape stop
        else if (collision.CompareTag("BagStop"))
        {
            // Clearing isSelected makes the bag ignore further triggers; the next target comes
            // from BaggageInspection.SetNewBag.
            FlagReset();
            sceneManager.tapeController.StopScroll();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isInteractible || isMoving) return;
        BaggageInspectionDialogs.Instance.StopBagTip();
        // Records when the press started; OnPointerUp uses it to tell a tap from a hold.
        tapTimer = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isInteractible || isMoving) return;
        var pressTime = Time.time - tapTimer;
        // Example: a press at 3.00 s and a release at 3.15 s gives 0.15 and counts as a tap; a
        // release at 3.25 s does not.
        if (pressTime <= 0.2f)
        {
            // A bag that is not the target gets the reprimand only while no bag is on the tape; in
            // every other case the bag flies to the drop point.
            if (!isSelected && !BaggageInspection.Instance.IsAnyOnTape())
            {
                BaggageInspectionDialogs.Instance.WrongBagMessage();
            }
            else
            {
                _sr.sortingOrder = 14;
                // The collider is off during the flight and turned back on at the drop point, so
                // contacts register only after the bag arrives.
                GetComponent<BoxCollider2D>().enabled = false;
                transform.DOMove(sceneManager.tapeController.bagPosition.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    GetComponent<BoxCollider2D>().enabled = true;
                });
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isInteractible || isMoving) return;
        if (!isSelected && !BaggageInspection.Instance.IsAnyOnTape()) //isSelected - может бить только выбранный правильный в данный момент чемодан, BaggageInspection.Instance.IsAnyOnTape - нет чемоданов на ленте, сообщение выводится только если оба условия НЕ верны
        {
            BaggageInspectionDialogs.Instance.WrongBagMessage();
        }
        // The drag still goes ahead after the reprimand, and order 14 keeps the dragged bag drawn
        // above everything else.
        _sr.sortingOrder = 14;
        screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        // The offset is the bag's position minus the cursor's world point at the bag's depth;
        // adding it back keeps the grab point under the cursor.
        offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

        cursorPoint.Set(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z + 1);
        cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + offset;
        // The bag moves to the cursor at once instead of waiting for the first OnDrag.
        transform.position = cursorPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isInteractible || isMoving) return;
        cursorPoint.Set(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z + 1);
        cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + offset;
        transform.position = cursorPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isInteractible || isMoving) return;
        // Set before the tween starts, so further pointer events and triggers are ignored until
        // BackOnStart's completion callback clears it.
        isMoving = true;
        BackOnStart();
    }

    public void SetStartPosition(Vector2 newPosition)
    {
        startPosition = newPosition;
    }

    public void EndScan() //после успешного/провального чтения перезапуск ленты и отпускание кнопок
    {
        // Restarts both this bag's scroll loop and the belt; the bag then rides on until it hits
        // the BagStop trigger.
        canScroll = true;
        StartCoroutine(TapeScrollroutine());
        sceneManager.tapeController.StartScroll();
    }

    /// <summary>
    /// Puts the bag back to its not-selected, off-tape state; isMoving is cleared as well.
    /// </summary>
    void FlagReset()
    {
        isSelected = false;
        canScroll = false;
        canScan = false;
        isMoving = false;
    }

    void BackOnStart()
    {
        // A 0.75 s linear slide back. On completion it restores the idle order 6 and the input,
        // and it restarts the color tip only if this bag is still the target.
        transform.DOMove(startPosition, 0.75f).SetEase(Ease.Linear).OnComplete(() =>
        {
            _sr.sortingOrder = 6;
            isMoving = false;
            if (isSelected)
                BaggageInspectionDialogs.Instance.StartBagTip();
        });
    }

    public void SetInteractibleState(bool state)
    {
        isInteractible = state;
    }

    public void SetSelectedState(bool state)
    {
        isSelected = state;
    }

    void EnableCollider()
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Runs the same steps as the completion callback in BackOnStart.
    /// </summary>
    void OnReturnedToStart()
    {
        _sr.sortingOrder = 6;
        isMoving = false;
        if (isSelected)
            BaggageInspectionDialogs.Instance.StartBagTip();
    }
}
