/*
 * Runs a corridor mini-game. After a character pick, a dialog plays, then a side-scrolling race
 * runs through four rooms going left, a mid dialog follows, and the race runs back through the
 * rooms going right to a finish. The pick objects start it through the static Instance. Coroutines
 * chain the dialogs, fades and race starts, while Update scrolls the race Transform and polls one
 * end check chosen by stage and isReverve. Each check compares race x with a threshold from the
 * aspect-specific table and advances stage. A fade callback then moves race to the next room's
 * start and re-ranks the runners.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace corridor
{
    public class CoridorController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. The pick-character objects reach ChooseCharacter through it, so if a scene
        /// holds several controllers, the last one to wake wins.
        /// </summary>
        public static CoridorController Instance;

        /// <summary>
        /// Set only inside the ChooseCharacter fade callback. It decides which runner gets player
        /// control and the indicator; the other one runs on AI.
        /// </summary>
        public bool isLizaChoosen;

        public Camera mainCamera;

        public Image fader;
        public GameObject runnerCharacters;
        public GameObject firstDialogCharacters;
        [SerializeField] private SkeletonUtilityEyeConstraint lizaEyes;
        [SerializeField] private SkeletonAnimation finger;

        /// <summary>
        /// True while running back toward the start. It flips both the scroll direction in
        /// RaceScrolling and which set of end checks Update polls. It is set inside RunnerStart,
        /// not when the mid dialog begins.
        /// </summary>
        public bool isReverve;

        /// <summary>
        /// Current room. Each end check moves it on as soon as its threshold is crossed, so a check
        /// fires once per room even though it is polled every frame.
        /// </summary>
        private CorridorRoom stage;

        [Header("FirstDialog")] public Animator lizaFD;
        public Animator malyshFD;

        [Header("Runner")] public PlayerController liza;
        public PlayerController malysh;
        public RectTransform go;
        public Transform race;
        /// <summary>
        /// Gates RaceScrolling. It is cleared when a room ends and set again by the fade callback
        /// after race has been repositioned.
        /// </summary>
        public bool isRaceMovingAllowed;

        public float raceSpeed = 1;
        private float tapTipTimer;

        /// <summary>
        /// Race x thresholds for each aspect ratio. Entries 0 to 3 end the four rooms going left,
        /// where race must fall below them. Entries 4 to 7 end them going right, where race must
        /// rise above them, and they are used from room four back to room one.
        /// </summary>
        private float[] lvlEndPos4_3 = {-65f, -159f, -255.3f, -315.3f, -292.5f, -190f, -131.3f, 0};

        private float[] lvlEndPos16_9 = {-62.8f, -159f, -253.2f, -315.3f, -292.5f, -190f, -131.3f, 0};

        private float[] lvlEndPos2_1 = {-61.7f, -158f, -252f, -315.3f, -293.7f, -190f, -133f, 0};

        /// <summary>
        /// After Awake this refers to one of the three tables above; it is never written again.
        /// </summary>
        private float[] currentLvlEndPos;

        /// <summary>
        /// Direction vectors for Transform.Translate. Left makes race x decrease, which matches the
        /// falling forward thresholds.
        /// </summary>
        private Vector2 left;
        private Vector2 right;

        /// <summary>
        /// Cached so that repeated yields reuse the same wait objects.
        /// </summary>
        private WaitForSeconds wait05sec = new WaitForSeconds(.5f);
        private WaitForSeconds wait1sec = new WaitForSeconds(1);
        private WaitForSeconds wait2sec = new WaitForSeconds(2f);

        public GameObject choosFader;
        
        /// <summary>
        /// Holds only the most recently started talk coroutine. RunnerStart stops it and releases
        /// the voice stream, so a dialog line cannot keep playing into the race.
        /// </summary>
        Coroutine phraseRoutine;

        private void Awake()
        {
            Instance = this;

            left = new Vector2(-1, 0);
            right = new Vector2(1, 0);


            // Any aspect other than 4:3 and 16:9, including 18:9, uses the 2:1 table.
            switch (Galvovan.CameraAspectBehaviour.MainCameraAspect(mainCamera))
            {
                case Galvovan.AspectRation.aspect4_3:
                {
                    currentLvlEndPos = lvlEndPos4_3;
                    break;
                }
                case Galvovan.AspectRation.aspect16_9:
                {
                    currentLvlEndPos = lvlEndPos16_9;
                    break;
                }
                case Galvovan.AspectRation.aspect18_9:
                {
                    currentLvlEndPos = lvlEndPos2_1;
                    break;
                }
                default:
                {
                    currentLvlEndPos = lvlEndPos2_1;
                    break;
                }
            }
        }


        // Start is called before the first frame update
        void Start()
        {
            // Skips restarting the lounge loop when it is already playing, so the music continues
            // without a restart.
            if (!AudioController.IsSoundPlaying("Kid lounge 4 Loop"))
            {
                AudioController.Release(StreamGroup.MUSIC);
                AudioController.PlayMusic("Kid lounge 4 Loop");
            }

            // Loads the finger skeleton data now, before the tap tip is first shown.
            finger.skeletonDataAsset.GetSkeletonData(false);

            startTip = StartCoroutine(StartTiproutine());
        }

        
        Coroutine startTip;

        /// <summary>
        /// After two seconds, plays the prompt voice line and repeats it each time the line ends
        /// plus five seconds. It loops until ChooseCharacter stops it through startTip.
        /// </summary>
        IEnumerator StartTiproutine()
        {
            yield return wait2sec;
            while (true)
            {
                // PlaySound's return value is used as the line's duration, both here and in
                // SayPhrase.
                yield return new WaitForSeconds(AudioController.PlaySound("lz-14", StreamGroup.VOICE)+5);
            }
        }

        /// <summary>
        /// Called from the character-pick fade callback after isLizaChoosen is set, so the
        /// indicator goes to the chosen runner.
        /// </summary>
        void GameStart()
        {
            StartCoroutine(FirstDialog());

            stage = CorridorRoom.First;

            if (isLizaChoosen)
            {
                liza.ActiveIndicator(true);
            }
            else
            {
                malysh.ActiveIndicator(true);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (isRaceMovingAllowed)
            {
                RaceScrolling();
            }

            // Each branch covers four stages. A forward run that has reached End matches no
            // forward case, so nothing fires during the mid dialog until RunnerStart sets
            // isReverve.
            if (isReverve)
            {
                switch (stage)
                {
                    case CorridorRoom.First:
                        FirstRoomEndCheckReverse();
                        break;
                    case CorridorRoom.Second:
                        SecondRoomEndCheckReverse();
                        break;
                    case CorridorRoom.Third:
                        ThirdRoomEndCheckReverse();
                        break;
                    case CorridorRoom.End:
                        FourthRoomEndCheckReverse();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (stage)
                {
                    case CorridorRoom.First:
                        FirstRoomEndCheck();
                        break;
                    case CorridorRoom.Second:
                        SecondRoomEndCheck();
                        break;
                    case CorridorRoom.Third:
                        ThirdRoomEndCheck();
                        break;
                    case CorridorRoom.Fourth:
                        FourthRoomEndCheck();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Phrases alternate between the two animators. Each yield waits exactly the returned clip
        /// length, so the lines play back to back. After the last line the eye constraint is
        /// switched off and the fade swaps to the runner scene.
        /// </summary>
        IEnumerator FirstDialog()
        {
            mainCamera.orthographicSize = 3f;

            yield return wait05sec;

            yield return new WaitForSeconds(SayPhrase(malyshFD, "ms-3"));
            yield return new WaitForSeconds(SayPhrase(lizaFD, "lz-15"));
            yield return new WaitForSeconds(SayPhrase(malyshFD, "ms-4"));
            yield return new WaitForSeconds(SayPhrase(lizaFD, "lz-16"));
            yield return new WaitForSeconds(SayPhrase(malyshFD, "ms-5") + 0.2f);
            
            lizaEyes.enabled = false;

            // A fade with a null delay starts on the next frame and is black 0.5 seconds later,
            // when PrepareRunner swaps the character sets. The wait1sec below lets the fade-out
            // finish before the start sequence.
            Fade(null, () => { PrepareRunner(); });

            yield return wait1sec;

            StartCoroutine(RunnerStart(false));
        }


        void PrepareRunner()
        {
            ResetCamera();
            firstDialogCharacters.SetActive(false);
            runnerCharacters.SetActive(true);
        }

        /// <summary>
        /// Shared by the forward and return races. It grows the start sign, sets the direction,
        /// switches music, hands one runner to the player and the other to AI, unlocks scrolling
        /// and shrinks the sign. Only the forward race shows the tap tip, two seconds later.
        /// </summary>
        IEnumerator RunnerStart(bool reverse)
        {
            yield return wait05sec;

            go.DOScale(1, 0.5f);

            yield return wait05sec;

            isReverve = reverse;

            RunnerMusicStart();

            if (phraseRoutine!=null)
            {
                StopCoroutine(phraseRoutine);
                AudioController.Release(StreamGroup.VOICE);
            }

            if (isLizaChoosen)
            {
                liza.Moving();
                malysh.MovingWithAI();
            }
            else
            {
                liza.MovingWithAI();
                malysh.Moving();
            }

            isRaceMovingAllowed = true;

            go.DOScale(0, 0.5f);
            if (reverse == false)
            {
                yield return wait2sec;
                ShowTapTip(true);
            }
        }

        private void RunnerMusicStart()
        {
            AudioController.Release(StreamGroup.MUSIC);
            AudioController.PlayMusic("Kids melody 22 Loop");
        }

        void DialogMusicStart()
        {
            AudioController.Release(StreamGroup.MUSIC);
            AudioController.PlayMusic("Kid lounge 4 Loop");
        }

        /// <summary>
        /// Example with the 4:3 table and raceSpeed 1: race passes below -65, scrolling stops and
        /// both runners move forward on their own. Two seconds later the fade goes black and race
        /// jumps to -136.17, so room two lasts until -159, about 22.8 units of scrolling.
        /// </summary>
        void FirstRoomEndCheck()
        {
            if (stage != CorridorRoom.First) return;
            if (race.transform.position.x < currentLvlEndPos[0])
            {
                stage = CorridorRoom.Second;
                isRaceMovingAllowed = false;
                MoveForward();

                Fade(wait2sec, () =>
                {
                    PrepareSecondRoom();
                    StartSecondRoom();
                });
            }
        }

        /// <summary>
        /// Runs inside the fade while the screen is black. SetWinPosition stops the runners and
        /// places the leader, then race moves to the second room's start x.
        /// </summary>
        private void PrepareSecondRoom()
        {
            isRaceMovingAllowed = true;
            SetWinPosition();
            race.transform.position = new Vector3(-136.17f, race.transform.position.y, race.transform.position.z);
        }

        private void StartSecondRoom()
        {
            isRaceMovingAllowed = true;
        }

        /// <summary>
        /// Same pattern as FirstRoomEndCheck, using threshold entry 1 and the third room's start x.
        /// </summary>
        void SecondRoomEndCheck()
        {
            if (stage != CorridorRoom.Second) return;
            if (race.transform.position.x < currentLvlEndPos[1])
            {
                stage = CorridorRoom.Third;
                isRaceMovingAllowed = false;
                MoveForward();

                Fade(wait2sec, () =>
                {
                    PrepareThirdRoom();
                    StartThirdRoom();
                });
            }
        }


        private void PrepareThirdRoom()
        {
            isRaceMovingAllowed = true;
            SetWinPosition();
            race.transform.position = new Vector3(-189.2f, race.transform.position.y, race.transform.position.z);
        }

        private void StartThirdRoom()
        {
            isRaceMovingAllowed = true;
        }

        void ThirdRoomEndCheck()
        {
            if (stage != CorridorRoom.Third) return;
            if (race.transform.position.x < currentLvlEndPos[2])
            {
                stage = CorridorRoom.Fourth;
                isRaceMovingAllowed = false;
                MoveForward();

                Fade(wait2sec, () =>
                {
                    PrepareFourthRoom();
                    StartFourthRoom();
                });
            }
        }

        private void PrepareFourthRoom()
        {
            isRaceMovingAllowed = true;
            SetWinPosition();
            race.transform.position = new Vector3(-297.1f, race.transform.position.y, race.transform.position.z);
        }

        private void StartFourthRoom()
        {
            isRaceMovingAllowed = true;
        }


        /// <summary>
        /// Last forward room. Instead of a new room, the fade opens the mid dialog and the lounge
        /// music after only half a second. Stage End then waits for the reverse checks.
        /// </summary>
        void FourthRoomEndCheck()
        {
            if (stage != CorridorRoom.Fourth) return;
            if (race.transform.position.x < currentLvlEndPos[3])
            {
                stage = CorridorRoom.End;
                isRaceMovingAllowed = false;
                MoveForward();

                Fade(wait05sec, () =>
                {
                    HalfFinishDialog();
                    DialogMusicStart();
                });
            }
        }

        /// <summary>
        /// Final reverse room: crossing entry 7 (x above 0) ends the game. The fade callback stores
        /// completion in PlayerPrefs and in the buffer, then records the winner: a higher position
        /// index wins and a tie counts as Liza's win. Finally it shows the finish panel.
        /// </summary>
        void FirstRoomEndCheckReverse()
        {
            if (stage == CorridorRoom.First)
            {
                if (race.transform.position.x > currentLvlEndPos[7])
                {
                    stage = CorridorRoom.Finish;
                    isRaceMovingAllowed = false;
                    MoveForward();
                    Fade(wait2sec, () =>
                    {
                        PlayerPrefs.SetInt("isThirdMinigameCompleted", 1);
                        BufferManager.SetVar(BufferVars.isThirdMinigameCompleted, true);
                        // Save writes the prefs immediately, so completion persists even if the
                        // app quits.
                        PlayerPrefs.Save();

                        int liza_rank = liza.GetPositionIndex();
                        int malysh_rank = malysh.GetPositionIndex();

                        if (liza_rank > malysh_rank)
                        {
                            BufferManager.SetVar(BufferVars.isLizaWinner, true);
                        }
                        else if (malysh_rank > liza_rank)
                        {
                            BufferManager.SetVar(BufferVars.isLizaWinner, false);
                        }
                        else
                        {
                            BufferManager.SetVar(BufferVars.isLizaWinner, true);
                        }

                        BufferManager.SetVar(BufferVars.runnerEnd, true);
                        AudioController.Release(StreamGroup.FX);
                        FinishPanel.instance.Show();
                    });
                }
            }
        }

        void PrepareSecondRoomReverse()
        {
            isRaceMovingAllowed = true;
            SetWinPosition();
            race.transform.position = new Vector3(-61.8f, race.transform.position.y, race.transform.position.z);
        }

        /// <summary>
        /// Each reverse check steps stage down one room and sets race to the x where that room's
        /// return leg starts. For example, entry 6 (-131.3) leads to room one starting at -61.8,
        /// which must then climb above 0.
        /// </summary>
        void SecondRoomEndCheckReverse()
        {
            if (stage == CorridorRoom.Second)
            {
                if (race.transform.position.x > currentLvlEndPos[6])
                {
                    stage = CorridorRoom.First;
                    isRaceMovingAllowed = false;
                    MoveForward();

                    Fade(wait2sec, () =>
                    {
                        PrepareSecondRoomReverse();
                        isRaceMovingAllowed = true;
                    });
                }
            }
        }

        void PrepareThirdRoomReverse()
        {
            isRaceMovingAllowed = true;
            SetWinPosition();
            race.transform.position = new Vector3(-154.5f, race.transform.position.y, race.transform.position.z);
        }

        void ThirdRoomEndCheckReverse()
        {
            if (stage == CorridorRoom.Third)
            {
                if (race.transform.position.x > currentLvlEndPos[5])
                {
                    stage = CorridorRoom.Second;
                    isRaceMovingAllowed = false;
                    MoveForward();

                    Fade(wait2sec, () =>
                    {
                        PrepareThirdRoomReverse();
                        isRaceMovingAllowed = true;
                    });
                }
            }
        }

        void PrepareFourthRoomReverse()
        {
            isRaceMovingAllowed = true;
            SetWinPosition();
            race.transform.position = new Vector3(-252.6f, race.transform.position.y, race.transform.position.z);
        }

        /// <summary>
        /// The reverse run starts from stage End. Crossing entry 4 (-292.5 in the 4:3 table) moves
        /// to Third and resets race to -252.6, whose next threshold is entry 5, -190.
        /// </summary>
        void FourthRoomEndCheckReverse()
        {
            if (stage == CorridorRoom.End)
            {
                if (race.transform.position.x > currentLvlEndPos[4])
                {
                    stage = CorridorRoom.Third;
                    isRaceMovingAllowed = false;
                    MoveForward();

                    Fade(wait2sec, () =>
                    {
                        PrepareFourthRoomReverse();
                        isRaceMovingAllowed = true;
                    });
                }
            }
        }



        /// <summary>
        /// The camera returns to the center at size 3.5 for the dialog. The leader speaks first,
        /// and a tie goes to Liza because the comparison is &gt;=.
        /// </summary>
        void HalfFinishDialog()
        {
            mainCamera.transform.position = new Vector3(0, 0, -10);
            mainCamera.orthographicSize = 3.5f;

            firstDialogCharacters.SetActive(true);
            runnerCharacters.SetActive(false);

            bool isLizaFirst = liza.GetPositionIndex() >= malysh.GetPositionIndex() ? true : false;

            StartCoroutine(HalfFinishDialogCoroutine(isLizaFirst));
        }

        /// <summary>
        /// The two speaking orders use different lines. After the fourth line, the fade prepares
        /// the return race and RunnerStart(true) runs one second later.
        /// </summary>
        IEnumerator HalfFinishDialogCoroutine(bool isLizaFirst)
        {
            ShowTapTip(false);

            yield return wait1sec;

            if (isLizaFirst)
            {
                yield return new WaitForSeconds(SayPhrase(lizaFD, "lz-18"));
                yield return new WaitForSeconds(SayPhrase(malyshFD, "ms-6"));
                yield return new WaitForSeconds(SayPhrase(lizaFD, "lz-19"));
                yield return new WaitForSeconds(SayPhrase(malyshFD, "ms-5"));
            }
            else
            {
                yield return new WaitForSeconds(SayPhrase(malyshFD, "ms-7"));
                yield return new WaitForSeconds(SayPhrase(lizaFD, "lz-20"));
                yield return new WaitForSeconds(SayPhrase(malyshFD, "ms-8"));
                yield return new WaitForSeconds(SayPhrase(lizaFD, "lz-21"));
            }

            Fade(null, () =>
            {
                PrepareReverseRunner();
            });

            yield return wait1sec;

            StartCoroutine(RunnerStart(true));
        }

        /// <summary>
        /// Mirrors the tap tip by anchoring its parent to the right edge and negating the
        /// horizontal offset. It then ranks the runners and turns them round before resetting the
        /// camera.
        /// </summary>
        private void PrepareReverseRunner()
        {
            Alignment align = finger.transform.parent.GetComponent<Alignment>();
            align.hAlign = Alignment.hAlignment.RIGHT;
            align.xOffset = -align.xOffset;
            align.SetAlignment();
            SetWinPosition();
            liza.PrepareReverse();
            malysh.PrepareReverse();
            ResetCamera();
            firstDialogCharacters.SetActive(false);
            runnerCharacters.SetActive(true);
        }

        /// <summary>
        /// Runners keep advancing on their own while the race is stopped between rooms, until
        /// SetWinPosition stops them.
        /// </summary>
        void MoveForward()
        {
            liza.MoveForward(raceSpeed);
            malysh.MoveForward(raceSpeed);
        }

        /// <summary>
        /// A higher GetPositionIndex means the runner is ahead. That runner takes the lead spot and
        /// the other the losing spot; on a tie, both take the losing spot.
        /// </summary>
        void SetWinPosition()
        {
            liza.StopMovingForward();
            malysh.StopMovingForward();

            int liza_rank = liza.GetPositionIndex();
            int malysh_rank = malysh.GetPositionIndex();

            if (liza_rank > malysh_rank)
            {
                liza.MoveToLeadPosition();
                malysh.MoveToLosePosition();
            }
            else if (malysh_rank > liza_rank)
            {
                liza.MoveToLosePosition();
                malysh.MoveToLeadPosition();
            }
            else
            {
                liza.MoveToLosePosition();
                malysh.MoveToLosePosition();
            }
        }


        /// <summary>
        /// Turns on the talk animation, plays the clip and schedules the animation off after the
        /// clip length. It returns that length so callers can wait for it.
        /// </summary>
        float SayPhrase(Animator animator, string audioName)
        {
            animator.SetBool("TalkBool", true);
            float waitTime = AudioController.PlaySound(audioName, StreamGroup.VOICE);

             phraseRoutine = StartCoroutine(SayPhraseroutine(animator, waitTime));

            return waitTime;
        }

        IEnumerator SayPhraseroutine(Animator animator, float audioTime)
        {
            yield return new WaitForSeconds(audioTime);
            animator.SetBool("TalkBool", false);
        }

        /// <summary>
        /// Runs every frame while allowed, moving raceSpeed units per second along the chosen
        /// direction.
        /// </summary>
        private void RaceScrolling()
        {
            if (isReverve)
            {
                race.Translate(right * raceSpeed * Time.deltaTime);
            }
            else
            {
                race.Translate(left * raceSpeed * Time.deltaTime);
            }
        }

        private void Fade(YieldInstruction fadeDelay, System.Action callback = null)
        {
            StartCoroutine(Faderoutine(fadeDelay, callback));
        }

        /// <summary>
        /// A null delay still yields one frame. The fader reaches opaque in 0.5 seconds and the
        /// callback runs while the screen is fully black; the fade back out is not waited on.
        /// </summary>
        private IEnumerator Faderoutine(YieldInstruction fadeDelay, System.Action callback = null)
        {
            yield return fadeDelay;
            fader.DOFade(1, 0.5f);
            yield return wait05sec;
            if (callback != null) callback();
            fader.DOFade(0, 0.5f);
        }


        public void ResetCamera()
        {
            mainCamera.transform.position = new Vector3(0, 0, -10);
            mainCamera.orthographicSize = 5;
        }

        /// <summary>
        /// Entry point from the character objects. It plays the click, cuts off the prompt voice
        /// and its repeat loop, then during the fade hides the pick screen, shows the dialog
        /// characters and starts the game.
        /// </summary>
        public void ChooseCharacter(bool isLiza)
        {
            AudioController.PlaySound("Button - Click", StreamGroup.FX);
            AudioController.Release(StreamGroup.VOICE);

            if (startTip != null)
            {
                StopCoroutine(startTip);
            }

            Fade(null, () =>
            {
                choosFader.SetActive(false);
                firstDialogCharacters.SetActive(true);

                isLizaChoosen = isLiza;
                GameStart();
            });
        }

        public void ShowTapTip(bool isShow)
        {
            if (isShow == true)
            {
                finger.gameObject.SetActive(true);
            }
            else
            {
                finger.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Removes the runnerEnd flag that the reverse finish sets.
        /// </summary>
        public void ClearBuffer()
        {
            BufferManager.RemoveVar(BufferVars.runnerEnd);
        }
    }
}
