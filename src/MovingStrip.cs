/*
 * Animates one conveyor segment. It takes the next sibling under the same parent as its target and
 * loops position, rotation and scale tweens toward that sibling's pose, each lasting speed seconds
 * and restarting from its own pose on every loop. The shared tape sound is started only if it is
 * not already playing.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL;

public class MovingStrip : MonoBehaviour {

    private const float MEDIAN_DISTANCE = 0.58f;
    public Vector3 startPosition;
    public Vector3 startRotation;
    public Vector3 startScale;

	private Vector3 targetPosition;
	private Vector3 targetRotation;
    Vector3 targetScale;


    public float speed;
    // Use this for initialization
    void Start () {

        try
        {
            // For the last child, GetChild is out of range and throws, and the empty catch then
            // leaves that segment without tweens.
            Transform target = transform.parent.GetChild(transform.GetSiblingIndex() + 1);

            targetPosition = target.position;
            targetRotation = target.eulerAngles;
            targetScale = target.localScale;

            if (!AudioController.IsSoundPlaying("tape_in_airport"))
                AudioController.PlaySound("tape_in_airport", StreamGroup.FX, 0.5f, true);

            transform.DOMove(targetPosition, speed).SetLoops(-1).SetEase(Ease.Linear);
            transform.DORotate(targetRotation, speed).SetLoops(-1).SetEase(Ease.Linear);
            transform.DOScale(targetScale, speed).SetLoops(-1).SetEase(Ease.Linear);
        }
        catch
        {

        }
    }
	
}
