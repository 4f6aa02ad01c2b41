using UnityEngine;

namespace corridor
{
    /// <summary>
    /// One of two tappable kids on the choice screen. The first pick wins and both kids are hidden
    /// 0.2 s later.
    /// </summary>
    public class ChooseCharacter : MonoBehaviour
    {
        [SerializeField] private bool liza;
        [SerializeField] private ChooseCharacter otherCharacter;

        /// <summary>
        /// Stays false until either kid reports a choice, so repeated taps or calls report only
        /// once.
        /// </summary>
        bool choice;

        // Start is called before the first frame update
        void Start()
        {
            if (liza) GetComponent<Animator>().Play("idle_2");
            else GetComponent<Animator>().Play("Baby_idle");
        }

        private void OnMouseDown()
        {
            if (!choice)
            {
                choice = true;
                otherCharacter.choice = true;
                CoridorController.Instance.ChooseCharacter(liza);
                // Invoke uses the method name as a string, so renaming CloseObject breaks this
                // call.
                Invoke("CloseObject", 0.2f);
            }
            
        }

        /// <summary>
        /// Same guarded path as a tap, but the caller decides which kid is reported.
        /// </summary>
        public void Choose(bool isLiza)
        {
            if (!choice)
            {
                choice = true;
                otherCharacter.choice = true;
                CoridorController.Instance.ChooseCharacter(isLiza);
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
