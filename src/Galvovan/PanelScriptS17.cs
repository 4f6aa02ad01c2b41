/*
 * Shows which bags were found. FoundBag enables the tick sprite at the bag's zero-based index in
 * ticks, and instance is set in Start.
 */
using UnityEngine;

namespace Galvovan
{
    public class PanelScriptS17 : MonoBehaviour
    {
        public static PanelScriptS17 instance;
        [SerializeField]
        private SpriteRenderer[] ticks;

        void Start()
        {
            instance = this;
            GetComponent<OBTAVEL.Alignment>().SetAlignment();
        }

        public void FoundBag(int numberBag)
        {
            ticks[numberBag].enabled = true;
        }
    }
}
