/*
 * Runs a two-character race scene: a character choice opens a dialog, then a race through four
 * sections, a midpoint dialog, and the same sections run back before completion is saved and the
 * choosing screen loads. The race is staged by moving the race transform sideways every frame in
 * Update. End checks compare its x with fixed thresholds. Crossing one stops scrolling, sends both
 * runners forward, and under a fade moves race and runners to the next section. The stage field
 * and isReverve together pick the check that runs, and runnerPositionIndex on each CorridorPlayer
 * carries the standing between sections.
 */
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Basement;
using OBTAVEL.SceneManagement;
using Spine.Unity.Modules;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoridorController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened controller.
    /// </summary>
    public static CoridorController instance;
    /// <summary>
    /// Stored by ChooseCharacter; PrepareRunner reads it to decide which runner gets
    /// isSelfControllActivated.
    /// </summary>
    public bool wasLizaChoosen;

    public Camera mainCamera;
    public Image fader;

    public GameObject runnerCharacters;
    public GameObject firstDialogCharacters;
    public GameObject secondDialogCharacters;

    /// <summary>
    /// False for the outbound run and true for the return run. It is set only in RunnerStart, after
    /// the start marker, so the Update switch keeps using its forward checks until then.
    /// </summary>
    public bool isReverve = false;

    /// <summary>
    /// Holds only the TalkBool reset scheduled by the latest SayPhrase call; StartMoving and
    /// StopMoving kill it.
    /// </summary>
    private Tween phraseTween;

    #region FirstDialog
    /// <summary>
    /// FirstDialog reads entries 0 to 2 of both arrays, so each needs at least three elements,
    /// paired by index as camera position and orthographic size.
    /// </summary>
    [Header("FirstDialog")]
    public Vector3[] cameraDialogPositions;
    public float[] cameraDialogOrtho;
    public Animator lizaFD;
    public Animator malyshFD;
    #endregion

    #region Runner
    [Header("Runner")]
    public CorridorPlayer liza;
    public CorridorPlayer malysh;

    /// <summary>
    /// Used both as the scroll speed of race in units per second and as the speed handed to each
    /// player's MoveForward.
    /// </summary>
    public float raceSpeed = 1f;

    public GameObject buttons;

    public RectTransform go;

    public Transform race;

    /// <summary>
    /// While false, RaceScrolling leaves race still; every section end clears it and the following
    /// setup steps set it again.
    /// </summary>
    public bool isRaceMovingAllowed;

    /// <summary>
    /// PrepareReverseRunner overwrites these four positions with the reversed ones, so after the
    /// midpoint dialog every room and corridor placement uses the reversed layout.
    /// </summary>
    public Vector2 lizaRoomPosition;
    public Vector2 malyshRoomPosition;

    public Vector2 lizaCorridorPosition;
    public Vector2 malyshCorridorPosition;

    #region ReversedLinePositions
    [Header("ReversedLinePositions")]
    public Vector2 lizaReversedRoomPosition;
    public Vector2 malyshReversedRoomPosition;

    public Vector2 lizaReversedCorridorPosition;
    public Vector2 malyshReversedCorridorPosition;
    #endregion

    #endregion

    #region Waits
    /// <summary>
    /// Cached so the coroutines reuse one instruction per wait; the extra 0.01 s lets the 0.5 s
    /// fader and scale tweens finish before the code that follows them.
    /// </summary>
    private WaitForSeconds wait05sec = new WaitForSeconds(0.5f + 0.01f);
    private WaitForSeconds wait1sec = new WaitForSeconds(1f);
    private WaitForSeconds wait2sec = new WaitForSeconds(2f);
    #endregion

    private CorridorRoom stage;

    public GameObject choosFader;

    [SerializeField]
    private GameObject tapController;

    [SerializeField]
    private SkeletonUtilityEyeConstraint lizaEyes;

    /// <summary>
    /// Registers the static instance and sets the lounge music to half volume; the IsSoundPlaying
    /// check keeps a loop that is already playing from being restarted.
    /// </summary>
    private void Awake()
    {
        instance = this;
        AudioController.SetMusicVolume(0.5f);

        if (!AudioController.IsSoundPlaying("Kid lounge 4 Loop", StreamGroup.MUSIC))
            AudioController.PlayMusic("Kid lounge 4 Loop");
    }

    /// <summary>
    /// FirstDialog runs up to its first yield before stage is set to First, so the stage is ready
    /// when Update next runs.
    /// </summary>
    private void GameStart()
    {
        StartCoroutine(FirstDialog());
        stage = CorridorRoom.First;
    }

    /// <summary>
    /// Each frame scrolls the race first, then runs the end check for the current stage. On the
    /// return run the fourth room is matched by End rather than Fourth, because the outbound run
    /// finishes with stage End and the return run begins from there.
    /// </summary>
    private void Update()
    {
        RaceScrolling();

        if (!isReverve)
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
        else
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
    }

    /// <summary>
    /// Each WaitForSeconds waits the full length of the clip SayPhrase just started, so lines play
    /// back to back and the camera cuts fall between them.
    /// </summary>
    private IEnumerator FirstDialog()//Основной диалог (в дме)
    {
        mainCamera.transform.position = cameraDialogPositions[0];
        mainCamera.orthographicSize = cameraDialogOrtho[0];

        yield return wait05sec;

        yield return new WaitForSeconds(SayPhrase(malyshFD, "ms-3"));

        yield return new WaitForSeconds(SayPhrase(lizaFD, "lz-15"));
        mainCamera.transform.position = cameraDialogPositions[1];
        mainCamera.orthographicSize = cameraDialogOrtho[1];

        yield return new WaitForSeconds(SayPhrase(malyshFD, "ms-4"));

        mainCamera.transform.position = cameraDialogPositions[2];
        mainCamera.orthographicSize = cameraDialogOrtho[2];
        yield return new WaitForSeconds(SayPhrase(lizaFD, "lz-16"));


        mainCamera.transform.position = cameraDialogPositions[0];
        mainCamera.orthographicSize = cameraDialogOrtho[0];

        // The 0.2 s pad leaves a short pause after the last line before the fade begins.
        yield return new WaitForSeconds(SayPhrase(malyshFD, "ms-5") + 0.2f);

        // With a null delay the fade yields one frame, then covers the screen for 0.51 s before
        // running PrepareRunner, so the 1 s wait below lets the runners be set up before
        // RunnerStart begins.
        Fade(null, () => { PrepareRunner(); });
        yield return wait1sec;
        StartCoroutine(RunnerStart(false));
    }

    /// <summary>
    /// Resets the camera and swaps the dialog characters for the runners; the character that was
    /// not chosen is switched to isSelfControllActivated.
    /// </summary>
    private void PrepareRunner()
    {
        ResetCamera();

        if (wasLizaChoosen)
            malysh.isSelfControllActivated = true;
        else
            liza.isSelfControllActivated = true;

        firstDialogCharacters.SetActive(false);
        runnerCharacters.SetActive(true);
        buttons.SetActive(true);
    }

    /// <summary>
    /// Plays the starting line, scales the go marker up, and only then applies the direction flag
    /// and turns on music, tapping, jumps and scrolling before scaling the marker away. The line is
    /// spoken through liza's animator in both directions.
    /// </summary>
    private IEnumerator RunnerStart(bool reverse)//переход в мимигру 
    {
        yield return wait05sec;
        yield return new WaitForSeconds(SayPhrase(liza.thisAnimator, "lz-17"));

        go.DOScale(1f, .5f);
        yield return wait05sec;

        isReverve = reverse;

        RunnerMusicStart();
        tapController.SetActive(true);
        JumpsAllow(true);
        StartMoving();

        go.DOScale(0, .5f);
    }

    private void RunnerMusicStart()
    {
        AudioController.StopSound("Kid lounge 4 Loop", StreamGroup.MUSIC);
        AudioController.SetMusicVolume(1f);
        AudioController.PlayMusic("Kids melody 22 Loop");
    }

    private void DialogMusicStart()
    {
        AudioController.StopSound("Kids melody 22 Loop", StreamGroup.MUSIC);
        AudioController.SetMusicVolume(0.2f);
        AudioController.PlayMusic("Kid lounge 4 Loop");
    }

    /// <summary>
    /// Outbound, race scrolls toward lower x, so crossing -61.7 ends room one. Scrolling stops,
    /// both runners keep moving forward on their own, and after a 2 s delay the fade hides the jump
    /// of race to -136.17, where room two starts.
    /// </summary>
    private void FirstRoomEndCheck()//проход из первой комнаты во вторую (в дме)
    {
        if (stage == CorridorRoom.First)
        {
            if (race.transform.position.x < -61.7f)
            {
                stage = CorridorRoom.Second;
                isRaceMovingAllowed = false;

                MoveForward(false, 10f);
                JumpsAllow(false); 

                Fade(wait2sec, () =>
                {
                    PrepareSecondRoom();
                    StartSecondRoom();
                });
            }
        }
    }

    /// <summary>
    /// Places the runners at their room positions, moves race to the start of room two and
    /// normalizes the standing with SetRoomWinner before StartSecondRoom restores control.
    /// </summary>
    private void PrepareSecondRoom()
    {
        isRaceMovingAllowed = true;
        
        SetRoomPositions();

        race.transform.SetPosition(x: -136.17f);
        SetRoomWinner();
    }

    /// <summary>
    /// Restores the scrolling, jumps and position changes that the section end turned off.
    /// </summary>
    private void StartSecondRoom()
    {
        isRaceMovingAllowed = true;

        JumpsAllow(true);

        liza.canChangePosition = true;
        malysh.canChangePosition = true;
    }

    /// <summary>
    /// Crossing -154.14 ends room two; the race then restarts at -188.5 with corridor positions.
    /// </summary>
    private void SecondRoomEndCheck()//проход из второй комнаты в коридор (в дме)
    {
        if (stage == CorridorRoom.Second)
        {
            if (race.transform.position.x < -154.14f)
            {
                stage = CorridorRoom.Third;
                isRaceMovingAllowed = false;

                MoveForward(false, 10f);
                JumpsAllow(false); 

                Fade(wait2sec, () =>
                {
                    PrepareThirdRoom();
                    StartThirdRoom();
                });
            }
        }
    }

    private void PrepareThirdRoom()
    {
        isRaceMovingAllowed = true;

        SetCorridorPositions();

        race.transform.SetPosition(x: -188.5f);
        SetRoomWinner();
    }

    private void StartThirdRoom()
    {
        isRaceMovingAllowed = true;

        JumpsAllow(true);

        liza.canChangePosition = true;
        malysh.canChangePosition = true;
    }

    /// <summary>
    /// Crossing -252.5 ends the corridor; room four starts at -297.4 with room positions again.
    /// </summary>
    private void ThirdRoomEndCheck()//проход из третьего коридор в четвертую комнату (в дме)
    {
        if (stage == CorridorRoom.Third)
        {
            if (race.transform.position.x < -252.5f)
            {
                stage = CorridorRoom.Fourth;
                isRaceMovingAllowed = false;

                MoveForward(false, 10f);
                JumpsAllow(false);

                Fade(wait2sec, () =>
                {
                    PrepareFourthRoom();
                    StartFourthRoom();
                });
            }
        }
    }

    private void PrepareFourthRoom()
    {
        isRaceMovingAllowed = true;

        SetRoomPositions();

        race.transform.SetPosition(x: -297.4f);

        SetRoomWinner();
    }

    private void StartFourthRoom()
    {
        isRaceMovingAllowed = true;

        JumpsAllow(true);

        liza.canChangePosition = true;
        malysh.canChangePosition = true;
    }

    /// <summary>
    /// Crossing -312.97 ends the outbound run: stage becomes End, and after a shorter 1 s delay the
    /// fade switches to the midpoint dialog and the lounge music.
    /// </summary>
    private void FourthRoomEndCheck()//проход из четвертой комнаты перход в диалоге (в дме)
    {
        if (stage == CorridorRoom.Fourth)
        {
            if (race.transform.position.x < -312.97)
            {
                stage = CorridorRoom.End;
                isRaceMovingAllowed = false;

                MoveForward(true, 10f);
                JumpsAllow(false);

                Fade(wait1sec, () =>
                {
                    HalfFinishDialog();
                    DialogMusicStart();
                });
            }
        }
    }

    /// <summary>
    /// The return run scrolls toward higher x, so crossing -6.5 ends room one and the game.
    /// StopMoving brakes both runners. Under the fade the completion flag is written to PlayerPrefs
    /// and to BufferManager, saved, and the choosing screen is loaded.
    /// </summary>
    private void FirstRoomEndCheckReverse()//проход из первой комнаты в меню (в дме)
    {
        if (stage == CorridorRoom.First)
        {
            if (race.transform.position.x > -6.5f)
            {
                stage = CorridorRoom.Finish;
                isRaceMovingAllowed = false;

                StopMoving();

                MoveForward(true, 10f);  
                JumpsAllow(false);

                Fade(wait2sec, () =>
                {
                    PlayerPrefs.SetInt("isThirdMinigameCompleted", 1);
                    BufferManager.SetVar(BufferVars.isThirdMinigameCompleted, true);
                    PlayerPrefs.Save();

                    SceneLoader.SwitchToScene(Scenes.s4ChoosingScreen, TransitionMethod.BLOCK);
                }); 
            }
        }
    }

    /// <summary>
    /// Return entry into room one: corridor positions and race at -62.35.
    /// </summary>
    private void PrepareSecondRoomReverse()
    {
        isRaceMovingAllowed = true;

        SetCorridorPositions();

        race.transform.SetPosition(x: -62.35f);
        SetRoomWinner();
    }

    /// <summary>
    /// Crossing -136.4 leaves room two heading back; stage returns to First and room one is rebuilt
    /// under the fade.
    /// </summary>
    private void SecondRoomEndCheckReverse()//проход из второй комнаты в коридор (в дме)
    {
        if (stage == CorridorRoom.Second)
        {
            if (race.transform.position.x > -136.4f)
            {
                stage = CorridorRoom.First;
                isRaceMovingAllowed = false;

                MoveForward(true, 10f);
                JumpsAllow(false);

                Fade(wait2sec, () =>
                {
                    PrepareSecondRoomReverse();
                    AllowMovingControll();
                });
            }
        }
    }

    /// <summary>
    /// Return entry into room two: room positions and race at -154.14.
    /// </summary>
    private void PrepareThirdRoomReverse()
    {
        isRaceMovingAllowed = true;

        SetRoomPositions();

        race.transform.SetPosition(x: -154.14f);
        SetRoomWinner();
    }

    /// <summary>
    /// Crossing -189.2 leaves the corridor heading back; stage becomes Second.
    /// </summary>
    private void ThirdRoomEndCheckReverse()//проход из третьего коридор во вторую комнату (в дме)
    {
        if (stage == CorridorRoom.Third)
        {
            if (race.transform.position.x > -189.2f)
            {
                stage = CorridorRoom.Second;
                isRaceMovingAllowed = false;

                MoveForward(true, 10f);
                JumpsAllow(false);

                Fade(wait2sec, () =>
                {
                    PrepareThirdRoomReverse();
                    AllowMovingControll();
                });
            }
        }
    }

    /// <summary>
    /// Return entry into the corridor: corridor positions and race at -250.5.
    /// </summary>
    private void PrepareFourthRoomReverse()
    {
        isRaceMovingAllowed = true;
         
        SetCorridorPositions(); 
        
        race.transform.SetPosition(x: -250.5f);
        SetRoomWinner();
    }

    /// <summary>
    /// First check of the return run, matched by stage End: crossing -297.5 leaves room four and
    /// sets stage to Third.
    /// </summary>
    private void FourthRoomEndCheckReverse()//проход из четвертой комнаты в третий коридор
    {
        if (stage == CorridorRoom.End)
        {
            if (race.transform.position.x > -297.5f)
            {
                stage = CorridorRoom.Third;
                isRaceMovingAllowed = false;
                MoveForward(true, 10f);
                JumpsAllow(false);

                Fade(wait2sec, () =>
                { 
                    PrepareFourthRoomReverse();
                    AllowMovingControll();
                });
            }
        }
    }

    /// <summary>
    /// Stops both runners, frames the dialog camera and shows the dialog characters. Equal indices
    /// are broken at random first: if both are 2, Random.Range(0, 2) returns 0 or 1 and either liza
    /// or malysh becomes 3.
    /// </summary>
    private void HalfFinishDialog()
    {
        liza.StopMovingForward();
        malysh.StopMovingForward();
        mainCamera.transform.position = new Vector3(2.53f, -1.32f, -10);
        mainCamera.orthographicSize = 3.0f;

        firstDialogCharacters.SetActive(true);
        runnerCharacters.SetActive(false);
        buttons.SetActive(false);

        if (liza.runnerPositionIndex == malysh.runnerPositionIndex)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
                liza.runnerPositionIndex++;
            else
                malysh.runnerPositionIndex++;
        }

        // A lower liza index keeps the default layout and starts the coroutine with isLizaFirst
        // false, so malysh speaks first; otherwise the two swap places and both are mirrored by
        // negating their x scale.
        if (liza.runnerPositionIndex < malysh.runnerPositionIndex)
        {
            lizaFD.transform.position = new Vector2(1.32f, -3.33f);
            malyshFD.transform.position = new Vector2(3.31f, -3.33f);
            lizaEyes.radius = 0;
            StartCoroutine(HalfFinishDialogCoroutine(false));
        }
        else
        {
            lizaFD.transform.position = new Vector2(3.31f, -3.33f);
            malyshFD.transform.position = new Vector2(1.32f, -3.33f);

            lizaFD.transform.localScale = new Vector3(-lizaFD.transform.localScale.x, lizaFD.transform.localScale.y);
            malyshFD.transform.localScale = new Vector3(-malyshFD.transform.localScale.x, malyshFD.transform.localScale.y);

            lizaEyes.radius = 0;
            StartCoroutine(HalfFinishDialogCoroutine(true));
        }
    }

    /// <summary>
    /// Turns off tapping, silences both runners and plays one of two four-line exchanges. It then
    /// uses the same fade and 1 s timing as FirstDialog to start the return run.
    /// </summary>
    private IEnumerator HalfFinishDialogCoroutine(bool isLizaFirst)//Диалог завершения первой игры
    {
        tapController.SetActive(false);

        liza.StopSound();
        malysh.StopSound();

        yield return wait1sec;

        if (isLizaFirst)
        {
            lizaEyes.radius = 0;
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
        }//GO REVERSE
         
        Fade(null, () => { PrepareReverseRunner(); });
        yield return wait1sec;
        StartCoroutine(RunnerStart(true));
    }

    /// <summary>
    /// Rebuilds the runners for the return run. Stage is still End here, so SetRoomPositions adds
    /// no 3-unit offset.
    /// </summary>
    private void PrepareReverseRunner()
    {
        lizaCorridorPosition = lizaReversedCorridorPosition;
        lizaRoomPosition = lizaReversedRoomPosition;

        malyshCorridorPosition = malyshReversedCorridorPosition;
        malyshRoomPosition = malyshReversedRoomPosition;

        SetRoomPositions();

        // Clears passed on every Obstacle in the scene so obstacles count again on the way back.
        SetAllObstaclesUnPassed();

        // The two players exchange their obstaclesTag values.
        string tempTag = liza.obstaclesTag;
        liza.obstaclesTag = malysh.obstaclesTag;
        malysh.obstaclesTag = tempTag;

        (liza.gameObject.GetComponent<MeshRenderer>()).sortingOrder = 14;
        (malysh.gameObject.GetComponent<MeshRenderer>()).sortingOrder = 12;

        // Vector2.up + Vector2.left is (-1, 1), which mirrors both parents horizontally.
        Vector2 revertScale = Vector2.up + Vector2.left;
        liza._perent.localScale = revertScale;
        malysh._perent.localScale = revertScale;

        liza.transform.localPosition = Vector3.zero;
        malysh.transform.localPosition = Vector3.zero;

        mainCamera.transform.position = Vector3.back * 10;
        mainCamera.orthographicSize = 5;
        firstDialogCharacters.SetActive(false);
        runnerCharacters.SetActive(true);

        // Both start at 4, so SetRoomWinner leaves them unchanged until their indices differ.
        liza.runnerPositionIndex = 4;
        malysh.runnerPositionIndex = 4;

        buttons.SetActive(true);
    }

    /// <summary>
    /// Blocks position changes and sends both players forward at raceSpeed for time seconds, while
    /// race scrolling is paused at a section end.
    /// </summary>
    private void MoveForward(bool toTheRight = false, float time = 10f)
    {
        liza.canChangePosition = false;
        malysh.canChangePosition = false;

        liza.MoveForward(raceSpeed, time);
        malysh.MoveForward(raceSpeed, time);
    }

    /// <summary>
    /// Normalizes the standing between sections by giving the lower index the lower slot. The slots
    /// are 1 and 2 outbound and 3 and 4 on the return run, where isLizaWinner records whether liza
    /// had the lower index. Equal indices stay as they are. Example: on the return run, liza 5 and
    /// malysh 4 give malysh 3, liza 4 and isLizaWinner false.
    /// </summary>
    private void SetRoomWinner()
    {
        if (isReverve)
        {
            if (liza.runnerPositionIndex > malysh.runnerPositionIndex)
            {
                malysh.runnerPositionIndex = 3;
                liza.runnerPositionIndex = 4;
                BufferManager.SetVar(BufferVars.isLizaWinner, false);

            }
            else if (liza.runnerPositionIndex < malysh.runnerPositionIndex)
            {
                liza.runnerPositionIndex = 3;
                malysh.runnerPositionIndex = 4;
                BufferManager.SetVar(BufferVars.isLizaWinner, true);
            }
        }
        else
        {
            if (liza.runnerPositionIndex > malysh.runnerPositionIndex)
            {
                malysh.runnerPositionIndex = 1;
                liza.runnerPositionIndex = 2;

            }
            else if (liza.runnerPositionIndex < malysh.runnerPositionIndex)
            {
                liza.runnerPositionIndex = 1;
                malysh.runnerPositionIndex = 2;
            }
        }
    }

    private void AllowMovingControll()
    {
        isRaceMovingAllowed = true;
        JumpsAllow(true);
        liza.canChangePosition = true;
        malysh.canChangePosition = true;
    }

    /// <summary>
    /// Stops both players, updates their jump positions with the room flag and places their parents
    /// at the room positions. Except at stage End, each parent's x is shifted 3 units the way race
    /// scrolls: minus 3 outbound and plus 3 on the return run, so a room x of 0 becomes -3 or 3.
    /// </summary>
    private void SetRoomPositions()
    {
        liza.StopMovingForward();
        malysh.StopMovingForward();

        liza.UpdateJumpPositioons(lizaRoomPosition, false);
        malysh.UpdateJumpPositioons(malyshRoomPosition, false);

        liza._perent.position = lizaRoomPosition;
        malysh._perent.position = malyshRoomPosition;

        if (stage != CorridorRoom.End)
        {
            liza._perent.SetPosition(liza._perent.position.x + (isReverve ? 3f : -3f));
            malysh._perent.SetPosition(malysh._perent.position.x + (isReverve ? 3f : -3f));
        }
    }

    /// <summary>
    /// Same steps as SetRoomPositions, using the corridor positions and passing true to
    /// UpdateJumpPositioons.
    /// </summary>
    private void SetCorridorPositions()
    {
        liza.StopMovingForward();
        malysh.StopMovingForward();

        liza.UpdateJumpPositioons(lizaCorridorPosition, true);
        malysh.UpdateJumpPositioons(malyshCorridorPosition, true);

        liza._perent.position = lizaCorridorPosition;
        malysh._perent.position = malyshCorridorPosition;

        if (stage != CorridorRoom.End)
        {
            liza._perent.SetPosition(liza._perent.position.x + (isReverve ? 3f : -3f));
            malysh._perent.SetPosition(malysh._perent.position.x + (isReverve ? 3f : -3f));
        }
    }

    /// <summary>
    /// Plays the clip as an effect and sets TalkBool for the clip's length through a delayed tween.
    /// It returns that length so callers wait exactly as long as the line lasts.
    /// </summary>
    private float SayPhrase(Animator animator, string audioName)
    {
        float duration = (float)AudioController.PlaySound(audioName, StreamGroup.FX);
        animator.SetBool("TalkBool", true);

        phraseTween = DOVirtual.DelayedCall(duration, () => animator.SetBool("TalkBool", false));

        return duration;
    }

    private void SetAllObstaclesUnPassed()
    {
        Obstacle[] resultAS = FindObjectsOfType<Obstacle>();
        
        foreach (Obstacle obstacle in resultAS)
            obstacle.passed = false;
    }

    /// <summary>
    /// Moves race by raceSpeed times Time.deltaTime each frame, left outbound and right on the
    /// return run; this is the x the end checks measure. At raceSpeed 1 the race covers 1 unit per
    /// second at any frame rate.
    /// </summary>
    private void RaceScrolling()
    {
        if (isRaceMovingAllowed)
        {
            if (isReverve)
                race.Translate(Vector2.right * raceSpeed * Time.deltaTime); 
            else
                race.Translate(Vector2.left * raceSpeed * Time.deltaTime);
        }
    }

    private void JumpsAllow(bool state)
    {
        liza.jumpAllow = state;
        malysh.jumpAllow = state;
    }

    /// <summary>
    /// Kill drops the pending TalkBool reset from the last spoken line before the players start
    /// running.
    /// </summary>
    private void StartMoving()
    {
        phraseTween.Kill();
        liza.StartRunning();
        malysh.StartRunning();
        isRaceMovingAllowed = true;
    }

    private void StopMoving()
    {
        phraseTween.Kill();
        liza.Break();
        malysh.Break();
        isRaceMovingAllowed = false;
    }

    /// <summary>
    /// The callback runs while the screen is fully covered. The order is: wait fadeDelay (null
    /// waits one frame), fade to opaque over 0.5 s, wait 0.51 s, invoke the callback, then fade
    /// back out over 0.5 s without waiting.
    /// </summary>
    private void Fade(YieldInstruction fadeDelay, Action callback = null)
    {
        StartCoroutine(Faderoutine(fadeDelay, callback));
    }

    private IEnumerator Faderoutine(YieldInstruction fadeDelay, Action callback = null)
    {
        yield return fadeDelay;

        fader.DOFade(1, 0.5f);
        yield return wait05sec;
        if (callback != null)
            callback();
        fader.DOFade(0, 0.5f);
    }

    /// <summary>
    /// Default framing: camera at z -10 with orthographic size 5.
    /// </summary>
    public void ResetCamera()
    {
        mainCamera.transform.position = Vector3.back * 10;
        mainCamera.orthographicSize = 5;
    }

    /// <summary>
    /// Starts the scene flow: under a fade it lowers the music, hides choosFader, shows the dialog
    /// characters, records the choice and calls GameStart.
    /// </summary>
    public void ChooseCharacter(bool isLiza)
    {
        Fade(null, () =>
        {
            AudioController.SetMusicVolume(0.25f);
            choosFader.SetActive(false);
            firstDialogCharacters.SetActive(true);
            wasLizaChoosen = isLiza;
            AudioController.PlaySound("Button - Click", StreamGroup.FX);
            GameStart();
        }); 
    }
}
