/*
 * When enabled, waits half a second, then tweens the airplane to a fixed map position over 4 s,
 * reveals the route points one by one, and plays a voice line; the next scene loads 0.5 s after
 * the value PlaySound returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using OBTAVEL;

public class Map : MonoBehaviour {

    public Transform airplane;
    public GameObject[] points;

    void OnEnable()
    {
        DOVirtual.DelayedCall(.5f, () =>
        {
            airplane.DOMove(new Vector2(3.76f, -.61f), 4);
            StartCoroutine(DrawePoints());

            DOVirtual.DelayedCall(AudioController.PlaySound("lz-59", StreamGroup.FX) + .5f, () => SceneLoader.SwitchToScene(Scenes.s17AirportIndorPart4Cases));
        });
    }

    IEnumerator DrawePoints()
    {
        yield return new WaitForSeconds(.3f);

        // After a 0.3 s delay, the points turn on 0.25 s apart.
        foreach (GameObject point in points)
        {
            point.SetActive(true);
            yield return new WaitForSeconds(.25f);
        }

    }
}
