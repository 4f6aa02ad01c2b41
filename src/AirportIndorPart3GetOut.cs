/*
 * Plays a scripted walk-out cutscene. Start begins two camera tweens at once and launches the
 * StartDialog coroutine, whose waits set the order of every later step. The coroutine turns the
 * characters to face one way or the other and starts their walk animations. It moves the group and
 * Roza, then plays three voiced lines, each timed by the value PlaySound returns. Finally Roza
 * walks toward the end point, the camera eases back to the origin, and the boarding scene is
 * loaded. The only shared state is the inspector-assigned references.
 */
using OBTAVEL;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity.Modules;
using UnityEngine.SceneManagement;

public class AirportIndorPart3GetOut : MonoBehaviour
{
    public Camera mainCamera;

    public MovingCharacter[] family;
    [SerializeField] private Transform moveCharacter;
    [SerializeField] private Transform endPoint;
    [SerializeField] private Transform rozaPoint;

    [SerializeField] private Animator lizaAnimator;
    [SerializeField] private Animator malyshAnimator;
    [SerializeField] private Animator genaAnimator;
    [SerializeField] private Animator rozaAnimator;
    [SerializeField] private Animator motherAnimator;
    [SerializeField] private Animator fatherAimator;
    [SerializeField] private Animator druzhokAnimator;
    [SerializeField] private Animator timoxa;
    [SerializeField] private SkeletonUtilityEyeConstraint rozaEyes;
    
    private void Start()
    {
        // These camera tweens start immediately, while StartDialog first waits one second before
        // it changes anything.
        mainCamera.DOOrthoSize(4.65f, 5, 5.3f);
        mainCamera.DOCameraMove(new Vector3(0, 0, -10), new Vector3(0, 0, -10), new Vector3(1.52f, 0, -10));
        StartCoroutine(StartDialog());
    }
    
    private IEnumerator StartDialog()
    {
        yield return new WaitForSeconds(1);
        
        // A Y rotation of 0 and a Y rotation of 180 mirror a character, so the first group faces
        // one way and Gena, mother and father face the other.
        var rightRotation = new Vector3(0, 0f, 0);
        lizaAnimator.transform.eulerAngles = rightRotation;
        malyshAnimator.transform.eulerAngles = rightRotation;
        druzhokAnimator.transform.eulerAngles = rightRotation;
        rozaAnimator.transform.eulerAngles = rightRotation;
        var leftRotation = new Vector3(0, 180f , 0);
        genaAnimator.transform.eulerAngles = leftRotation;
        motherAnimator.transform.eulerAngles = leftRotation;
        fatherAimator.transform.eulerAngles = leftRotation;
        lizaAnimator.SetBool("WalkBool", true);
        malyshAnimator.SetBool("WalkBool", true);
        genaAnimator.SetBool("WalkBool", true);
        rozaAnimator.SetBool("WalkBool", true);
        motherAnimator.SetBool("WalkBool", true);
        fatherAimator.SetBool("WalkBool", true);
        druzhokAnimator.SetBool("WalkBool", true);
        // The group slides linearly to x = -12 over 6 s while Roza reaches rozaPoint in 1 s. The 1
        // s wait below matches her arrival, so her walk stops just as she gets there.
        moveCharacter.DOMoveX(-12,6).SetEase(Ease.Linear);
        rozaAnimator.transform.DOMove(rozaPoint.position, 1).SetEase(Ease.Linear);
        mainCamera.DOOrthoSize(3.5f, 2);
        mainCamera.DOCameraMove(new Vector3(2.57f, 0, -10), new Vector3(2.57f, 0, -10), new Vector3(4.15f, 0, -10), 2);
        yield return new WaitForSeconds(1);
        rozaAnimator.SetBool("WalkBool", false);
        // Roza is turned to face the family before she starts talking.
        rozaAnimator.transform.eulerAngles = leftRotation;
        yield return new WaitForSeconds(0.5f);
        rozaAnimator.SetBool("TalkBool", true);
        // The return value of PlaySound is used as a wait in seconds, so each talk animation stays
        // on for as long as its clip.
        yield return new WaitForSeconds(AudioController.PlaySound("rz-22"));
        rozaAnimator.SetBool("TalkBool", false);
        yield return new WaitForSeconds(0.4f);
        timoxa.SetBool("TalkBool", true);
        // Timoxa keeps talking 0.2 s past the end of his clip.
        yield return new WaitForSeconds(AudioController.PlaySound("th-20") + 0.2f);
        timoxa.SetBool("TalkBool", false);
        rozaAnimator.SetBool("TalkBool", true);
        yield return new WaitForSeconds(AudioController.PlaySound("rz-23"));
        rozaAnimator.SetBool("TalkBool", false);
        yield return new WaitForSeconds(0.2f);
        rozaAnimator.transform.eulerAngles = rightRotation;
        // A radius of 0 leaves the eye constraint no room to offset Roza's eyes while she walks
        // away.
        rozaEyes.radius = 0;
        yield return new WaitForSeconds(0.1f);
        rozaAnimator.SetBool("WalkBool", true);
        // The walk is set to take 6 s, but the scene is switched 2.5 s later, so she only covers
        // part of the way on screen.
        rozaAnimator.transform.DOMove(endPoint.position, 6).SetEase(Ease.Linear);
        mainCamera.DOOrthoSize(4.8f, 5, 5.3f,4).SetEase(Ease.Linear);
        // This 2.5 s camera move matches the final wait, so the camera is back at the origin just
        // as the next scene loads.
        mainCamera.transform.DOMove(new Vector3(0, 0, -10), 2.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2.5f);
        SceneLoader.SwitchToScene(Scenes.s16BoardingFlightLanding);
    }
}
