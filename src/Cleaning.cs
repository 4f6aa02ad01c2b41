/*
 * A scene singleton for the cleaning step: while cleaningStarted is set, it calls
 * MaskCamera.Process every frame. The two side methods show the first or second tickets side and
 * pass MaskCamera that side's first grandchild together with a number.
 */
using UnityEngine;

public class Cleaning : MonoBehaviour
{
    public static Cleaning Instance;
    public GameObject cleaningPlace;
    public GameObject ticketsSideFirst;
    public GameObject ticketsSideSecond;
    public bool cleaningStarted = false;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if(cleaningStarted)
        {
            MaskCamera.Instance.Process();
        }
    }

    public void SetStartTicketsSide()
    {
        ticketsSideFirst.SetActive(true);
        // The object handed over is the first child of the side's first child.
        MaskCamera.Instance.SetCurrentTicketsSide(ticketsSideFirst.transform.GetChild(0).GetChild(0).gameObject, 0.7f);
    }

    public void SetNextTicketsSide()
    {
        ticketsSideFirst.SetActive(false);
        ticketsSideSecond.SetActive(true);
        MaskCamera.Instance.SetCurrentTicketsSide(ticketsSideSecond.transform.GetChild(0).GetChild(0).gameObject, 0.3f);
    }
}
