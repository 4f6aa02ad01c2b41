/*
 * Runs a timed car departure: after 2 s the wheels spin, and the car eases to x 15 over 6 s with a
 * shaking body and a looping sound. The sound then stops and the next scene loads.
 */
using OBTAVEL;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using OBTAVEL.Audio;

public class Entrance : MonoBehaviour
{
    [SerializeField]
    private Transform car;
    [SerializeField]
    private Transform[] wheels;
    [SerializeField]
    private Transform carBody;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
        StartCoroutine(WheelsRotate());
        car.DOMoveX(15, 6).SetEase(Ease.InSine);
        AudioController.Play("Car_move").Loop().Start();
        carBody.DOShakePosition(10, new Vector3(0, 0.03f, 0), 30, 75).SetEase(Ease.Linear);
        yield return new WaitForSeconds(6);
        AudioController.StopSound("Car_move");
        SceneLoader.SwitchToScene(Scenes.s10AirportOutdoor);
    }

    private IEnumerator WheelsRotate()
    {
        var rotation = new Vector3(0, 0, -180);
        var time = new WaitForSeconds(0.4f);
        while (true)
        {
            // Each 0.4 s adds another -180° around z over 0.4 s, so the two wheels turn without
            // pause; wheels needs at least two entries.
            wheels[0].DORotate(rotation, 0.4f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
            wheels[1].DORotate(rotation, 0.4f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
            yield return time;
        }
    }
}
