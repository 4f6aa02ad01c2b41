/*
 * Moves a case around a looping conveyor route. Each frame, Update steps position and scale toward
 * the current waypoint and advances the index on exact arrival. After the last waypoint it resets
 * to waypoint 0, restores the starting speeds, hides itself and hands itself to
 * AirportIndorPart4Cases. Tapping a family bag at waypoint 3 or later reports it and flies it to
 * the finish point; tapping any other case plays a random wrong-answer phrase until the game is
 * finished.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using OBTAVEL;
using Galvovan;

public class MovingCase : MonoBehaviour,IPointerDownHandler {

    [SerializeField]
    private int currentPositionIndex;
    [SerializeField]
    private int numberBagFamily=-1;
    [SerializeField]
    private Transform pointMoveFinish;
    string[] wrongPhrases = {"rz-26","rz-27","rz-28"};

    public SpriteRenderer tick;
    public bool isFamily;
    public Vector3 currentScale;
    public Vector3 currentPosition;
    public Vector3 [] scalesList;
    public Vector3[] positionsList;
    public float movingSpeed;
    float startMovingSpeed;
    public float rescalingSpeed;
    float startRescalingSpeed;
    bool isOnTape;
    float chachedSpeed;

    bool canSteal = true;

    void Start () {

        // The starting speeds are kept so that speed-ups along the route can be undone at each
        // wrap.
        startMovingSpeed = movingSpeed;
        startRescalingSpeed = rescalingSpeed;
    }

    private void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, positionsList[currentPositionIndex], Time.deltaTime*movingSpeed);
        transform.localScale = Vector3.MoveTowards(transform.localScale, scalesList[currentPositionIndex], Time.deltaTime*rescalingSpeed);

        // Arrival uses exact Vector3 equality, which MoveTowards reaches because it returns the
        // target once the target lies within the step.
        if (transform.position == positionsList[currentPositionIndex])
        {
            currentPositionIndex++;
            if (currentPositionIndex >= positionsList.Length)
            {
                currentPositionIndex = 0;
                transform.position = positionsList[currentPositionIndex];
                transform.localScale = scalesList[currentPositionIndex];

                movingSpeed = startMovingSpeed;
                rescalingSpeed = startRescalingSpeed;


                SetActiveState(false);
                AirportIndorPart4Cases.Instance.AddCase(this);
            }
        }

        // Reaching waypoint 3 doubles the move speed and multiplies the rescale speed by 1.4 for
        // the rest of the lap; positionsList needs at least four entries.
        if (transform.position == positionsList[3])
        {
            movingSpeed *= 2;
            rescalingSpeed *= 1.4f;
        }
    }

    public void SetActiveState(bool state)
    {
        gameObject.SetActive(state);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isFamily)
        {
            if (!AirportIndorPart4Cases.Instance.GetIsFinish())
            {
                // Random.Range with ints excludes the upper bound, so one of the three phrases is
                // chosen.
                AirportIndorPart4Cases.Instance.RozaTalk(wrongPhrases[Random.Range(0,3)]);
            }
        }
        else if (currentPositionIndex >= 3)
        {
            canSteal = false;

            // Disabling the component stops Update, so route stepping does not fight the finish
            // tweens.
            this.enabled = false;
            PanelScriptS17.instance.FoundBag(numberBagFamily);
            
            transform.DOScale(pointMoveFinish.lossyScale, 1f);
            transform.DOMove(pointMoveFinish.position, 1f).SetEase(Ease.Linear).OnComplete(()=>AirportIndorPart4Cases.Instance.BagFound());
        }

    }

    public bool GetCanSteal()
    {
        return canSteal;
    }

    public void SetCanSteal(bool state)
    {
        canSteal = state;
    }

    public void FindPointNext()
    {
        // Picks the first waypoint left of the case. For example, with waypoint x values 5, 2 and
        // -1 and the case at x 3, index 1 is chosen; if no waypoint lies to the left, the index is
        // left unchanged.
        for (int i = 0; i < positionsList.Length; i++)
        {
            if (transform.position.x > positionsList[i].x)
            {
                currentPositionIndex = i;
                break;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Entering a "Bag" trigger doubles the speed and leaving one halves it, so a matched enter
        // and exit cancel out.
        if (collision.CompareTag("Bag"))        
            movingSpeed *= 2;        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Bag"))        
            movingSpeed *= 0.5f;        
    }

    private void OnDrawGizmos()
    {
        DrawPoint(positionsList, Color.blue);
    }


    private void DrawPoint(Vector3 []points,Color color)
    {
        foreach (Vector3 point in points)
        {
            Gizmos.color = color;
            Gizmos.DrawSphere(point, .2f);
        }
    }
}
