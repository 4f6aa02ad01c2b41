/*
 * A conveyor belt of three sprite segments that all move right each frame while canScroll is set.
 * A segment that passes rightOffset is moved to the left of the segment it wraps behind,
 * overlapped by wrapOverLap, so the belt seems endless. A looping belt sound plays while the loop
 * runs. SetOnTape puts a bag at the belt's height without changing its x.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TapeController : MonoBehaviour
{
    public float speed;
    public float rightOffset;
    public float wrapOverLap;
    public Transform[] elements;
    public Transform bagPosition;
    bool canScroll;
    float xElementBound;

    private void Awake()
    {
        // The first segment's sprite width is used for every segment.
        xElementBound = elements[0].GetComponent<SpriteRenderer>().sprite.bounds.size.x;
    }

    private void ElementsSwap()
    {
        if (elements[0].transform.position.x >= rightOffset)
        {
            // For example, with elements[1] at x = 2, a width of 4 and an overlap of 0.1,
            // elements[0] moves to x = -1.9. Because of the else-if chain, at most one segment
            // wraps per frame, and the wrap order is 0 behind 1, 1 behind 2 and 2 behind 0.
            elements[0].transform.position = new Vector2(elements[1].transform.position.x - xElementBound +
                wrapOverLap, elements[0].transform.position.y);
        }
        else if (elements[1].transform.position.x >= rightOffset)
        {
            // The y of elements[0] is used for every wrapped segment.
            elements[1].transform.position = new Vector2(elements[2].transform.position.x - xElementBound +
                wrapOverLap, elements[0].transform.position.y);
        }
        else if (elements[2].transform.position.x >= rightOffset)
        {
            elements[2].transform.position = new Vector2(elements[0].transform.position.x - xElementBound +
                wrapOverLap, elements[0].transform.position.y);
        }
    }

    public void SetOnTape(Transform bag)
    {
        bag.position = new Vector2(bag.position.x, bagPosition.position.y);
    }

    public void StartScroll()
    {
        canScroll = true;
        StartCoroutine(Scrollroutine());
    }

    public void StopScroll()
    {
        // The loop sees the flag on its next frame, exits and stops the belt sound.
        canScroll = false;
    }

    IEnumerator Scrollroutine()
    {
        OBTAVEL.AudioController.Play("tape_in_airport").Loop(true).Start();
        while (canScroll)
        {
            // The step follows each frame's time, so the belt keeps its speed at any frame rate.
            Vector2 moveVector = new Vector2(speed * Time.deltaTime, 0);
            // Wrapping before the move keeps a segment from being drawn past rightOffset for more
            // than one frame.
            ElementsSwap();
            for (int i = 0; i < elements.Length; i++)
            {
                elements[i].Translate(moveVector);
                
            }
            yield return null;
        }
        OBTAVEL.AudioController.StopSound("tape_in_airport", OBTAVEL.StreamGroup.FX);
    }
}
