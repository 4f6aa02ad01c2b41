using System;
using System.Linq;
using System.Reflection;
using Galvovan;
using OBTAVEL;
using s14update;
using UnityEngine;
using Xunit;

// Issue 17: s14FindTheTicket, scan each ticket and match it to its passport.
public class FindTheTicketTests : GameTest
{
    static readonly Vector3 CheckSpot = new Vector3(3, 2, 0);
    static readonly Vector3 ScannerAt = new Vector3(3, -3, 0);

    s14FindTheTicket game;
    Ticket[] tickets;
    Passport passport;
    GameObject[] photos;
    FinishPanel finish;

    // The scene as its asset holds it, with blank art: the tickets wait in their holder with both colliders off,
    // the scanner is a trigger tagged Scanner, the passports are children tagged with the characters' names.
    void Build()
    {
        var camera = MainCamera();
        game = Make<s14FindTheTicket>("Controller");
        Set(game, "mainCamera", camera);
        game.startTicketCheckPositon = new GameObject("CheckSpot").transform;
        game.startTicketCheckPositon.position = CheckSpot;

        game.scanner = Host.Fill(Make<TicketScanner>("Scanner"));
        game.scanner.tag = "Scanner";
        game.scanner.transform.position = ScannerAt;
        game.scanner.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;

        passport = Host.Fill(Make<Passport>("Passports"));
        game.passport = passport;
        int n = 0;
        foreach (Players who in Enum.GetValues(typeof(Players)))
        {
            var p = new GameObject(who.ToString());
            p.tag = who.ToString();
            p.transform.SetParent(passport.transform, false);
            p.transform.localPosition = new Vector3(-3.5f + 1.6f * (n % 4), -1.5f + 2.5f * (n / 4), 0);
            p.AddComponent<SpriteRenderer>();
            p.AddComponent<BoxCollider2D>();
            n++;
        }

        game.monitor = Make<MonitorPhotos>("Monitor");
        var photoType = typeof(MonitorPhotos).GetNestedType("Photo", BindingFlags.NonPublic);
        var entries = Array.CreateInstance(photoType, n);
        photos = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            photos[i] = new GameObject("Photo" + (Players)i);
            photos[i].transform.SetParent(game.monitor.transform, false);
            photos[i].SetActive(false);
            object entry = Activator.CreateInstance(photoType);
            photoType.GetField("character").SetValue(entry, (Players)i);
            photoType.GetField("photo").SetValue(entry, photos[i]);
            entries.SetValue(entry, i);
        }
        Set(game.monitor, "photo", entries);

