/*
 * Drives a conveyor from a list of strips. Each strip except the last loops position, rotation and
 * scale tweens toward the next strip's pose over speed seconds, so the last strip only marks the
 * end pose.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL;

public class MovingStripController : MonoBehaviour {

    public Transform[] strips;
    public float speed;
    private void Start()
    {
        OBTAVEL.AudioController.PlaySound("tape_in_airport", StreamGroup.FX, 0.5f, true);

        // count is Length - 1, so with four strips, strips 0 to 2 move and strip 3 stays still.
        for (int i = 0,count = strips.Length-1; i < count; i++)
        {
            Transform target = strips[i+1];

            strips[i].DOMove(target.position, speed).SetLoops(-1).SetEase(Ease.Linear);
            strips[i].DORotate(target.eulerAngles, speed).SetLoops(-1).SetEase(Ease.Linear);
            strips[i].DOScale(target.localScale, speed).SetLoops(-1).SetEase(Ease.Linear);
        }
    }
}
