/*
 * Plays a fixed, timed cutscene without input, then loads the main menu. A single coroutine drives
 * it: a Transform is tweened across the first background, and a fade swaps in the second
 * background. The Transform then walks in again while the characters jump and stop as a spot
 * scales up with a camera sound. Finally it is parented into a tilted photo frame with confetti
 * and new music. The Family helpers only forward animation calls to the Character array, which
 * needs at least seven entries.
 */
using System.Collections;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace s18
{
    public class s18AirportIndorPart5Corridor : MonoBehaviour
    {
        [SerializeField] private GameObject background;
        [SerializeField] private SpriteRenderer background2;
        [SerializeField] private Transform moveCharacter;
        [SerializeField] private Character[] character;
        [SerializeField] private Image fade;
        [SerializeField] private Transform spot;
        [SerializeField] private GameObject photoFrame;
        [SerializeField] private GameObject photoFrameBackground;
        [SerializeField] private GameObject wave;
        [SerializeField] private ParticleSystem confetti;

        private void Start()
        {
            StartCoroutine(Cutscene());
        }

        private void FamilyMove()
        {
            for (var i = 0; i < 7; i++)
            {
                character[i].Moving();
            }
        }

        private void FamilyStop()
        {
            for (var i = 0; i < 7; i++)
            {
                character[i].StopAnimation();
            }
        }

        /// <summary>
        /// Only entries 2 to 6 jump; the first two keep walking.
        /// </summary>
        private void FamilyJump()
        {
            for (var i = 2; i < 7; i++)
            {
                character[i].Jump();
            }
        }

        private IEnumerator Cutscene()
        {
            yield return null;
            FamilyMove();
            yield return moveCharacter
                .DOMoveX(15, 5)
                .SetEase(Ease.Linear)
                .WaitForCompletion();
            yield return Fader(1);
            background.SetActive(false);
            background2.gameObject.SetActive(true);
            yield return Fader(0);
            moveCharacter.position = new Vector3(-14f, -1.61f);
            // Not awaited. The 2.05 and 0.45 second waits below add up to this 2.5 second walk, so
            // the jump lands just before the walk ends and the stop with the camera sound comes at
            // its end.
            moveCharacter
                .DOMoveX(-2f, 2.5f)
                .SetEase(Ease.Linear);
            yield return new WaitForSeconds(2f + 0.05f);
            FamilyJump();
            yield return new WaitForSeconds(0.45f);
            AudioController.PlaySound("camera_sound");
            FamilyStop();
            yield return spot
                .DOScale(12, 0.3f)
                .SetEase(Ease.Linear)
                .WaitForCompletion();
            wave.gameObject.SetActive(false);
            confetti.Play();
            AudioController.Release(StreamGroup.MUSIC);
            AudioController.PlayMusic("pooches_melody_cut");
            spot.DOScale(0, 0.25f)
                .SetEase(Ease.Linear);
            photoFrame.SetActive(true);
            photoFrameBackground.SetActive(true);
            // Kills any tween still on the Transform before it is reparented into the frame at a
            // fixed local position; the frame is then tilted 10 degrees.
            moveCharacter.DOKill();
            moveCharacter.transform.parent = photoFrame.transform;
            moveCharacter.localPosition = new Vector3(1.425f, -0.62f, 0f);
            photoFrame.transform.rotation = Quaternion.Euler(0, 0, 10f);
            yield return new WaitForSeconds(10f);
            SceneLoader.SwitchToScene(Scenes.MainMenu);
        }

        /// <summary>
        /// Starts a 0.5 second linear fade to the given alpha and returns a matching wait, so
        /// yielding on it resumes as the fade ends.
        /// </summary>
        private WaitForSeconds Fader(float value)
        {
            fade.DOFade(value, 0.5f).SetEase(Ease.Linear);
            return new WaitForSeconds(0.5f);
        }
    }
}
