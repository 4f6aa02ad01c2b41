using System.Collections.Generic;
using System.Reflection;
using OBTAVEL;
using Spine.Unity;
using UnityEngine;
using Xunit;
using Runner = corridor.PlayerController;

// Issue 14: the s7CorridorUpdate race (corridor.*) and its result in s8Hall.
public class CorridorTests : GameTest
{
    const float Dt = 0.1f;
    const float ObstacleWidth = 0.5f;

    corridor.CoridorController ctrl;
    corridor.ChooseCharacter pickLiza, pickMalysh;
    FinishPanel panel;
    SkeletonAnimation finger;
    readonly List<Transform> obstacles = new List<Transform>();

    // The race scene as its asset holds it: the pick screen with both kids, the dialogue kids, two runners each
    // on its own holder (turned to face right for the outward leg), the scrolling race with an obstacle every
    // 8 units, the GO sign, the fader, the tap-hint finger on an aligned holder and the finish panel.
    void BuildCorridor(float raceSpeed, bool withObstacles)
    {
        var camera = MainCamera();
        panel = MakeFinishPanel();
        ctrl = Make<corridor.CoridorController>("CoridorController");
        ctrl.mainCamera = camera;
        ctrl.raceSpeed = raceSpeed;

        var hint = Make<Alignment>("FingerHolder");
        hint.hAlign = Alignment.hAlignment.LEFT;
        hint.xOffset = 2;
        finger = Make<SkeletonAnimation>("finger", hint.transform);
        finger.skeletonDataAsset = new SkeletonDataAsset();
        finger.skeletonDataAsset.skeletonJSON = Resources.Load<TextAsset>("Finger/finger_skeleton");
        finger.gameObject.SetActive(false);
        Set(ctrl, "finger", finger);
        Host.Fill(ctrl);

        ctrl.firstDialogCharacters.SetActive(false);
        ctrl.lizaFD.transform.SetParent(ctrl.firstDialogCharacters.transform, false);
        ctrl.malyshFD.transform.SetParent(ctrl.firstDialogCharacters.transform, false);
        ctrl.runnerCharacters.SetActive(false);
        ctrl.go.localScale = Vector3.zero;
        ctrl.liza = MakeRunner(Players.Liza, -2.5f, "Run_stumbled_3");
        ctrl.malysh = MakeRunner(Players.Malysh, -0.69f, "Baby_Jamp_3");

        pickLiza = MakePick("PickLiza", -2, true);
        pickMalysh = MakePick("PickMalysh", 2, false);
        Set(pickLiza, "otherCharacter", pickMalysh);
        Set(pickMalysh, "otherCharacter", pickLiza);

        obstacles.Clear();
        for (float x = 8; withObstacles && x <= 330; x += 8)
        {
            var box = Make<BoxCollider2D>("obstacle", ctrl.race);
            box.transform.localPosition = new Vector3(x, -1.5f, 0);
            box.size = new Vector2(ObstacleWidth, 4);
            obstacles.Add(box.transform);
        }
    }

    // Six lanes one unit apart on the runner's line; the higher index is further ahead.
    Runner MakeRunner(Players who, float y, string jumpClip)
    {
        var holder = new GameObject(who + "Holder");
        holder.transform.SetParent(ctrl.runnerCharacters.transform, false);
        holder.transform.localEulerAngles = new Vector3(0, 180, 0);
        var body = new GameObject(who.ToString());
        body.transform.SetParent(holder.transform, false);
        body.AddComponent<Animator>().runtimeAnimatorController.AddClip(jumpClip, 1f);
        body.AddComponent<MeshRenderer>();
        var runner = body.AddComponent<Runner>();
        var lanes = new Vector3[6];
        for (int i = 0; i < 6; i++)
        {
            lanes[i] = new Vector3(i - 5, y, 0);
        }
        var indicator = Make<SpriteRenderer>("indicator", body.transform).gameObject;
        indicator.SetActive(false);
        var smoke = Make<ParticleSystem>("smoke", body.transform);
        smoke.gameObject.AddComponent<ParticleSystemRenderer>();
        Set(runner, "playerName", who);
        Set(runner, "runPointOffset", lanes);
        Set(runner, "playerIndicator", indicator);
        Set(runner, "stumbledSmoke", smoke);
        return runner;
    }

