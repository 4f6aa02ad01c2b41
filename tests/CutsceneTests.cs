using System;
using System.Reflection;
using Galvovan;
using RateMePlugin;
using s18;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 15: the story cutscenes play by themselves from Start to their next scene. Every voice line is the 1 s
// placeholder clip, so each scene's switch time is known; a scene must still be playing shortly before it.
public class CutsceneTests : GameTest
{
    const float Dt = 0.1f;

    static T Scene<T>(string name) where T : Component
    {
        return Host.Fill(Make<T>(name));
    }

    // Points in a row under the parent, each with a SpriteRenderer when asked.
    static Transform[] Points(Transform parent, string name, int count, bool sprite = false)
    {
        var points = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            points[i] = Make<Transform>(name + i, parent);
            points[i].position = new Vector3(i - 3, -1, 0);
            if (sprite)
            {
                points[i].gameObject.AddComponent<SpriteRenderer>();
            }
        }
        return points;
    }

    // Runs the cutscene to `quiet` seconds (it must still be in its scene), then until it lands in `next`.
    static void StillThenLands(string scene, float quiet, string next)
    {
        Host.Run(quiet, Dt);
        Assert.Equal(scene, ActiveScene);
        Assert.True(Host.RunUntil(() => ActiveScene == next, 3, Dt), "still in " + ActiveScene);
        NoScriptErrors();
    }

    // The rate-me scene as its asset holds it: a button with RateMeContinue. Once the cutscene has landed there, a
    // press beside the button changes nothing and a press on it goes on to the scene the cutscene asked for.
    static void RateMeGoesOnTo(string next)
    {
        Host.Run(1, Dt);
        PressAt(new Vector2(200, 200));
        Host.Run(1, Dt);
        Assert.Equal("RateMeScene", ActiveScene);
        PressAt(new Vector2(960, 300));
        Assert.True(Host.RunUntil(() => ActiveScene == next, 2, Dt), "still in " + ActiveScene);
        NoScriptErrors();
    }

    static void BuildRateMe()
    {
        UIButton("Continue", 960, 300, 400, 160).gameObject.AddComponent<RateMeContinue>();
    }

    static Hall BuildHall()
    {
        var hall = Scene<Hall>("Hall");
        hall.mainCamera = MainCamera();
        Get<Transform>(hall, "pointMother").position = new Vector3(2, -1, 0);
        return hall;
    }

    [Fact]
    public void HallFamilySetsOffToTheEntrance()
    {
        Hall hall = null;
        Play("s8Hall", () => hall = BuildHall());

        // Walk-in 5 s, m-29, lz-24 + 0.5 s, doors open, 1 s: the switch starts at 8.5 s.
        Host.Run(8.2f, Dt);
        Assert.Equal(new Vector3(2, -1, 0), Get<GameObject>(hall, "moveCharacter").transform.position);
        Assert.False(hall.doorsClosed.enabled);
        StillThenLands("s8Hall", 0, "s9Entrance");
    }

    [Fact]
    public void HallSkipButtonGoesToTheEntranceAtOnce()
    {
        Play("s8Hall", () =>
        {
            var hall = BuildHall();
            UIButton("Skip", 1800, 1000, 160, 100).onClick.AddListener(hall.SkipCutscene);
        });
        Host.Run(1, Dt);
        PressAt(new Vector2(1800, 1000));
        Assert.True(Host.RunUntil(() => ActiveScene == "s9Entrance", 0.6f, Dt));
        NoScriptErrors();
    }

    [Fact]
    public void EntranceCarDrivesOffThenRateMe()
    {
        Transform car = null;
        Host.RegisterScene("RateMeScene", BuildRateMe);
        Play("s9Entrance", () =>
        {
            MainCamera();
            var entrance = Scene<Entrance>("Entrance");
            car = Get<Transform>(entrance, "car");
            Set(entrance, "wheels", Points(entrance.transform, "wheel", 2));
        });

        // 2 s, then the 6 s drive; the switch out of s9 is turned into the rate-me offer.
        Host.Run(7.7f, Dt);
        Assert.True(car.position.x > 14);
        StillThenLands("s9Entrance", 0, "RateMeScene");
        RateMeGoesOnTo("s10AirportOutdoor");
    }

    [Fact]
    public void AirportOutdoorFamilyGoesInside()
    {
        Transform father = null, point0 = null;
        Play("s10AirportOutdoor", () =>
        {
            var outdoor = Scene<AirportOutdoor>("AirportOutdoor");
            Set(outdoor, "mainCamera", MainCamera());
            Set(outdoor, "doors", Points(outdoor.transform, "door", 2, true));
            var points = Points(outdoor.transform, "point", 7);
            Set(outdoor, "point", points);
            Set(outdoor, "carDetails", Points(outdoor.transform, "carDetail", 5, true));
            Set(outdoor, "familyPath", Points(outdoor.transform, "familyPath", 3));
            father = Get<Animator>(outdoor, "fatherAnimator").transform;
            point0 = points[0];
        });

        // Drive 4 s, family out 3.3 s, 3 s, to the doors 2.5 s, 1 s: the switch starts at 11.8 s.
        Host.Run(11.5f, Dt);
        Assert.Equal(point0.position, father.position);
        StillThenLands("s10AirportOutdoor", 0, "s11AirportIndorPart1Entry");
    }

    [Fact]
    public void AirportEntryGreetingThenBaggage()
    {
        SceneS11Controller entry = null;
        Play("s11AirportIndorPart1Entry", () =>
        {
            MainCamera();
            entry = Make<SceneS11Controller>("SceneS11Controller");
            var roza = Make<Animator>("Roza", entry.transform);
            roza.gameObject.AddComponent<SkeletonAnimator>();
            Set(entry, "RozaAnimator", roza);
            Set(entry, "cameraSize", 3.2f);
            Host.Fill(entry);
        });

        // Walk 3 s, rz-18, Roza's 2 s walk, rz-19, lz-25, ms-5, 3 s off: the switch starts at 13 s.
        Host.Run(12.7f, Dt);
        Assert.Equal(3.2f, Camera.main.orthographicSize, 3);
        Assert.Equal(Get<Animator>(entry, "malyshAnimator").transform, Get<Spine.Unity.Modules.SkeletonUtilityEyeConstraint>(entry, "eyesConstraint").target);
        StillThenLands("s11AirportIndorPart1Entry", 0, "s12BaggageInspection");
    }

    [Fact]
    public void TicketDeskJokeThenFindTheTicket()
    {
        Animator roza = null;
        Play("s13AirportIndorPart2TicketsCheck", () =>
        {
            MainCamera();
            var desk = Scene<SceneControllerS13>("SceneControllerS13");
            roza = Get<Animator>(desk, "rozaAnimator");
            roza.runtimeAnimatorController.AddClip("Idle_talk_Roza", 2);
        });

        // The laugh comes when Roza's talk clip ends; the walk still takes 5 s, then five lines: switch at 12.3 s.
        Host.Run(1.8f, Dt);
        Assert.False(roza.GetBool("Laught"));
        Host.Run(0.4f, Dt);
        Assert.True(roza.GetBool("Laught"));
        StillThenLands("s13AirportIndorPart2TicketsCheck", 9.8f, "s14FindTheTicket");
    }

    [Fact]
    public void GetOutRozaSeesThemOffToBoarding()
    {
        AirportIndorPart3GetOut getOut = null;
        Play("s15AirportIndorPart3GetOut", () =>
        {
            getOut = Scene<AirportIndorPart3GetOut>("AirportIndorPart3GetOut");
            getOut.mainCamera = MainCamera();
        });

        // 1 s, walk 1.5 s, rz-22, th-20, rz-23 with pauses, 2.5 s: the switch starts at 8.9 s.
        Host.Run(8.6f, Dt);
        Assert.Equal(0, Get<Spine.Unity.Modules.SkeletonUtilityEyeConstraint>(getOut, "rozaEyes").radius);
        StillThenLands("s15AirportIndorPart3GetOut", 0, "s16BoardingFlightLanding");
    }

    [Fact]
    public void FlightBoardsFliesAndLands()
    {
        OnTheFlight flight = null;
        Play("s16BoardingFlightLanding", () =>
        {
            MainCamera();
            flight = Make<OnTheFlight>("OnTheFlight");
            flight.airplaneFlying = Make<Transform>("airplaneFlying", flight.transform).gameObject;
            flight.airplaneAnimator = Make<Animator>("Airplane", flight.airplaneFlying.transform);
            Host.Fill(flight.airplaneAnimator.gameObject.AddComponent<Airplane>());
            Host.Fill(flight);
            Set(flight, "wayPoints", Points(flight.boarding.transform, "wayPoint", 3));
            flight.airplaneFlying.SetActive(false);
            flight.map.SetActive(false);
            flight.landing.SetActive(false);
        });

        // Boarding 0.5 s + five random gaps of 0.4-0.6 s (lz-58 is over by then), takeoff 3 s, map with lz-59
        // 1.5 s, landing 0.5 s and lz-60 + 0.5 s: the switch starts after 9.5 s at the earliest.
        Host.Run(9.4f, Dt);
        Assert.True(flight.airplaneAnimator.GetBool("Takeoff"));
        Assert.False(flight.boarding.activeSelf || flight.airplaneFlying.activeSelf || flight.map.activeSelf);
        Assert.True(flight.landing.activeSelf);
        Assert.Equal("BigAirplaneLanding", flight.avia.currentState);
        StillThenLands("s16BoardingFlightLanding", 0, "s17AirportIndorPart4Cases");
    }

    [Fact]
    public void MapShownFliesShowsPointsAndGoesOn()
    {
        Map map = null;
        Play("s16BoardingFlightLanding", () =>
        {
            MainCamera();
            map = Scene<Map>("map");
            map.points = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                map.points[i] = Make<Transform>("point" + i, map.transform).gameObject;
                map.points[i].SetActive(false);
            }
            map.gameObject.SetActive(false);
        });
        Host.Run(3, Dt);
        Assert.Equal(Vector3.zero, map.airplane.position);

        // Shown: 0.5 s, then the flight and the points 0.25 s apart; lz-59 + 0.5 s: the switch starts at 2 s.
        map.gameObject.SetActive(true);
        Host.Run(1.8f, Dt);
        Assert.True(Array.TrueForAll(map.points, p => p.activeSelf));
        Assert.True(map.airplane.position.x > 1);
        StillThenLands("s16BoardingFlightLanding", 0, "s17AirportIndorPart4Cases");
    }

    [Fact]
    public void CorridorFamilyPhotoThenRateMe()
    {
        Transform moveCharacter = null;
        GameObject photoFrame = null;
        var kids = new Character[7];
        Host.RegisterScene("RateMeScene", BuildRateMe);
        Play("s18AirportIndorPart5Corridor", () =>
        {
            MainCamera();
            var corridor = Scene<s18AirportIndorPart5Corridor>("s18AirportIndorPart5Corridor");
            moveCharacter = Get<Transform>(corridor, "moveCharacter");
            photoFrame = Get<GameObject>(corridor, "photoFrame");
            photoFrame.SetActive(false);
            Get<GameObject>(corridor, "photoFrameBackground").SetActive(false);
            Get<SpriteRenderer>(corridor, "background2").gameObject.SetActive(false);
            var skeleton = new SkeletonDataAsset
            {
                skeletonJSON = new TextAsset("{\"animations\": {\"idle\": {\"duration\": 2}, \"walk\": {\"duration\": 1}, "
                    + "\"jump\": {\"duration\": 0.8}, \"run\": {\"duration\": 0.6}}}")
            };
            for (int i = 0; i < 7; i++)
            {
                var spine = Make<SkeletonAnimation>("character" + i, moveCharacter);
                spine.skeletonDataAsset = skeleton;
                kids[i] = spine.gameObject.AddComponent<Character>();
                Set(kids[i], "idle", "idle");
                Set(kids[i], "move", "walk");
                Set(kids[i], "jump", "jump");
                Set(kids[i], "run", "run");
            }
            Set(corridor, "character", kids);
        });

        // Walk 5 s, fade 1 s, walk-in 2.5 s, flash 0.3 s, the photo 10 s: the switch starts at 18.9 s.
        Host.Run(18.5f, Dt);
        Assert.Same(photoFrame.transform, moveCharacter.parent);
        Assert.Equal("walk", kids[1].GetComponent<SkeletonAnimation>().AnimationState.GetCurrent(0).Animation.Name);
        Assert.Equal("jump", kids[2].GetComponent<SkeletonAnimation>().AnimationState.GetCurrent(0).Animation.Name);
        StillThenLands("s18AirportIndorPart5Corridor", 0, "RateMeScene");
        RateMeGoesOnTo("MainMenu");
    }
}
