/*
 * Tests the things-sorting game, in which the player drags nine items into three cases and a piece
 * of rubbish onto the sofa. The builder lays out trigger cases, items, rubbish and sofa slots.
 * DragOnto moves the finger so that an item, held offset from it, lands on the target. The tests
 * watch sortedCount, isTouchAllow and the voice lines that play. Sorting all nine saves the
 * completion flag both in BufferManager and in PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Issue 13: s6ThingsSorting, drag the things into their cases; rubbish goes onto the sofa.
public class ThingsSortingTests : GameTest
{
    /// <summary>
    /// Item i belongs to CaseNames[i % 3]: items 0, 3 and 6 go to MamaCase, items 1, 4 and 7 to
    /// PapaCase, and items 2, 5 and 8 to KidsCase.
    /// </summary>
    static readonly string[] CaseNames = { "MamaCase", "PapaCase", "KidsCase" };
    // MovingBase holds an item up and to the left of the finger.
    static readonly Vector3 Grip = new Vector3(0.75f, -0.75f, 0);

    ThingsSorting game;
    ThingToSort[] items;
    Transform[] cases;
    GarbageThing rubbish;
    GarbageSofa sofa;
    FinishPanel panel;

    // Three cases (triggers holding an inactive placed copy of each of their items), nine items in a row at the
    // bottom (4 and 7 with the joke), a piece of rubbish and the sofa with seven slots.
    void BuildRoom()
    {
        MainCamera();
        Make<EventSystem>("EventSystem");
        game = Host.Fill(Make<ThingsSorting>("ThingsSorting"));
        game.rozaTalk = new[] { "Roza_talk1", "Roza_talk2" };
        cases = new Transform[3];
        for (int c = 0; c < 3; c++)
        {
            var box = Make<BoxCollider2D>(CaseNames[c]);
            box.isTrigger = true;
            box.size = new Vector2(3, 2);
            // The cases sit at x = -5, 0 and 5, all at y = 2.5.
            box.transform.position = new Vector3(-5 + 5 * c, 2.5f, 0);
            cases[c] = box.transform;
        }
        items = new ThingToSort[9];
        for (int i = 0; i < 9; i++)
        {
            var item = Make<ThingToSort>("Item" + i);
            item.gameObject.AddComponent<SpriteRenderer>().sortingOrder = 3;
            item.gameObject.AddComponent<BoxCollider2D>();
            // Items are spaced 1.75 apart along y = -3.5, from x = -7 for item 0 to x = 7 for item
            // 8.
            item.transform.position = new Vector3(-7 + 1.75f * i, -3.5f, 0);
            item.phrase = "rz-" + (i + 2);
            item.caseName = CaseNames[i % 3];
            item.withJoke = i == 4 || i == 7;
            item.isInteractible = true;
            Host.Fill(item);
            // Each case holds an inactive copy named like its item. The first test expects every
            // copy to be active at the end.
            Make<Transform>(item.name, cases[i % 3]).gameObject.SetActive(false);
            items[i] = item;
        }
        rubbish = Make<GarbageThing>("Wrapper");
        rubbish.tag = "Garbage";
        rubbish.gameObject.AddComponent<SpriteRenderer>().sortingOrder = 3;
        rubbish.gameObject.AddComponent<BoxCollider2D>();
        // This is also the point the second test later tries to drag the rubbish back to.
        rubbish.transform.position = new Vector3(7.5f, 0.5f, 0);
        rubbish.isInteractible = true;
        sofa = Make<GarbageSofa>("Sofa");
        var seat = sofa.gameObject.AddComponent<BoxCollider2D>();
        seat.isTrigger = true;
        seat.size = new Vector2(4, 1.5f);
        sofa.transform.position = new Vector3(-6, -0.5f, 0);
        for (int s = 0; s < 7; s++)
        {
            // The seven slots run from local x -1.5 to 1.5 in steps of 0.5. With the sofa at x =
            // -6, that is world x -7.5 to -4.5.
            Make<Transform>("Slot" + s, sofa.transform).localPosition = new Vector3(-1.5f + 0.5f * s, 0, 0);
        }
        panel = MakeFinishPanel();
    }

    static void DragOnto(MovingBase item, Vector3 target)
    {
        // The finger ends at target + Grip, which is down and to the right of the target. The
        // item, held up and to the left of the finger, then lands on the target itself.
        Host.Drag(item.transform.position, target + Grip);
    }

    /// <summary>
    /// The result is true if any of the given lines is playing on the voice stream.
    /// </summary>
    static bool Speaking(params string[] lines) => lines.Any(l => AudioControllerBase.IsSoundPlaying(l, StreamGroup.VOICE));

    [Fact]
    public void DraggingTheNineItemsOntoTheirCasesSavesTheFlag()
    {
        Play("s6ThingsSorting", BuildRoom);
        Assert.True(RunUntil(() => game.isTouchAllow, 3));

        ThingToSort first = items[0];
        Vector3 start = first.transform.position;
        // Item 0 belongs to MamaCase, so dropping it on PapaCase plays its phrase and sends it
        // back to where it started.
        DragOnto(first, cases[1].position);
        Assert.True(Speaking(first.phrase));
        // Pressed again on its way back, it is not grabbed.
        Host.Press(first.transform.position);
        Host.Run(1);
        Host.MoveTo(new Vector3(0, -3, 0));
        Assert.Equal(start, first.transform.position);
        Host.Release();
        Host.Run(1);
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal(3, first.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(0, game.sortedCount);

        for (int i = 0; i < 9; i++)
        {
            DragOnto(items[i], cases[i % 3].position);
            Assert.False(items[i].gameObject.activeSelf);
            Assert.Equal(i + 1, game.sortedCount);
            // Touch is allowed again before the next drag. Items 4 and 7 carry the joke, so this
            // wait can be longer for them.
            Assert.True(RunUntil(() => game.isTouchAllow, 5));
        }
        Assert.True(RunUntil(() => PanelShown(panel), 5));
        Assert.All(cases.SelectMany(c => c.Cast<Transform>()), copy => Assert.True(copy.gameObject.activeSelf));
        Assert.True(BufferManager.GetVar<bool>(BufferVars.isSecondMinigameCompleted));
        Assert.Equal(1, PlayerPrefs.GetInt("isSecondMinigameCompleted"));
        NoScriptErrors();
    }

    [Fact]
    public void TouchWaitsForRozaRubbishStaysOnTheSofaAndTheJokeIsToldOnce()
    {
        Play("s6ThingsSorting", BuildRoom);
        Vector3 start = items[0].transform.position;
        // Touch is not yet allowed, so a drop on the correct case sorts nothing: rz-1 plays
        // instead and the item returns to its start.
        DragOnto(items[0], cases[0].position);
        Assert.True(Speaking("rz-1"));
        Assert.Equal(start, items[0].transform.position);
        Assert.Equal(0, game.sortedCount);
        Assert.True(RunUntil(() => game.isTouchAllow, 3));

        DragOnto(rubbish, sofa.transform.position);
        Assert.True(Speaking("rz-12", "rz-13", "rz-14", "rz-15", "rz-16"));
        Host.Run(1);
        Vector3 placed = rubbish.transform.position;
        // The rubbish ends exactly on one of the sofa's slot positions.
        Assert.Contains(placed, sofa.transform.Cast<Transform>().Select(s => s.position));
        Assert.False(rubbish.isInteractible);
        // The rubbish is no longer interactible, so dragging it back to its start leaves it in its
        // slot.
        DragOnto(rubbish, new Vector3(7.5f, 0.5f, 0));
        Host.Run(1);
        Assert.Equal(placed, rubbish.transform.position);
        Assert.Equal(0, game.sortedCount);

        // The first joke: the item's line, Druzhok, Roza's answer, with touch blocked throughout.
        var heard = new List<string>();
        // Item 4 goes to PapaCase (4 % 3 = 1), and being the first joke item it blocks touch while
        // the joke plays.
        DragOnto(items[4], cases[1].position);
        Assert.Equal(1, game.sortedCount);
        Assert.False(game.isTouchAllow);
        // A correct drop made while the joke blocks touch is ignored, and the item stays active.
        DragOnto(items[0], cases[0].position);
        Assert.True(items[0].gameObject.activeSelf);
        Assert.True(RunUntil(() =>
        {
            // Each line is recorded when it starts. A line already at the end of the list is not
            // added again, so a line heard over many steps counts once.
            string now = new[] { "rz-6", "dr-1", "rz-8" }.FirstOrDefault(l => Speaking(l));
            if (now != null && heard.LastOrDefault() != now)
            {
                heard.Add(now);
            }
            return game.isTouchAllow;
        }, 5));
        Assert.Equal(new[] { "rz-6", "dr-1", "rz-8" }, heard);
        Assert.Equal(1, game.sortedCount);

        // Item 7 also carries the joke, but this time only rz-8_1 plays and touch stays allowed.
        DragOnto(items[7], cases[1].position);
        Assert.True(Speaking("rz-8_1"));
        Assert.True(game.isTouchAllow);
        Assert.Equal(2, game.sortedCount);
        NoScriptErrors();
    }
}
