/*
 * Makes the baggage items tied to a bag colour start glowing. Each item is assigned in the
 * Inspector.
 */
using UnityEngine;

namespace Galvovan
{
    public class HelperScaner : MonoBehaviour
    {
        [SerializeField]
        private BaggageThingMovable razor, magazine, hat, cap, alarm, glasses, cameraThing, tedy, wallet, doll, book;

        public void StartGlow(BagColor color)
        {
            // Each colour lights a fixed set of items: two for most colours, but only tedy for
            // Green. Some items are shared: alarm by Black, LightBlue and Red, razor by Orange and
            // Yellow, and cameraThing by Blue and Red. A colour with no case lights nothing.
            switch (color)
            {
                case BagColor.Black:
                    glasses.StartGrow();
                    alarm.StartGrow();
                    break;
                case BagColor.Blue:
                    cameraThing.StartGrow();
                    cap.StartGrow();
                    break;
                case BagColor.Green:
                    tedy.StartGrow();
                    break;
                case BagColor.LightBlue:
                    doll.StartGrow();
                    alarm.StartGrow();
                    break;
                case BagColor.Orange:
                    wallet.StartGrow();
                    razor.StartGrow();
                    break;
                case BagColor.Red:
                    alarm.StartGrow();
                    cameraThing.StartGrow();
                    break;
                case BagColor.Violet:
                    book.StartGrow();
                    magazine.StartGrow();
                    break;
                case BagColor.Yellow:
                    hat.StartGrow();
                    razor.StartGrow();
                    break;
            }
        }
    }
}
