/*
 * Drives the s12BaggageInspection scene with simulated presses, drags and timed runs, and checks
 * what the game scripts do in response. Build assembles the scene by hand for Play: a belt with
 * trigger zones, an eleven-item scrolling shelf, a scanner with one hidden image per bag colour at
 * Slot, and eight bags in a row at y -20, and then wires all of them into the script fields. Each
 * test first calls Start, which plays the scene and waits up to 12 seconds for the current bag to
 * become interactible. The tests then move bags and items with DragOnto, RideToScanner and
 * DropItem, and assert on positions, voice lines and scanner state. The instance fields keep the
 * pieces Build made so that the tests can reach them afterwards.
 */
using System.Collections.Generic;
using System.Reflection;
using Galvovan;
using OBTAVEL;
using OBTAVEL_Tutorials;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Issue 16: s12BaggageInspection, three bags through the scanner.
public class BaggageTests : GameTest
{
    // The bags list as the scene holds it: 0 orange and 1 black (never both in one game), then the others.
    static readonly BagColor[] BagColors =
    {
        BagColor.Orange, BagColor.Black, BagColor.Blue, BagColor.Green,
        BagColor.LightBlue, BagColor.Red, BagColor.Violet, BagColor.Yellow,
    };

    // What each colour's scanner image holds: the items HelperScaner lights for that colour.
    static readonly Dictionary<BagColor, Things[]> Contents = new Dictionary<BagColor, Things[]>
    {
        { BagColor.Black, new[] { Things.glasses, Things.alarm } },
        { BagColor.Blue, new[] { Things.camera, Things.cap } },
        { BagColor.Green, new[] { Things.teddy } },
        { BagColor.LightBlue, new[] { Things.doll, Things.alarm } },
        { BagColor.Orange, new[] { Things.wallet, Things.razor } },
        { BagColor.Red, new[] { Things.alarm, Things.camera } },
        { BagColor.Violet, new[] { Things.book, Things.magazine } },
        { BagColor.Yellow, new[] { Things.hat, Things.razor } },
    };

    /// <summary>
    /// World point shared by the scanner screen, every scanner image and its items; DropItem and
    /// the third test drag shelf items onto it.
    /// </summary>
    static readonly Vector3 Slot = new Vector3(5.7f, 0.89f, 0);

    BaggageInspection game;
    Scaner scaner;
    TapeController tape;
    ItemsScrollList list;
    ItemsScrollButton left, right;
    FinishPanel finish;
    GameObject darkLeft;
    /// <summary>
    /// Each Things value mapped to its shelf item, filled in by Build.
    /// </summary>
    readonly Dictionary<Things, BaggageThingMovable> items = new Dictionary<Things, BaggageThingMovable>();

