/*
 * Logs a fixed message on each pointer press; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TabAct : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        print("some Action");
    }
    void Start()
    {

    }
    void Update()
    {

    }
}
