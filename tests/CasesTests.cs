/*
 * Tests for the s17 carousel minigame, where family cases must be picked off a moving belt. Play
 * runs Build, which fills the shared fields: a controller, five family and three stranger cases on
 * the six-point belt, a panel of five ticks, two grabbers, strip pieces and the finish panel. The
 * first test taps a stranger and then each family case as it reaches the tappable stretch,
 * checking ticks, voice lines and the finish. The second test covers a tap made too early, the
 * belt speed-up and wrap, and cases that grabbers steal and that are won back.
 */
using System.Linq;
using System.Reflection;
using Galvovan;
using OBTAVEL;
using UnityEngine;
using Xunit;

// Issue 18: s17AirportIndorPart4Cases, pick the family's cases off the carousel.
public class CasesTests : GameTest
{
    // The belt runs right to left; cases enter off screen right and wrap off screen left.
    static readonly Vector3[] Belt =
    {
        new Vector3(11, 0, 0), new Vector3(6, 0, 0), new Vector3(3, 0, 0),
        new Vector3(0, 0, 0), new Vector3(-4, 0, 0), new Vector3(-11, 0, 0),
    };

    /// <summary>
    /// Build sets these fields and the tests read them. xUnit makes a new instance for each Fact,
    /// so no state carries between tests.
    /// </summary>
    AirportIndorPart4Cases game;
    MovingCase[] family;
    MovingCase[] strangers;
    SpriteRenderer[] ticks;
    StealBags[] grabbers;
    Animator roza;
    FinishPanel finish;

    /// <summary>
    /// Each case starts inactive at Belt[0] with BagBack disabled. Its scale entries are all one,
    /// so rescaling changes nothing. numberBagFamily takes the case's number, and strangers pass
    /// -1.
    /// </summary>
    MovingCase MakeCase(string name, bool isFamily, int number, Transform finishPoint, int order)
    {
        var go = new GameObject(name);
        go.tag = "Bag";
        go.transform.position = Belt[0];
        go.AddComponent<SpriteRenderer>().sortingOrder = order;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        var bag = go.AddComponent<MovingCase>();
        bag.isFamily = isFamily;
        bag.positionsList = Belt;
        bag.scalesList = Belt.Select(p => Vector3.one).ToArray();
        bag.movingSpeed = 2;
        bag.rescalingSpeed = 1;
        Set(bag, "numberBagFamily", number);
        Set(bag, "pointMoveFinish", finishPoint);
        go.AddComponent<BagBack>().enabled = false;
        go.SetActive(false);
        return bag;
    }

