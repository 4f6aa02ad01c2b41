/*
 * Plays the arrival at the airport: the car drives in while the camera zooms, the family steps out
 * and walks to marked points, then all walk through the sliding doors before the indoor scene
 * loads. Start launches three coroutines together that share the movingCar flag: one keeps the
 * family holder pinned inside the car, one spins the wheels, and Cutscene runs the timeline and
 * clears the flag when the car stops, which ends the other two. Cached WaitForSeconds objects are
 * reused across yields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using OBTAVEL;

public class AirportOutdoor : MonoBehaviour
{
    [SerializeField]
    private Camera mainCamera;
    [SerializeField]
    private Transform[] doors;
    [SerializeField]
    private Animator lizaAnimator;
    [SerializeField]
    private Animator fatherAnimator;
    [SerializeField]
    private Animator malyshAnimator;
    [SerializeField]
    private Animator druzhokAnimator;
    [SerializeField]
    private Animator rozaAnimator;
    [SerializeField]
    private Animator genaAnimator;
    [SerializeField]
    private Animator motherAnimator;
    [SerializeField]
    private Transform[] point;
    [SerializeField]
    private Transform car;
    [SerializeField]
    private Transform[] carDetails;
    [SerializeField]
    private Transform familyHolder, familyHolderInCar;
    [SerializeField]
    private SpriteRenderer background,sun;
    [SerializeField]
    private Transform[] familyPath;
    /// <summary>
    /// True while the car is driving; the two helper coroutines check it on every pass, and only
    /// Cutscene sets it false.
    /// </summary>
    bool movingCar;

    WaitForSeconds wait02sec= new WaitForSeconds(.2f), wait05sec = new WaitForSeconds(.5f), wait2sec = new WaitForSeconds(2f);
    void Start ()
    {
        mainCamera.DOOrthoSize(4.35f,5,5);
        movingCar = true;
        StartCoroutine(CarShakerAndWheelsRotate());
        StartCoroutine(InCarMovroutine());
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        AudioController.PlaySound("Car_move", StreamGroup.FX, -1, true);
        // The car tween lasts 4.2 s, matching the 2 + 2 + 0.2 s of waits before movingCar is
        // cleared, so the wheels and the in-car pinning stop as the car arrives.
        car.DOMoveX(1.5f, 4.2f);
        yield return wait2sec;
        mainCamera.DOOrthoSize(2.6f, 3, 3, 5).SetEase(Ease.Linear);
        mainCamera.transform.DOMove(new Vector3(3.6f,-.4f,-10), 5f).SetEase(Ease.Linear);
        yield return wait2sec;

        AudioController.PlaySound("Airport_back", StreamGroup.FX, 1, false);
        yield return wait02sec;

        movingCar = false;
        AudioController.StopSound("Car_move", StreamGroup.FX);
        yield return wait05sec;

        // Each member switches to a carrying idle, walks linearly to its own point slot, and
        // clears WalkBool in its OnComplete; members start about 0.2 s apart, so point must hold
        // at least seven entries.
        fatherAnimator.Play("Papa_idle_4emodan");
        fatherAnimator.SetBool("WalkBool", true);
        fatherAnimator.transform.DOMove(point[0].position,2f).SetEase(Ease.Linear).OnComplete(() => fatherAnimator.SetBool("WalkBool", false));

        genaAnimator.Play("0_idle_4umodan");
        genaAnimator.SetBool("WalkBool", true);
        genaAnimator.transform.DOMove(point[1].position, 2f).SetEase(Ease.Linear).OnComplete(() => genaAnimator.SetBool("WalkBool", false));
        yield return wait02sec;

        rozaAnimator.Play("Roza_idle_portf");
        rozaAnimator.SetBool("WalkBool", true);
        // A zero-duration rotation flips Roza 180 degrees about Y at once, before her walk starts.
        rozaAnimator.transform.DORotate(Vector3.up * 180, 0);
        rozaAnimator.transform.DOMove(point[2].position, 2f).SetEase(Ease.Linear).OnComplete(() => rozaAnimator.SetBool("WalkBool", false));
        motherAnimator.Play("mama_idle_4umodan");
        motherAnimator.SetBool("WalkBool", true);
        motherAnimator.transform.DOMove(point[3].position, 2f).SetEase(Ease.Linear).OnComplete(() => motherAnimator.SetBool("WalkBool", false));
        yield return wait02sec;

        lizaAnimator.SetBool("WalkBool", true);
        lizaAnimator.transform.DOMove(point[4].position, 2f).SetEase(Ease.Linear).OnComplete(() => lizaAnimator.SetBool("WalkBool", false));
        carDetails[1].GetComponent<SpriteRenderer>().sortingOrder = 27;

        malyshAnimator.SetBool("WalkBool", true);
        malyshAnimator.transform.DOMove(point[5].position, 3f).SetEase(Ease.Linear).OnComplete(()=>  malyshAnimator.SetBool("WalkBool", false));
        yield return wait02sec;

       
        druzhokAnimator.Play("Idle_sumka_");
        druzhokAnimator.SetBool("WalkBool", true);
        carDetails[0].GetComponent<SpriteRenderer>().sortingOrder = 27;
        druzhokAnimator.transform.DOMove(point[6].position, 2f).SetEase(Ease.Linear).OnComplete(()=>  druzhokAnimator.SetBool("WalkBool", false));

        // Three seconds covers Malysh's 3 s walk, which began 0.2 s earlier, so every walk has
        // ended before the group moves on.
        yield return new WaitForSeconds(3);

        // The doors slide apart in local X over 1 s while the whole family starts walking again.
        doors[0].DOLocalMoveX(-1.427f, 1f);
        doors[1].DOLocalMoveX(1.393f, 1f);

        AllFamilyMoveAnimation(true);
        // The holder runs familyPath 0, 1, 2 while shrinking to 0.12 and then 0.11 scale; each
        // wait equals the tween before it (2 s, 0.5 s), so the segments chain without overlap.
        familyHolder.DOMove(familyPath[0].position, 2f).SetEase(Ease.Linear);
        familyHolder.DOScale(Vector3.one * .12f, 2f).SetEase(Ease.Linear);
        yield return wait2sec;

        familyHolder.DOMove(familyPath[1].position, .5f).SetEase(Ease.Linear);
        familyHolder.DOScale(Vector3.one * .11f, .5f).SetEase(Ease.Linear);
        yield return wait05sec;

        familyHolder.DOMove(familyPath[2].position, 3f).SetEase(Ease.Linear);


        // The new sorting orders put the doors at 25, below the background at 26 and the sun at
        // 27.
        background.sortingOrder = 26;
        sun.sortingOrder = 27;
        doors[0].GetComponent<SpriteRenderer>().sortingOrder = 25;
        doors[1].GetComponent<SpriteRenderer>().sortingOrder = 25;

        // The doors slide back toward each other over 1.5 s, and the scene switch follows 1 s
        // later.
        doors[0].DOLocalMoveX(-0.456f, 1.5f);
        doors[1].DOLocalMoveX(0.543f, 1.5f);

        yield return new WaitForSeconds(1);
        SceneLoader.SwitchToScene(Scenes.s11AirportIndorPart1Entry);
    }

    void AllFamilyMoveAnimation(bool move)
    {
        fatherAnimator.SetBool("WalkBool", move);
        genaAnimator.SetBool("WalkBool", move);
        rozaAnimator.SetBool("WalkBool", move);
        motherAnimator.SetBool("WalkBool", move);
        lizaAnimator.SetBool("WalkBool", move);
        malyshAnimator.SetBool("WalkBool", move);
        druzhokAnimator.SetBool("WalkBool", move);
    }

    /// <summary>
    /// While movingCar is true, snaps the family holder to the in-car anchor every frame so the
    /// family rides along; once the flag clears, the holder is free for the path tweens.
    /// </summary>
    IEnumerator InCarMovroutine()
    {
        while (movingCar)
        {
            familyHolder.position = familyHolderInCar.position;
            yield return null;
        }
    }

    IEnumerator CarShakerAndWheelsRotate()
    {
        // Each pass adds 180 degrees about the negative Z axis over 0.5 s and then waits 0.5 s, so
        // the wheels turn about 360 degrees per second until the flag clears.
        Vector3 rotateValue = Vector3.back*180;

        // The body shake runs for a fixed 5 s whatever the state of movingCar.
        carDetails[4].DOShakePosition(5f, Vector3.up * .05f, 45, 75).SetEase(Ease.Linear);
        while (movingCar)
        {
            carDetails[2].DORotate(rotateValue, .5f,RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
            carDetails[3].DORotate(rotateValue, .5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);

            yield return wait05sec;
        }
    }

    /// <summary>
    /// Stops the cutscene coroutines when this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();
    }

}
