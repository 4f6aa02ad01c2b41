/*
 * Holds one finger hint through a static Instance that is set in Start, so callers must not use it
 * before then. Tap builds a tap hint with -1 loops, and FingerDragAndDrop builds one drag. Each
 * replaces the stored hint, and Hide stops the stored hint only while it is playing.
 */
using UnityEngine;
using OBTAVEL_Tutorials;

namespace Galvovan
{
    public class FingerHelper : MonoBehaviour
    {
        private FingerTutorial finger;
        public static FingerHelper Instance;
        // Start is called before the first frame update
        void Start()
        {
            Instance = this;
            FingerManager.Init();
        }

        public void Tap(Vector3 position)
        {
            finger = new FingerTutorial(new Tap(position).SetLoops(-1));
            finger.Play();
        }

        public void Hide()
        {
            if (finger != null && finger.IsPlaying)
            {
                finger.Hide();
            }
        }

        public void FingerDragAndDrop(Vector3 start, Vector3 end, float time = 1)
        {
            finger = new FingerTutorial(new DragNDrop(start, end, time));
            finger.Play();
        }
    }
}
