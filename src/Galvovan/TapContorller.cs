/*
 * Makes the chosen kid jump on a Space press or a click on this object's collider. The choice is
 * read once in Start from CoridorController, so a later change does not switch which kid jumps.
 */
using UnityEngine;

namespace Galvovan
{
    public class TapContorller : MonoBehaviour
    {
        private bool isLiza;
        [SerializeField]
        private CorridorPlayer liza, malysh;
        // Start is called before the first frame update        
        void Start()
        {
            isLiza = CoridorController.instance.wasLizaChoosen;
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (isLiza)
                {
                    liza.Jump();
                }
                else
                {
                    malysh.Jump();
                }
            }
        }

        void OnMouseDown()
        {
            if (isLiza)
            {
                liza.Jump();
            }
            else
            {
                malysh.Jump();
            }
        }
    }
}