    /// <summary>
    /// Makes an object carrying a SpriteRenderer with a blank sprite at the given world position,
    /// since position is set after parenting. It returns the object's existing T if there is one
    /// (Transform, or the SpriteRenderer just added), and otherwise adds T.
    /// </summary>
    static T Sprite<T>(string name, Vector3 position, int order, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = new Sprite();
        sr.sortingOrder = order;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// The box's size is local, so it scales with the object's lossyScale, as the collider stub
    /// computes extents.
    /// </summary>
    static void Trigger(Component c, string tag, Vector2 size)
    {
        c.tag = tag;
        var box = c.gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = size;
    }

    void Build()
    {
        var camera = MainCamera();
        finish = MakeFinishPanel();
        Make<FingerHelper>("FingerHelper");
        // One firework, so a second match while it still plays finds every system busy.
        var particles = Make<ParticlePlay>("Particles");
        Set(particles, "particles", new[] { Make<ParticleSystem>("particle", particles.transform) });

        var dialogs = Make<BaggageInspectionDialogs>("Dialogs");
        var liza = Make<SkeletonAnimation>("Liza");
        var malysh = Make<SkeletonAnimation>("Malysh");
        Set(dialogs, "lizaAnimator", liza);
        Set(dialogs, "malyshAnimator", malysh);

        // The belt: three segments, the bag's drop point, and the trigger zones along it.
        tape = Make<TapeController>("Tape");
        tape.transform.position = new Vector3(0, -1.5f, 0);
        // A 16 by 1 trigger at (0, -1.5), spanning x -8 to 8 along the belt.
        Trigger(tape, "Tape", new Vector2(16, 1));
        tape.elements = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Segment i sits at x -6 + 6i and is scaled to 6 wide, so the three tile x -9 to 9;
            // for example, segment 0 covers -9 to -3.
            tape.elements[i] = Sprite<Transform>("segment" + i, new Vector3(-6 + 6 * i, -1.5f, 1), 1);
            tape.elements[i].localScale = new Vector3(6, 1, 1);
        }
        tape.speed = 4;
        tape.rightOffset = 9;
        tape.bagPosition = new GameObject("bagPosition").transform;
        tape.bagPosition.position = new Vector3(-4, -1.5f, 0);
        var stop = new GameObject("BagStop");
        stop.transform.position = new Vector3(7.5f, -1.5f, 0);
        // Unit trigger at x 7.5, near the right end of the belt's trigger zone.
        Trigger(stop.transform, "BagStop", Vector2.one);

        // The shelf: eleven items in a scrolling list, borders at +-5, arrows at the screen edges.
        var shelf = Make<Alignment>("Shelf");
        shelf.transform.position = new Vector3(0, 3.5f, 0);
        shelf.hAlign = Alignment.hAlignment.CENTER;
        list = Make<ItemsScrollList>("ItemsList", shelf.transform);
        list.leftBorder = Make<Transform>("leftBorder", shelf.transform);
        list.leftBorder.localPosition = new Vector3(-5, 0, 0);
        list.rightBorder = Make<Transform>("rightBorder", shelf.transform);
        list.rightBorder.localPosition = new Vector3(5, 0, 0);
        list.moveStep = 1.5f;
        list.hz1 = -3;
        list.hz2 = 3;
        list.scrollElements = new List<Transform>();
        var helper = Make<HelperScaner>("HelperScaner");
        string[] helperFields = { "razor", "magazine", "hat", "cap", "alarm", "glasses", "cameraThing", "tedy", "wallet", "doll", "book" };
        for (int i = 0; i < 11; i++)
        {
            // Items start at x -7.5 + 1.5i, from -7.5 to 7.5, and lie partly outside the list
            // borders at plus or minus 5. Item i gets type i + 1 and helper field i, so
            // helperFields and the Things values are paired by index.
            var item = Sprite<BaggageThingMovable>(helperFields[i], new Vector3(-7.5f + 1.5f * i, 3.5f, 0), 13, list.transform);
            item.type = (Things)(i + 1);
            item.tag = "Thing";
            item.gameObject.AddComponent<BoxCollider2D>();
            Set(item, "scaleAdd", 0.2f);
            Set(helper, helperFields[i], item);
            list.scrollElements.Add(item.transform);
            items[item.type] = item;
        }
        // The arrows sit at x plus or minus 8.5, outside both borders, with a higher sorting order
        // than the items.
        left = Sprite<ItemsScrollButton>("buttonLeft", new Vector3(-8.5f, 3.5f, 0), 15, shelf.transform);
        right = Sprite<ItemsScrollButton>("buttonRight", new Vector3(8.5f, 3.5f, 0), 15, shelf.transform);
        right.isRight = true;
        foreach (var button in new[] { left, right })
        {
            button.list = list;
            button.gameObject.AddComponent<BoxCollider2D>();
        }
        Set(list, "buttonLeft", left.gameObject);
        Set(list, "buttonRight", right.gameObject);
        darkLeft = new GameObject("darkBtnLeft");
        // Starts inactive; the third test expects it to be active after the list is scrolled fully
        // left, and inactive again after one right tap.
        darkLeft.SetActive(false);
        Set(list, "darkBtnLeft", darkLeft);
        Host.Fill(list);

        // The scanner on the belt, its screen and one hidden image per bag colour at the slot.
        scaner = Make<Scaner>("Scanner");
        scaner.transform.position = new Vector3(3, -1.5f, 0);
        Trigger(scaner, "Scanner", Vector2.one);
        scaner.screen = Sprite<SpriteRenderer>("screen", Slot, 2);
        scaner.scannerImages = new GameObject("scannerImages").transform;
        scaner.scannerImages.position = Slot;
        Set(scaner, "helperScaner", helper);
        foreach (var pair in Contents)
        {
            // One image per Contents entry, eight in all. Each has a 2 by 2 trigger and one
            // BaggageThing child per listed item, added in list order, and each starts inactive.
            var image = Sprite<ScannerImage>("image" + pair.Key, Slot, 3, scaner.scannerImages);
            image.color = pair.Key;
            var box = image.gameObject.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(2, 2);
            Set(image, "scroll", list);
            foreach (var thing in pair.Value)
            {
                Sprite<BaggageThing>(thing.ToString(), Slot, 4, image.transform).type = thing;
            }
            image.gameObject.SetActive(false);
        }

        game = Make<BaggageInspection>("BaggageInspection");
        game.tapeController = tape;
        game.scaner = scaner;
        game.bags = new List<Bag>();
        for (int i = 0; i < BagColors.Length; i++)
        {
            // Bag i is at x -8 + 2i, y -20, well below the spawn points at y -3.8 (x -7 to -1).
            var bag = Sprite<Bag>("bag" + BagColors[i], new Vector3(-8 + 2 * i, -20, 0), 6);
            bag.color = BagColors[i];
            bag.gameObject.AddComponent<BoxCollider2D>();
            game.bags.Add(bag);
        }
        game.spawnPoints = new List<Transform>();
        for (int i = 0; i < 4; i++)
        {
            var point = new GameObject("spawn" + i).transform;
            point.position = new Vector3(-7 + 2 * i, -3.8f, 0);
            game.spawnPoints.Add(point);
        }
        Set(game, "mainCamera", camera);
        Set(game, "malysh", malysh.gameObject);
        Set(game, "shelfPosition", shelf);
        Host.Fill(game);
    }

