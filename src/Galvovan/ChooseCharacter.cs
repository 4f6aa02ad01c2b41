using UnityEngine;
using UnityEngine.EventSystems;
using OBTAVEL;

namespace Galvovan
{
    /// <summary>
    /// Two copies are linked through otherCharacter; picking either one hides both.
    /// </summary>
    public class ChooseCharacter :
    MonoBehaviour
    {
        [SerializeField]
        private bool liza;
        [SerializeField]
        ChooseCharacter otherCharacter;

        private bool choice;
        // Start is called before the first frame update
        void Start()
        {
            if (liza)
            {
                GetComponent<Animator>().Play("idle_2");
            }
            else
            {
                GetComponent<Animator>().Play("Baby_idle");
            }
        }

        /// <summary>
        /// The choice flag, set on both kids, makes a pick go through only once, whether it comes
        /// from a click or from Choose.
        /// </summary>
        void OnMouseDown()
        {
            if (!choice)
            {
                choice = true;
                otherCharacter.choice = true;
                CoridorController.instance.ChooseCharacter(liza);
                // The short delay gives the pick time to register before both characters are
                // hidden.
                Invoke("CloseObject", 0.2f);
            }
        }

        /// <summary>
        /// Same as a click, but the caller says which character is picked.
        /// </summary>
        public void Choose(bool isLiza)
        {
            if (!choice)
            {
                choice = true;
                otherCharacter.choice = true;
                CoridorController.instance.ChooseCharacter(isLiza);
                Invoke("CloseObject", 0.2f);
            }
        }

        void CloseObject()
        {
            gameObject.SetActive(false);
            otherCharacter.gameObject.SetActive(false);
        }
    }
}
