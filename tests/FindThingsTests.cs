using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 12: s5FindThings, find the listed things and pack them into the case.
public class FindThingsTests : GameTest
{
    static readonly string[] Names = { "Notebook", "Magazine", "Swimsuit", "AlarmClock" };

    FindThings game;
    Thing[] things;
    Sofa sofa;
    Note note;
    FinishPanel panel;
    Nightstand nightstand;
    LightController lamp;
    Fan fan;

    // The room: `count` things (the first two inside the sofa), `listed` places on the note, the note, the sofa,
    // the case, the props and the finish panel.
    void BuildRoom(int count, int listed)
    {
        var camera = MainCamera();
        game = Make<FindThings>("FindThings");
        game.mainCamera = camera;
        game.spawnedList = new List<int>();
        game.nextThingInterval = 3;
        Host.Fill(game);
        Bag(false).enabled = false;
        Field("noteItemNames").SetValue(game, Enumerable.Range(0, listed).Select(i => Make<Text>("Item" + i)).ToArray());
        things = new Thing[count];
        for (int i = 0; i < count; i++)
        {
            Make<Transform>(Names[i], game.listThings).gameObject.SetActive(false);
            var thing = Make<Thing>(Names[i], game.thingsToFindList);
            thing.gameObject.AddComponent<SpriteRenderer>().sortingOrder = 10;
            thing.gameObject.AddComponent<BoxCollider2D>();
            thing.transform.position = new Vector3(-6 + 3 * i, -2, 0);
            thing.casePosition = new Vector2(6 + 0.5f * i, 3);
            thing.caseScale = 0.5f;
            thing.inSofa = i < 2;
            things[i] = thing;
        }
        for (int i = 0; i < listed; i++)
        {
            Make<Transform>("Place" + i, game.listPositions).position = new Vector3(-8 + i, 4.5f, 0);
            Make<Transform>("Tick" + i, game.notesListTicks).gameObject.SetActive(false);
        }

        sofa = Make<Sofa>("Sofa");
        sofa.transform.position = new Vector3(-4.5f, -2, 0);
        sofa.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(6, 2);
        Host.Fill(sofa);
        sofa.rightOpened.enabled = false;

        note = Make<Note>("Note");
        note.transform.position = new Vector3(10, -3, 0);
        note.gameObject.AddComponent<CircleCollider2D>();
        note.startPosition = new Vector3(6.5f, -2.5f, 0);
        note.startRotation = new Vector3(0, 0, 5);
        note.hidenRotation = new Vector3(0, 0, 30);
        note.hidenPosition = new[] { -9f, -4.5f, 9f }.Select(y => new Note.NotePosition { position = new Vector3(8, y, 0) }).ToArray();

        nightstand = Prop<Nightstand>(2);
        lamp = Prop<LightController>(-2);
        lamp.gameObject.AddComponent<SpriteRenderer>();
        lamp.stateSprites = new[] { Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero) };
        fan = Prop<Fan>(0);
        fan.rotatingSpeed = 90;

