/*
 * Animates the note for the find-things scene. Half a second after start it tweens to its shown
 * pose, has the mother say the intro line and then starts the naming sequence in FindThings.
 * Clicks toggle it between the shown pose and a hidden pose chosen by screen aspect. It relies on
 * FindThings.instance, which FindThings sets in Awake, so that object must already exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using Galvovan;
using UnityEngine;

public class Note : MonoBehaviour
{
    /// <summary>
    /// Pairs an aspect with a hidden position, but Start uses only the array order: entry 0 for
    /// 4:3, entry 1 for 16:9 and entry 2 for 16:12 and any other aspect.
    /// </summary>
    [Serializable]
    public struct NotePosition
    {
        public AspectRation aspect;
        public Vector3 position;
    }
    public Vector3 startPosition;

    public NotePosition[] hidenPosition;
    
    public Vector3 startRotation;
    
    public Vector3 hidenRotation;

    private bool isHided;

    private NotePosition hiddenNotePosition;

    private CircleCollider2D cc2d;

    private void Awake()
    {
        cc2d = GetComponent<CircleCollider2D>();
    }

    private void Start()
    {
        AspectRation ratio = CameraAspectBehaviour.MainCameraAspect(FindThings.instance.mainCamera);
        if(ratio == AspectRation.aspect16_9)
            hiddenNotePosition = hidenPosition[1];
        else if (ratio == AspectRation.aspect4_3)
            hiddenNotePosition = hidenPosition[0];
        else if (ratio == AspectRation.aspect16_12)
            hiddenNotePosition = hidenPosition[2];
        else
            hiddenNotePosition = hidenPosition[2];
        StartCoroutine(Show());
    }

    private IEnumerator Show()
    {
        yield return new WaitForSeconds(0.5f);
        transform.DOMove(startPosition, 0.5f);
        transform.DORotate(startRotation, 0.5f);
        // Waits for the intro clip plus half a second, so naming starts after the line ends.
        yield return new WaitForSeconds(FindThings.instance.MotherSayPhrase("m-1") + 0.5f);
        FindThings.instance.NamingAllThingsStart();
    }

    private void OnMouseDown()
    {
        // Flips before checking, so the first click hides the note; running tweens are not killed,
        // so a quick second click starts a new tween toward the other pose.
        isHided = !isHided;
        if (isHided)
        {
            transform.DOMove(hiddenNotePosition.position, 0.5f);
            transform.DORotate(hidenRotation, 0.5f);
        }
        else
        {
            transform.DOMove(startPosition, 0.5f);
            transform.DORotate(startRotation, 0.5f);
            cc2d.enabled = true;
        }
    }
}