    /// <summary>
    /// Two slot transforms sit at y = -3, at x and x + 1. pointMoveBag sits 1.5 units left of the
    /// grabber, so a case given back starts there and keeps moving left.
    /// </summary>
    StealBags MakeGrabber(string name, float x, bool isLiza)
    {
        var grabber = Make<StealBags>(name);
        grabber.transform.position = new Vector3(x, 0, 0);
        grabber.gameObject.AddComponent<Animator>();
        grabber.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        Set(grabber, "isLiza", isLiza);
        Host.Fill(grabber);
        var slots = new Transform[2];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = new GameObject(name + "Slot" + i).transform;
            slots[i].position = new Vector3(x + i, -3, 0);
        }
        Set(grabber, "positionBags", slots);
        Get<Transform>(grabber, "pointMoveBag").position = new Vector3(x - 1.5f, 0, 0);
        return grabber;
    }

    void Build()
    {
        game = Make<AirportIndorPart4Cases>("Controller");
        Set(game, "mainCamera", MainCamera());
        Host.Fill(game);
        roza = Get<Animator>(game, "rozaAnim");

        var finishPoint = new GameObject("FinishPoint").transform;
        finishPoint.position = new Vector3(6, 4, 0);
        // Family case i gets number i. The first test expects tapping family[i] to light ticks[i],
        // so this order and the tick order must match.
        family = Enumerable.Range(0, 5).Select(i => MakeCase("Family" + i, true, i, finishPoint, i)).ToArray();
        // Strangers get sorting orders 5 to 7, above the family's 0 to 4.
        strangers = Enumerable.Range(0, 3).Select(i => MakeCase("Stranger" + i, false, -1, finishPoint, 5 + i)).ToArray();
        game.casesList = family.Concat(strangers).ToArray();

        var panel = Make<PanelScriptS17>("Ticks");
        panel.gameObject.AddComponent<Alignment>().hAlign = Alignment.hAlignment.RIGHT;
        ticks = Enumerable.Range(0, 5).Select(i => Make<SpriteRenderer>("Tick" + i, panel.transform)).ToArray();
        foreach (var tick in ticks)
        {
            tick.enabled = false;
        }
        Set(panel, "ticks", ticks);

        // grabbers[0] is Liza. The second test picks the expected voice line and Roza's animator
        // bool from that.
        grabbers = new[] { MakeGrabber("LizaGrabber", -2, true), MakeGrabber("MalyshGrabber", -6, false) };

        var strip = new GameObject("Belt").transform;
        for (int i = 0; i < 3; i++)
        {
            var piece = Make<MovingStrip>("Strip" + i, strip);
            // The pieces sit at x = 4, 0 and -4.
            piece.transform.position = new Vector3(4 - 4 * i, -0.5f, 0);
            piece.speed = 1;
        }
        Make<FingerHelper>("FingerHelper");
        finish = MakeFinishPanel();
    }

    // Tappable: on the belt, on screen and past point 2 (the index runs ahead of the case).
    static bool PastPointTwo(MovingCase bag)
    {
        // A picked case is disabled, which drops it from this check. The x bounds keep only cases
        // past Belt[2] (x = 3) and not yet near the off-screen end (x = -11). A case at x = 2.5
        // passes; one at x = 5 does not.
        return bag.gameObject.activeInHierarchy && bag.enabled && bag.transform.position.x < 3 && bag.transform.position.x > -8;
    }

    static bool RozaWrongLine => new[] { "rz-26", "rz-27", "rz-28" }.Any(s => AudioController.IsSoundPlaying(s, StreamGroup.VOICE));

    [Fact]
    public void StrangersCaseIsNotOursAndFiveFamilyCasesFinish()
    {
        Play("s17AirportIndorPart4Cases", Build);
        // The controller reorders casesList, so it no longer matches the build order, and it
        // copies the list into casesQueue.
        Assert.False(game.casesList.SequenceEqual(family.Concat(strangers)));
        Assert.Equal(game.casesList, game.casesQueue);
        Assert.True(AudioController.IsSoundPlaying("Kid lounge 4 Loop", StreamGroup.MUSIC));
        Assert.True(AudioController.IsSoundPlaying("tape_in_airport", StreamGroup.FX));

        // Waits up to 40 s of game time for a stranger to reach the tappable stretch.
        Assert.True(RunUntil(() => strangers.Any(PastPointTwo), 40));
        MovingCase stranger = strangers.First(PastPointTwo);
        Host.Tap(stranger.transform.position);
        Assert.True(RozaWrongLine);
        Assert.True(roza.GetBool("TalkBool"));
        // A wrong tap only plays a line: the stranger keeps moving and no tick lights.
        Assert.True(stranger.enabled);
        Assert.DoesNotContain(ticks, t => t.enabled);

        for (int found = 0; found < 5; found++)
        {
            Assert.True(RunUntil(() => family.Any(PastPointTwo), 30), "found " + found);
            MovingCase bag = family.First(PastPointTwo);
            Host.Tap(bag.transform.position);
            Assert.False(bag.enabled);
            Assert.True(ticks[System.Array.IndexOf(family, bag)].enabled);
        }
        // The finish panel is not shown at the fifth tick. rz-29 follows within 1.5 s and the
        // panel within 3 s more.
        Assert.False(PanelShown(finish));
        Assert.True(RunUntil(() => AudioController.IsSoundPlaying("rz-29", StreamGroup.VOICE), 1.5f));
        Assert.True(roza.GetBool("TalkSunnyBool"));
        Assert.True(RunUntil(() => PanelShown(finish), 3));
        NoScriptErrors();
    }

    [Fact]
    public void EarlyTapsMissTheBeltSpeedsUpAndAGrabbedCaseComesBack()
    {
        Play("s17AirportIndorPart4Cases", Build);
        // The window 3.5 < x < 8 is still before point two, so the tap is ignored.
        Assert.True(RunUntil(() => family.Any(b => b.gameObject.activeSelf && b.transform.position.x is > 3.5f and < 8), 40));
        MovingCase bag = family.First(b => b.gameObject.activeSelf && b.transform.position.x > 3.5f);
        Host.Tap(bag.transform.position);
        Assert.True(bag.enabled);
        Assert.False(RozaWrongLine);
        Assert.DoesNotContain(ticks, t => t.enabled);

        Assert.True(RunUntil(() => bag.transform.position.x < -0.5f, 5));
        // Past x = -0.5 the belt speed doubles from 2 to 4. After the wrap it drops back to 2, and
        // the case returns to Belt[0] and joins the queue again.
        Assert.Equal(4, bag.movingSpeed);
        Assert.True(RunUntil(() => !bag.gameObject.activeSelf, 5));
        Assert.Equal(2, bag.movingSpeed);
        Assert.Equal(Belt[0], bag.transform.position);
        Assert.Contains(bag, game.casesQueue);

        // Waits up to 120 s until a grabber catches a case, which enables that case's BagBack.
        Assert.True(RunUntil(() => family.Any(b => b.GetComponent<BagBack>().enabled), 120));
        bag = family.First(b => b.GetComponent<BagBack>().enabled);
        var back = bag.GetComponent<BagBack>();
        var grabber = Get<StealBags>(back, "stealBag");
        Assert.False(bag.enabled);
        Assert.True(grabber.GetComponent<Animator>().GetBool("StealBag"));
        bool liza = grabber == grabbers[0];
        Assert.True(roza.GetBool(liza ? "TalkStopBool" : "TalkBool"));
        Assert.True(AudioController.IsSoundPlaying(liza ? "rz-24" : "rz-25", StreamGroup.VOICE));

        Host.Run(0.8f);
        // Tapping a stolen case after 0.8 s returns it within 1 s: the case moves again, BagBack
        // turns off and GetCanSteal reports true.
        Host.Tap(bag.transform.position);
        Assert.True(RunUntil(() => bag.enabled, 1));
        Assert.False(back.enabled);
        Assert.True(bag.GetCanSteal());
        Assert.Equal(Get<Transform>(grabber, "pointMoveBag").position, bag.transform.position);
        Host.Run(0.5f);
        Assert.True(bag.transform.position.x < grabber.transform.position.x - 1.6f);

        // A grabber with both slots full gives one case back (seeded: the one in the first slot); its next
        // catch takes the freed slot.
        StealBags thief = null;
        MovingCase[] Held(StealBags g) => family.Where(b => b.GetComponent<BagBack>().enabled && Get<StealBags>(b.GetComponent<BagBack>(), "stealBag") == g).ToArray();
        Assert.True(RunUntil(() => (thief = grabbers.FirstOrDefault(g => Held(g).Length == 2)) != null, 600));
        Host.Run(0.8f);
        Random.InitState(1);
        Host.Tap(Held(thief)[0].transform.position);
        Assert.True(RunUntil(() => Held(thief).Length == 1, 1));
        Assert.True(RunUntil(() => Held(thief).Length == 2, 600));
        Host.Run(0.8f);
        // The new catch must take the freed slot, not the slot of the case still held.
        Assert.NotEqual(Held(thief)[0].transform.position, Held(thief)[1].transform.position);
        NoScriptErrors();
    }
}
