/*
 * At start, tweens the camera's orthographic size through an extension helper and runs numOfFrames
 * steps. Each step fades framesFader toward 0.12 alpha over a tenth of timeStep and then waits
 * timeStep plus 0.6 seconds. The wait object is built once and reused for every step.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StopFrames : MonoBehaviour
{
    [SerializeField] private Camera mainCamera; 
    public Transform frames;
    public Image framesFader;
    public int numOfFrames;
    public float timeStep;
    public float step;
    private WaitForSeconds waitTimeStep;

    private void Start()
    {
        CustomComponentsExtensions.DOOrthoSize(mainCamera, 4.8f, 5f, 5f);
        // The wait is created before StartCoroutine: the coroutine runs to its first yield at once.
        waitTimeStep = new WaitForSeconds(timeStep + 0.6f);
        StartCoroutine(FramesMoving());
    }

    private IEnumerator FramesMoving()
    {
        for (int i = 0; i < numOfFrames; i++)
        {
            // For example, a timeStep of 2 gives a 0.2-second fade and 2.6 seconds between steps.
            framesFader.DOFade(0.12f, timeStep * 0.1f);
            yield return waitTimeStep;
        }
    }
}
