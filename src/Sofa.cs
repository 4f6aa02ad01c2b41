/*
 * Opens the sofa once on click: it sets FindThings' isSofaOpened, disables its own collider so
 * later clicks do nothing, hides both closed sprites and shows the right opened sprite.
 */
using UnityEngine;

public class Sofa : MonoBehaviour
{
    public SpriteRenderer leftClosed;
     public SpriteRenderer rightClosed;
     public SpriteRenderer leftOpened;
     public SpriteRenderer rightOpened;

     private void OnMouseDown()
     {
         FindThings.instance.isSofaOpened = true;
         GetComponent<BoxCollider2D>().enabled = false;
         leftClosed.enabled = false;
         rightClosed.enabled = false;
         rightOpened.enabled = true;
     }

}
