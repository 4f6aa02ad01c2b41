/*
 * On start, caches the Animator on this object and runs a coroutine that sets its "Takeoff" bool
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using OBTAVEL;


public class Airplane : MonoBehaviour
{
    private Animator airplaneAnimator;
    [SerializeField]
    private Transform airplane;
    [SerializeField]
    private Transform airplaneShadow;

    Vector3[] airplaneWayPoint,airplaneShadowWayPoint,airplaneScale, airplaneShadowScale;

    // Use this for initialization
    void Start ()
    {
        airplaneAnimator = GetComponent<Animator>();
        StartCoroutine(StartFlying());
    }

    IEnumerator StartFlying()
    {
        airplaneAnimator.SetBool("Takeoff", true);
        // After this ten-second wait the coroutine ends without doing anything else.
        yield return new WaitForSeconds(10);
    }
}
