/*
 * Snaps each garbage item that enters the sofa's trigger onto one of the sofa's child slots,
 * picked at random among slots not yet used, and stops that item from being dragged again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GarbageSofa : MonoBehaviour
{
    int positionsIndex;
    List<int> placedAt;

    private void Awake()
    {
        placedAt = new List<int>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Garbage"))
        {
            collision.GetComponent<MovingBase>().isInteractible = false;
            // The first item takes slot 0 because positionsIndex starts there; each later item
            // redraws from slots 0 to 6 until it finds an unused one.
            while (placedAt.Contains(positionsIndex))
            {
                positionsIndex = Random.Range(0, 7);
            }
            placedAt.Add(positionsIndex);
            collision.GetComponent<SpriteRenderer>().sortingOrder = 2;
            collision.transform.position = transform.GetChild(positionsIndex).position;
        }
    }
}
