/*
 * Toggles a drawer, on each click, between its starting local position (captured in Start) and a
 * fixed open position.
 */
using UnityEngine;

public class Nightstand : MonoBehaviour
{
   public Transform drawer;
   private bool open;
   private Vector3 starPosition;

   private void Start()
   {
      starPosition = drawer.localPosition;
   }

   private void OnMouseDown()
   {
      if (!open)
      {
         open = true;
         drawer.localPosition = new Vector2(0.225f, 0.439f);
      }
      else
      {
         open = false;
         drawer.localPosition = starPosition;
      }
   }
}