    void Start()
    {
        Play("s12BaggageInspection", Build);
        // Every test begins here, so each one fails early if no bag becomes interactible within 12
        // seconds of play.
        Assert.True(RunUntil(() => game.GetCurrentBag().isInteractible, 12));
    }

    /// <summary>
    /// Returns the first bag other than the current one that is above y -5, that is, one that has
    /// left the -20 row where Build put it, or null if there is none.
    /// </summary>
    Bag WrongBag()
    {
        foreach (var bag in game.bags)
        {
            if (bag != game.GetCurrentBag() && bag.transform.position.y > -5)
            {
                return bag;
            }
        }
        return null;
    }

    // Drags the target bag onto the belt and waits for the scan.
    void RideToScanner()
    {
        DragOnto(game.GetCurrentBag().transform.position, tape.bagPosition.position);
        Assert.True(RunUntil(() => scaner.scanning, 6));
    }

    // Presses, moves just past the drag threshold, then carries the grabbed object until it sits on the target.
    static void DragOnto(Vector3 from, Vector3 to)
    {
        // The last MoveTo is to + nudge, so the pointer ends 0.3 to the right of the target. For
        // example, from (0,0) to (4,0) it visits x 0.3, 1.3, 2.3, 3.3 and 4.3.
        var nudge = new Vector3(0.3f, 0, 0);
        Host.Press(from);
        for (int i = 0; i <= 4; i++)
        {
            Host.MoveTo(from + nudge + (to - from) * (i / 4f));
        }
        Host.Release();
    }

    // Scrolls the shelf until the item shows, then drags it onto the slot.
    void DropItem(Things type)
    {
        var item = items[type];
        // At most six taps are made, and they stop as soon as the item is active. An item right of
        // centre gets the left arrow and one left of it gets the right arrow.
        for (int i = 0; i < 6 && !item.gameObject.activeSelf; i++)
        {
            Host.Tap((item.transform.position.x > 0 ? left : right).transform.position);
        }
        DragOnto(item.transform.position, Slot);
        Host.Run(0.5f, 0.1f);
    }

    [Fact]
    public void ThreeBagsGoThroughTheScannerToTheFinishPanel()
    {
        Start();
        // A bag that is not the target, dragged onto the belt, must play lz-42, return to where it
        // was within 1.5 seconds and leave the belt empty.
        var wrong = WrongBag();
        Vector3 home = wrong.transform.position;
        DragOnto(home, tape.bagPosition.position);
        Assert.True(Playing("lz-42"));
        Host.Run(1.5f, 0.1f);
        Assert.True(Vector3.Distance(home, wrong.transform.position) < 0.01f);
        Assert.False(game.IsAnyOnTape());

        var seen = new List<BagColor>();
        for (int round = 0; round < 3; round++)
        {
            var bag = game.GetCurrentBag();
            seen.Add(bag.color);
            // Liza plays rounds 0 and 2, and Malysh plays round 1.
            Assert.Equal(round == 1 ? Players.Malysh : Players.Liza, game.currentPlayer);
            RideToScanner();
            foreach (var type in Contents[bag.color])
            {
                DropItem(type);
            }
            Assert.False(scaner.scanning);
            // After the last round there is no next bag to wait for, so the condition is true at
            // once when round is 2.
            Assert.True(Host.RunUntil(() => round == 2 || game.GetCurrentBag().isInteractible && game.GetCurrentBag() != bag, 12, 0.1f));
        }
        Assert.True(Host.RunUntil(() => PanelShown(finish), 15, 0.1f));
        // The three rounds must each have used a different bag colour.
        Assert.Equal(3, new HashSet<BagColor>(seen).Count);
        NoScriptErrors();
    }

    static bool Playing(params string[] lines)
    {
        return System.Array.Exists(lines, line => AudioController.IsSoundPlaying(line, StreamGroup.VOICE));
    }

