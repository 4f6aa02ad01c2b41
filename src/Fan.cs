/*
 * Spins a fan blade on click: it turns at rotatingSpeed for 5 seconds, then the speed tweens down
 * to 2 over 2 seconds and rotation stops. Clicks during a spin are ignored, because canRotate
 * stays true until the slowdown completes.
 */
using DG.Tweening;
using UnityEngine;


public class Fan : MonoBehaviour
{
    public float rotatingSpeed;
    public Transform aerofoil;
    private bool canRotate;
    private float rotatingSpeedTemp;

    private void Update()
    {
        if (canRotate)
        {
            // Rotates about negative z, clockwise as seen by the default 2D camera, at
            // rotatingSpeedTemp degrees per second.
            aerofoil.Rotate(new Vector3(0, 0, -1) * Time.deltaTime * rotatingSpeedTemp);
        }
    }

    private void OnMouseDown()
    {
        if (canRotate)
            return;
        
        canRotate = true;
        rotatingSpeedTemp = rotatingSpeed;
        DOVirtual.DelayedCall(5, () =>
        {
            DOVirtual.Float(rotatingSpeedTemp, 2, 2, FLO).OnComplete(() =>
            {
                canRotate = false;
            });
        });
    }

    private void FLO(float value)
    {
        rotatingSpeedTemp = value;
    }
}
