/*
 * Scan shows only the scanner images whose colour matches the bag, sets scanning, and starts the
 * helper glow for that colour. The scanning flag is what lets BaggageThingMovable items be
 * dragged. ScanComplete fades the screen, ends the bag's scan, clears scanning and completes the
 * stage.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Galvovan;
using UnityEngine;

public class Scaner : MonoBehaviour
{
    WaitForSeconds wait01sec = new WaitForSeconds(0.1f);

    public Transform scannerImages;
    public SpriteRenderer screen;
    public bool scanning;
    Bag scannedBag;
    [SerializeField]
    HelperScaner helperScaner;

    public IEnumerator Scan(Bag scannedBag)
    {
        this.scannedBag = scannedBag;
        for (int i = 0; i < scannerImages.childCount; i++)
        {
            scannerImages.GetChild(i).gameObject.SetActive(scannerImages.GetChild(i).GetComponent<ScannerImage>().color == scannedBag.color);
        }
        scanning = true;

        helperScaner.StartGlow(scannedBag.color);
        // The coroutine finishes at once and needs no further frames.
        yield break;
    }
    public void ScanComplete()
    {
        screen.DOFade(0, 3);
        scannedBag.EndScan();
        scanning = false;
        BaggageInspection.Instance.CompleteStage();
    }
}