    corridor.ChooseCharacter MakePick(string name, float x, bool liza)
    {
        var pick = Make<corridor.ChooseCharacter>(name, ctrl.choosFader.transform);
        pick.transform.position = new Vector3(x, -1, 0);
        pick.gameObject.AddComponent<Animator>();
        pick.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 3);
        Set(pick, "liza", liza);
        return pick;
    }

    // Distance from the runner to the near edge of the next obstacle coming at it, and that obstacle.
    Transform NextObstacle(Runner runner, out float distance)
    {
        Transform next = null;
        distance = float.MaxValue;
        float x = runner.transform.position.x;
        foreach (var o in obstacles)
        {
            float d = ctrl.isReverve ? x - (o.position.x + ObstacleWidth / 2) : o.position.x - ObstacleWidth / 2 - x;
            if (d >= 0 && d < distance)
            {
                distance = d;
                next = o;
            }
        }
        return next;
    }

    // Runs the race until the finish panel opens. A jumping player taps anywhere once per obstacle when it is
    // 2 to 3 units ahead of its runner (the tap lands on its release, a step later); otherwise it never taps.
    void RunRace(Runner player, bool jump, float dt = Dt)
    {
        Transform tapped = null;
        for (float t = 0; t < 200 && !PanelShown(panel); t += dt)
        {
            float d = 0;
            var next = jump && ctrl.isRaceMovingAllowed ? NextObstacle(player, out d) : null;
            if (next != null && next != tapped && d > 2 && d < 3)
            {
                tapped = next;
                Tap(dt);
            }
            Host.Step(dt);
        }
    }

    // A touch on empty screen: down for one step; it ends (the jump) on the next.
    static void Tap(float dt)
    {
        Host.PointerDown(new Vector2(960, 900));
        Host.Step(dt);
        Host.PointerUp();
    }

    // Loads the race; the hint line lz-14 is playing 2.5 s in, then the player taps a kid.
    void StartRace(bool liza, float raceSpeed = 5, bool withObstacles = true)
    {
        Play("s7CorridorUpdate", () => BuildCorridor(raceSpeed, withObstacles));
        Host.Run(2.5f, Dt);
        Assert.True(AudioController.IsSoundPlaying("lz-14"));
        Host.Tap((liza ? pickLiza : pickMalysh).transform.position);
    }

    // s8Hall as its asset holds it: the kids, the family mover and its end point, the doors.
    static void BuildHall()
    {
        var hall = Make<Hall>("Hall");
        hall.mainCamera = MainCamera();
        hall.lizaWinPosition = new Vector2(-8, -2);
        hall.lizaLoosePosition = new Vector2(-9, -2);
        hall.lizaFinishWinPoint = new Vector2(1, -2);
        hall.lizaFinishLoosePoint = new Vector2(0, -2);
        hall.malyshWinPosition = new Vector2(-8, -1);
        hall.malyshLoosePosition = new Vector2(-9, -1);
        hall.malyshFinishWinPoint = new Vector2(1, -1);
        hall.malyshFinishLoosePoint = new Vector2(0, -1);
        Host.Fill(hall);
    }

    // The race result carried into the hall: the winner's line, then back to the choosing screen.
    static void HallPlaysTheResult(string winnerLine)
    {
        Host.RegisterScene("s8Hall", BuildHall);
        Host.RegisterScene("s4ChoosingScreen", () => { });
        SceneLoader.SwitchToScene(Scenes.s8Hall);
        Assert.True(RunUntil(() => ActiveScene == "s8Hall", 2));
        Host.Step();
        Assert.False(BufferManager.GetVar(BufferVars.runnerEnd, false));
        Assert.True(RunUntil(() => AudioController.IsSoundPlaying(winnerLine), 5));
        Assert.Equal("s8Hall", ActiveScene);
        Assert.True(RunUntil(() => ActiveScene == "s4ChoosingScreen", 8));
    }

    [Fact]
    public void LizaJumpsToTheWinAndTheHallPlaysHerLine()
    {
        StartRace(true);
        Host.Run(1, Dt);
        Assert.False(AudioController.IsSoundPlaying("lz-14"));
        Assert.False(pickLiza.gameObject.activeSelf);

        RunRace(ctrl.liza, true);
        Assert.True(PanelShown(panel));
        Assert.Equal(1, PlayerPrefs.GetInt("isThirdMinigameCompleted"));
        Assert.True(BufferManager.GetVar(BufferVars.isThirdMinigameCompleted, false));
        Assert.True(BufferManager.GetVar(BufferVars.isLizaWinner, false));
        Assert.True(BufferManager.GetVar(BufferVars.runnerEnd, false));
        Assert.True(ctrl.liza.GetPositionIndex() > ctrl.malysh.GetPositionIndex());
        NoScriptErrors();

        HallPlaysTheResult("lz-18");
        NoScriptErrors();
    }

    // A player who never taps stumbles at every obstacle and never gains a slot, so the rival wins. The tap hint
    // shows 2 s into the outward leg only; on the way back it comes with every second stumble.
    [Fact]
    public void LizaNeverTappingLosesAndTheHallPlaysMalyshsLine()
    {
        StartRace(true);
        Assert.True(Host.RunUntil(() => ctrl.isRaceMovingAllowed, 15, Dt));
        Assert.False(finger.gameObject.activeSelf);
        Host.Run(2.1f, Dt);
        Assert.True(finger.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => ctrl.isReverve && ctrl.isRaceMovingAllowed, 120, Dt));
        Assert.False(finger.gameObject.activeSelf);

        RunRace(ctrl.liza, false);
        Assert.True(finger.gameObject.activeSelf);
        Assert.True(PanelShown(panel));
        Assert.Equal(1, PlayerPrefs.GetInt("isThirdMinigameCompleted"));
        Assert.True(ctrl.malysh.GetPositionIndex() > ctrl.liza.GetPositionIndex());
        Assert.False(BufferManager.GetVar(BufferVars.isLizaWinner, true));
        NoScriptErrors();

        HallPlaysTheResult("ms-7");
        NoScriptErrors();
    }

    // With nothing in the way no one gains or loses a slot: a jump far from any obstacle gains nothing, and the
    // tie at the end goes to Liza even when the player picked and ran Malysh. On a 4:3 screen the first room
    // ends by the 4:3 table (-65), not the 16:9 one (-62.8).
    [Fact]
    public void OnA43ScreenAnEmptyRaceEndsInATieThatLizaWins()
    {
        Host.SetScreen(1440, 1080);
        StartRace(false, 20, false);
        Host.Run(1, Dt);
        Assert.True(ctrl.malysh.GetComponentInChildren<SpriteRenderer>(true).gameObject.activeSelf);
        Assert.False(ctrl.liza.GetComponentInChildren<SpriteRenderer>(true).gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => ctrl.race.position.x < -20 && !ctrl.isRaceMovingAllowed, 30, 0.05f));
        Assert.InRange(ctrl.race.position.x, -66f, -65f);

        Assert.True(Host.RunUntil(() => ctrl.isRaceMovingAllowed, 10, Dt));
        Tap(Dt);
        Host.Step(Dt);
        Assert.True(ctrl.malysh.GetComponent<Animator>().GetBool("Jump"));
        Assert.Equal(0, ctrl.malysh.GetPositionIndex());

        RunRace(ctrl.malysh, false, 0.25f);
        Assert.True(PanelShown(panel));
        Assert.Equal(0, ctrl.malysh.GetPositionIndex());
        Assert.Equal(0, ctrl.liza.GetPositionIndex());
        Assert.True(BufferManager.GetVar(BufferVars.isLizaWinner, false));
        Assert.True(BufferManager.GetVar(BufferVars.runnerEnd, false));
        NoScriptErrors();
    }
}