    [Fact]
    public void TipsRepeatAndOnlyAQuickTapOnTheTargetSendsItToTheBelt()
    {
        Start();
        var target = game.GetCurrentBag();
        var wrong = WrongBag();
        Vector3 home = target.transform.position;
        // The tip voice plays first and the finger hint appears after it; both must repeat within
        // their time limits.
        Assert.True(Host.RunUntil(() => Playing("lz-29"), 6, 0.1f));
        Assert.True(Host.RunUntil(() => FingerManager.Finger.gameObject.activeSelf, 12, 0.1f));

        Host.Tap(wrong.transform.position);
        Assert.True(Playing("lz-42"));
        // Tapping the wrong bag plays lz-42 and hides the finger hint.
        Assert.False(FingerManager.Finger.gameObject.activeSelf);

        // A half-second press on the target bag counts as a hold, not a tap, so the bag must stay
        // where it was and the belt must stay empty.
        Host.Press(home);
        Host.Run(0.5f, 0.1f);
        Host.Release();
        Host.Run(1, 0.1f);
        Assert.Equal(home, target.transform.position);
        Assert.False(game.IsAnyOnTape());

        Host.Tap(home);
        Assert.True(Host.RunUntil(() => game.IsAnyOnTape(), 1));
        Assert.True(Playing("lz-43"));
        // The bag and the belt keep the belt's speed when the frames come slower than the first one on it.
        float bagX = target.transform.position.x, beltX = tape.elements[0].position.x;
        Host.Run(0.3f, 0.1f);
        // At speed 4, 0.3 seconds of running moves the bag and the first segment by 1.2, checked
        // to three decimal places.
        Assert.Equal(bagX + 0.3f * tape.speed, target.transform.position.x, 3);
        Assert.Equal(beltX + 0.3f * tape.speed, tape.elements[0].position.x, 3);
        Assert.Equal(tape.bagPosition.position.y, target.transform.position.y);
        // Once the target is on the belt, the other bags stop reacting, so tapping one plays no
        // lz-42.
        Assert.False(wrong.isInteractible);
        Host.Tap(wrong.transform.position);
        Assert.False(Playing("lz-42"));
        Assert.True(RunUntil(() => scaner.scanning, 6));
        NoScriptErrors();
    }

    [Fact]
    public void ItemsMoveOnlyWhileScanningAndEachSlotMatchesOnce()
    {
        Start();
        var color = game.GetCurrentBag().color;
        var item = items[Contents[color][0]];
        DropItem(item.type);
        // Before a scan starts, a dropped item goes back to the shelf row at y 3.5.
        Assert.Equal(3.5f, item.transform.position.y);

        for (int i = 0; i < 3; i++)
        {
            Host.Tap(left.transform.position);
        }
        // Three taps of moveStep 1.5 would give -4.5, but the expected -3 equals hz1, where the
        // list stops.
        Assert.Equal(-3, list.transform.position.x, 3);
        Assert.True(darkLeft.activeSelf);
        Host.Tap(right.transform.position);
        Assert.False(darkLeft.activeSelf);

        RideToScanner();
        Vector3 home = item.transform.position;
        Transform image = null;
        foreach (Transform child in scaner.scannerImages)
        {
            if (child.GetComponent<ScannerImage>().color == color)
            {
                image = child;
            }
        }
        // While scanning, exactly one scanner image is shown: the one for the current bag's
        // colour.
        int shown = 0;
        foreach (Transform child in scaner.scannerImages)
        {
            shown += child.gameObject.activeSelf ? 1 : 0;
        }
        Assert.Equal(1, shown);
        Assert.True(image.gameObject.activeSelf);
        DragOnto(home, Slot);
        // Child 0 is the image's first listed item, which is the same type as the one dragged, so
        // a match hides it, plays one of four lines and sends the item back home.
        Assert.False(image.GetChild(0).gameObject.activeSelf);
        Assert.True(Playing("lz-46", "lz-47", "lz-48", "lz-49"));
        Assert.Equal(home, item.transform.position);
        Assert.True(scaner.scanning);

        // Dropping the same item again no longer matches, so a different set of lines plays. The
        // item travels back (onRoad) and is home within 0.6 seconds, and the scan goes on because
        // the bag's second item is still unfound.
        DragOnto(home, Slot);
        Assert.True(Playing("lz-50", "lz-51", "lz-52"));
        Assert.True(item.onRoad);
        Host.Run(0.6f, 0.1f);
        Assert.False(item.onRoad);
        Assert.True(Vector3.Distance(home, item.transform.position) < 0.01f);
        Assert.True(scaner.scanning);
        NoScriptErrors();
    }
}
