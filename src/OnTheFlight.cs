/*
 * Plays a scripted sequence from one coroutine started in Start: the family walks a shared
 * waypoint path during a voice line, then the takeoff, map-flight and landing subscenes follow,
 * each timed to a sound, before the next scene loads. Each subscene swap happens while the fader
 * covers the screen.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using OBTAVEL;
using Galvovan;
using DG.Tweening;
using OBTAVEL.Audio;
using UnityEngine.UI;
using System;

public class OnTheFlight : MonoBehaviour {

    #region BOADING
    [Header ("Subscenes")]
    public GameObject boarding;
    public GameObject airplaneFlying;
    public GameObject map;
    public GameObject landing;

    /// <summary>
    /// Cached and reused for every half-second wait instead of allocating a new one each time.
    /// </summary>
    WaitForSeconds halfSecond = new WaitForSeconds (0.5f);

    [Header ("Boarding")]
    public MovingCharacter[] familyList;

    public Image fader;
    public Transform plane;

    [SerializeField] Transform moveCharacter;

    [Header ("Animator")]
    public Animator lizaAnimator;
    public Animator malyshAnimator;
    public Animator genaAnimator;
    public Animator rozaAnimator;
    public Animator motherAnimator;
    public Animator fatherAnimator;
    public Animator druzhokAnimator;
    public Animator airplaneAnimator;

    [SerializeField] Transform[] wayPoints;

    Vector3[] wayVectorPoints;

    void Start () {
        // Waypoint positions are copied once into world-space vectors because DOPath takes a
        // Vector3 array; every walker follows this same path.
        wayVectorPoints = new Vector3[wayPoints.Length];
         for (int i = 0; i<wayPoints.Length; i++) {
            wayVectorPoints[i] = wayPoints[i].position;
        }

        // GetClipLength returns 0 when no clip with that name is in avia's controller.
        aviaTime = avia.GetClipLength ("BigAirplaneLanding");
        StartCoroutine (StartAnimationMovie ());
    }

    IEnumerator StartAnimationMovie () {
        motherAnimator.SetBool ("WalkBool", true);

        // Mother starts first on an 8 s path; the others start about 0.4–0.6 s apart with
        // durations rising by 0.5 s, e.g. Roza starts near 0.5 s and takes 8.5 s.
        motherAnimator.transform.DOPath (wayVectorPoints, 8f, PathType.Linear, PathMode.Full3D, 10);

        yield return halfSecond;


        // PlaySound's return value is used as seconds: adding it to Time.time gives the moment the
        // WaitWhile below releases.
        float audioEnd = Time.time + (float)AudioController.PlaySound ("lz-58", StreamGroup.VOICE);

        MovingCharacter (rozaAnimator, 8.5f);
        yield return new WaitForSeconds (UnityEngine.Random.Range (0.4f, 0.6f));
        MovingCharacter (malyshAnimator, 9);
        yield return new WaitForSeconds (UnityEngine.Random.Range (0.4f, 0.6f));

        MovingCharacter (druzhokAnimator, 9.5f);
        yield return new WaitForSeconds (UnityEngine.Random.Range (0.4f, 0.6f));

        MovingCharacter (lizaAnimator, 10);
        yield return new WaitForSeconds (UnityEngine.Random.Range (0.4f, 0.6f));

        // Gena is driven directly because his animator uses a "Walk" bool, not "WalkBool".
        genaAnimator.SetBool ("Walk", true);
        genaAnimator.transform.DOPath (wayVectorPoints, 10.5f, PathType.Linear, PathMode.Full3D, 10);
        yield return new WaitForSeconds (UnityEngine.Random.Range (0.4f, 0.6f));

        MovingCharacter (fatherAnimator, 11);
        // Boarding ends when the voice ends, not when the walking ends; walkers still on the path
        // are stopped by KillMoveTween.
        yield return new WaitWhile (() => audioEnd > Time.time);

        Fade ();

        // Fade takes 0.5 s to reach opaque, so waiting 0.5 s swaps subscenes while the screen is
        // covered; the same pattern repeats below.
        yield return halfSecond;

        KillMoveTween ();

        boarding.SetActive (false);
        airplaneFlying.SetActive (true);

        airplaneAnimator.SetTrigger ("Takeoff");

        AudioController.PlaySound ("Airport_back", StreamGroup.FX);

        yield return new WaitForSeconds (2.5f);

        Fade ();

        yield return halfSecond;
        AudioController.StopSound ("Airport_back", StreamGroup.FX);
        airplaneFlying.SetActive (false);
        map.SetActive (true);

        // The move lasts 7 s; the scale grows to 1 over 3.5 s, then shrinks to 0.5 over 3.5 s,
        // ending together with the move.
        airplane.DOMove (finishPoint.position, 7).SetEase (Ease.Linear);
        airplane.DOScale (new Vector3 (1f, 1f), 3.5f).OnComplete (() => airplane.DOScale (new Vector3 (0.5f, 0.5f), 3.5f));

        audioEnd = Time.time + (float)AudioController.PlaySound ("lz-59", StreamGroup.VOICE);

        yield return new WaitWhile (() => audioEnd > Time.time);

        Fade ();

        yield return halfSecond;

        map.SetActive (false);
        landing.SetActive (true);

        yield return halfSecond;

        AudioController.PlaySound ("Airplane_landing", StreamGroup.FX);
        avia.Play ("BigAirplaneLanding");

        // The extra 0.5 s keeps the landing on screen after lz-60 before the scene changes.
        audioEnd = Time.time + (float)AudioController.PlaySound ("lz-60", StreamGroup.VOICE) + 0.5f;

        yield return new WaitWhile (() => audioEnd > Time.time);

        SceneLoader.SwitchToScene (Scenes.s17AirportIndorPart4Cases);
    }

    void MovingCharacter (Animator _anim, float _time) {
        _anim.SetBool ("WalkBool", true);
        _anim.transform.DOPath (wayVectorPoints, _time, PathType.Linear, PathMode.Full3D, 10);
    }

    /// <summary>
    /// DOKill stops every tween on each transform, including the DOPath walks.
    /// </summary>
    void KillMoveTween () {
        rozaAnimator.transform.DOKill ();
        lizaAnimator.transform.DOKill ();
        malyshAnimator.transform.DOKill ();
        genaAnimator.transform.DOKill ();
        motherAnimator.transform.DOKill ();
        fatherAnimator.transform.DOKill ();
        druzhokAnimator.transform.DOKill ();
    }
    #endregion

    #region Map
    [Header ("Map")]
    public Transform airplane;
    public Transform finishPoint;

    /// <summary>
    /// Takes 1 s in total: 0.5 s to opaque, then 0.5 s back to clear once the first tween
    /// completes.
    /// </summary>
    void Fade () {
        fader.DOFade (1f, .5f).OnComplete (() => {
            fader.DOFade (0f, 0.5f);
        });
    }
    #endregion

    #region Landing
        [Header("Landing")]
    public Animator avia;
    private float aviaTime;
    void FadeOut () {
        fader.DOFade (0f, 0.5f);
    }
    #endregion

}
