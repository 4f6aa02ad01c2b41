/*
 * Cycles a Spine eye constraint's target through three transforms, switching every three seconds
 * forever once the scene starts.
 */
using System;
using System.Collections;
using UnityEngine;
using Spine.Unity.Modules;

public class DroogEyeController : MonoBehaviour
{
    public static Action lookAtTarger;

    [SerializeField] SkeletonUtilityEyeConstraint eyes;

    public Transform[] targets;

    void Start()
    {
        StartCoroutine(Lookroutine());
    }

    IEnumerator Lookroutine()
    {
        yield return null;

        WaitForSeconds wait3sec = new WaitForSeconds(3);

        while (true)
        {
            yield return wait3sec;
            // targets must hold at least three entries; only indices 0, 1 and 2 are used, after
            // which the loop returns to 0.
            eyes.target = targets[0];
            yield return wait3sec;
            eyes.target = targets[1];
            yield return wait3sec;
            eyes.target = targets[2];
        }
    }
}
