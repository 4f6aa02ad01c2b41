using OBTAVEL;
using UnityEngine;

namespace Galvovan
{
    public class ParticlePlay : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem[] particles;

        /// <summary>
        /// Set in Start; calls made before that find Instance null.
        /// </summary>
        public static ParticlePlay Instance;
        // Start is called before the first frame update
        void Start()
        {
            Instance = this;
        }

        /// <summary>
        /// Uses the first particle system that is not playing, or the last one when all are busy,
        /// moves it to the position, and plays the firework sound once.
        /// </summary>
        public void Play(Vector3 position)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (!particles[i].isPlaying || i == particles.Length - 1)
                {
                    particles[i].transform.position = position;
                    particles[i].Play();
                    AudioController.PlaySound("Firework_when_select_correct_item");
                    return;
                }
            }
        }
    }
}