        panel = MakeFinishPanel();
    }

    static T Prop<T>(float x) where T : Component
    {
        var prop = Host.Fill(Make<T>(typeof(T).Name));
        prop.transform.position = new Vector3(x, 2, 0);
        prop.gameObject.AddComponent<BoxCollider2D>();
        return prop;
    }

    // The controller's private serialized fields.
    static FieldInfo Field(string name) => typeof(FindThings).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

    SpriteRenderer Bag(bool open) => (SpriteRenderer)Field(open ? "openBag" : "closeBag").GetValue(game);

    static bool Speaking(params string[] lines) => lines.Any(l => AudioControllerBase.IsSoundPlaying(l, StreamGroup.VOICE));

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, was {actual}");
    }

    [Fact]
    public void TappingTheListedThingsPacksThemAndSavesTheFlag()
    {
        Play("s5FindThings", () => BuildRoom(4, 3));
        Assert.True(RunUntil(() => Speaking("m-2"), 5));
        Thing inSofa = things.First(t => t.inSofa && t.isChoosed);
        Thing wrong = things.Single(t => !t.isChoosed);
        Vector3 sofaThingAt = inSofa.transform.position, wrongAt = wrong.transform.position;

        Host.Tap(sofaThingAt);
        Assert.False(game.isSofaOpened);
        Assert.Equal(3, game.spawnedList.Count);
        Assert.Equal(sofaThingAt, inSofa.transform.position);

        Host.Tap(new Vector3(-4.5f, -2, 0));
        Assert.True(game.isSofaOpened);
        Assert.True(sofa.rightOpened.enabled);

        Host.Tap(wrong.transform.position);
        Assert.True(Speaking("m-19", "m-20", "m-21", "m-22"));
        Assert.Equal(3, game.spawnedList.Count);
        Assert.True(wrong.GetComponent<BoxCollider2D>().enabled);

        foreach (var thing in things.Where(t => t.isChoosed))
        {
            Host.Tap(thing.transform.position);
            Host.Run(1);
            Assert.True(Speaking("m-23", "m-24", "m-25", "m-26"));
        }
        Assert.True(RunUntil(() => PanelShown(panel), 5));
        foreach (var thing in things.Where(t => t.isChoosed))
        {
            Near(thing.casePosition, thing.transform.position);
            Near(Vector3.one * 0.5f, thing.transform.localScale);
            Assert.Equal(60, thing.GetComponent<SpriteRenderer>().sortingOrder);
        }
        Assert.Equal(wrongAt, wrong.transform.position);
        Assert.All(game.notesListTicks.Cast<Transform>(), t => Assert.True(t.gameObject.activeSelf));
        Assert.True(Bag(false).enabled);
        Assert.False(Bag(true).enabled);
        Assert.True(BufferManager.GetVar<bool>(BufferVars.isFirstMinigameCompleted));
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstMinigameCompleted"));
        // The first tap on a thing stopped the naming, so it never finished.
        Assert.False(game.isStarted);
        NoScriptErrors();
    }

    [Fact]
    public void TheMotherNamesTheListAndRemindsTheNoteHidesAndThePropsReact()
    {
        Play("s5FindThings", () => BuildRoom(3, 3));
        var spawned = game.spawnedList.ToArray();
        string[] titles = { "Блокнот", "Журнал", "Купальник" }, sounds = { "m-9", "m-10", "m-11" };
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(titles[spawned[i]], ((Text[])Field("noteItemNames").GetValue(game))[i].text);
            Transform icon = game.listThings.GetChild(spawned[i]);
            Assert.True(icon.gameObject.activeSelf);
            Assert.Equal(game.listPositions.GetChild(i).position, icon.position);
        }
        var heard = new List<string>();
        string[] lines = { "m-1", "m-2", "m-9", "m-10", "m-11", "m-27" };
        Assert.True(RunUntil(() =>
        {
            string now = lines.FirstOrDefault(l => Speaking(l));
            if (now != null && heard.LastOrDefault() != now)
            {
                heard.Add(now);
            }
            return heard.Contains("m-27");
        }, 15));
        Assert.Equal(new[] { "m-1", "m-2" }.Concat(spawned.Select(i => sounds[i])).Append("m-27"), heard);
        Assert.True(game.isStarted);

        Near(note.startPosition, note.transform.position);
        Host.Tap(note.startPosition);
        Host.Run(1);
        Near(new Vector3(8, -4.5f, 0), note.transform.position);
        Host.Tap(note.transform.position);
        Host.Run(1);
        Near(note.startPosition, note.transform.position);

        Host.Tap(nightstand.transform.position);
        Near(new Vector3(0.225f, 0.439f, 0), nightstand.drawer.localPosition);
        Host.Tap(nightstand.transform.position);
        Near(Vector3.zero, nightstand.drawer.localPosition);

        Host.Tap(lamp.transform.position);
        Assert.True(lamp.enablerLight.activeSelf && lamp.fader.activeSelf && lamp.blindLeft.enabled);
        Assert.Equal(0.3f, lamp.mainLight.intensity);
        Host.Tap(lamp.transform.position);
        Assert.False(lamp.enablerLight.activeSelf);
        Assert.Same(lamp.stateSprites[1], lamp.GetComponent<SpriteRenderer>().sprite);
        Host.Tap(lamp.transform.position);
        Assert.False(lamp.blindLeft.enabled || lamp.blindRight.enabled);
        Assert.Same(lamp.stateSprites[0], lamp.GetComponent<SpriteRenderer>().sprite);

        Host.Tap(fan.transform.position);
        Host.Run(1);
        float turned = fan.aerofoil.eulerAngles.z;
        Assert.NotEqual(0f, turned);
        Host.Run(8);
        turned = fan.aerofoil.eulerAngles.z;
        Host.Run(1);
        Assert.Equal(turned, fan.aerofoil.eulerAngles.z);
        NoScriptErrors();
    }
}