        var holder = new GameObject("Tickets").transform;
        holder.position = new Vector3(6, 4, 0);
        Set(game, "ticketHolder", holder);
        tickets = new Ticket[n];
        for (int i = 0; i < n; i++)
        {
            var t = new GameObject("Ticket" + i);
            t.tag = "Ticket";
            t.transform.SetParent(holder, false);
            t.transform.localPosition = new Vector3(0.2f * i, 0, 0);
            t.AddComponent<SpriteRenderer>();
            t.AddComponent<BoxCollider2D>().enabled = false;
            t.AddComponent<CircleCollider2D>().enabled = false;
            tickets[i] = t.AddComponent<Ticket>();
        }
        Host.Fill(game);
        Make<FingerHelper>("FingerHelper");
        finish = MakeFinishPanel();
    }

    Transform Right => passport.GetCurrentPassport(game.playerTicketOrder.ToString());

    Transform Wrong => passport.GetCurrentPassport(Enum.GetValues(typeof(Players)).Cast<Players>()
        .First(p => p != game.playerTicketOrder && passport.GetCurrentPassport(p.ToString()).gameObject.activeSelf).ToString());

    static bool WrongLinePlays => Enumerable.Range(14, 4).Any(i => AudioController.IsSoundPlaying("th-" + i, StreamGroup.FX));

    bool Ready(int round) => game.gameStage == s14FindTheTicket.GameStage.Scanner && tickets[round].transform.position == CheckSpot;

    [Fact]
    public void WrongPassportSendsTheTicketBackAndSevenRightOnesFinish()
    {
        Play("s14FindTheTicket", Build);
        Assert.True(RunUntil(() => Ready(0), 5));

        Host.Drag(CheckSpot, ScannerAt);
        Assert.Equal(s14FindTheTicket.GameStage.Ticket, game.gameStage);
        Assert.Equal(Color.green, game.scanerIndicator.color);
        Assert.True(photos[(int)game.playerTicketOrder].activeSelf);
        Assert.False(WrongLinePlays);
        Host.Run(1.1f);
        Assert.Equal(CheckSpot, tickets[0].transform.position);

        Transform wrong = Wrong;
        Host.Drag(CheckSpot, wrong.position);
        Assert.True(WrongLinePlays);
        Host.Run(1.1f);
        Assert.Equal(CheckSpot, tickets[0].transform.position);
        Assert.True(wrong.gameObject.activeSelf);

        var done = new System.Collections.Generic.HashSet<Players>();
        for (int round = 0; round < 7; round++)
        {
            Assert.True(round == 0 || RunUntil(() => Ready(round), 5), "round " + round);
            Players who = game.playerTicketOrder;
            Assert.True(done.Add(who));
            Transform right = Right;
            Host.Drag(CheckSpot, ScannerAt);
            Host.Drag(ScannerAt, right.position);
            Host.Run(0.6f);
            Assert.False(tickets[round].gameObject.activeSelf);
            Assert.False(right.gameObject.activeSelf);
        }
        Assert.False(PanelShown(finish));
        Assert.True(RunUntil(() => PanelShown(finish), 3));
        NoScriptErrors();
    }

    static bool FingerAt(Vector3 point)
    {
        var finger = OBTAVEL_Tutorials.FingerManager.Finger;
        return finger.gameObject.activeSelf && finger.transform.position == point;
    }

    static readonly string[] Lines = { "th-11", "th-12", "th-9", "th-6", "th-10", "th-7", "th-8" };

    string Line => Lines[(int)game.playerTicketOrder];

    [Fact]
    public void DropsCountOnlyAfterAScanAndTheLinesAndHintsFollowTheStage()
    {
        Play("s14FindTheTicket", Build);
        Assert.True(RunUntil(() => Ready(0), 5));
        Assert.True(RunUntil(() => FingerAt(ScannerAt), 7));

        Transform right = Right;
        Host.Drag(CheckSpot, right.position);
        Host.Run(1.1f);
        Assert.Equal(CheckSpot, tickets[0].transform.position);
        Assert.True(right.gameObject.activeSelf);
        Assert.False(WrongLinePlays);
        Assert.Equal(s14FindTheTicket.GameStage.Scanner, game.gameStage);

        Host.Drag(CheckSpot, ScannerAt);
        Assert.True(AudioController.IsSoundPlaying(Line, StreamGroup.FX));
        Host.Drag(ScannerAt, new Vector3(0, 4, 0));
        Assert.True(RunUntil(() => AudioController.IsSoundPlaying("th-13", StreamGroup.FX), 1.5f));
        Assert.False(WrongLinePlays);
        Assert.True(RunUntil(() => FingerAt(right.position), 10));
        Assert.Equal(CheckSpot, tickets[0].transform.position);
        Host.Drag(CheckSpot, right.position);

        Assert.True(RunUntil(() => Ready(1), 5));
        string line = Line;
        Host.Drag(CheckSpot, ScannerAt);
        Host.Drag(ScannerAt, Wrong.position);
        Assert.True(WrongLinePlays);
        Assert.False(AudioController.IsSoundPlaying(line));
        Assert.True(RunUntil(() => AudioController.IsSoundPlaying(line, StreamGroup.FX), 1.5f));
        Assert.False(RunUntil(() => AudioController.IsSoundPlaying("th-13"), 3));
        Assert.True(tickets[1].gameObject.activeSelf);
        NoScriptErrors();
    }
}
