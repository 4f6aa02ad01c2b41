using System.Reflection;
using Galvovan;
using OBTAVEL_Tutorials;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 8 (the finger hints through FingerHelper) and issue 20 (the debug helpers and the finger harness scene).
public class FingerToolsTests : GameTest
{
    DialogDebug dialog;
    PhrasesDebug phrases;
    TimeController timeController;
    SkeletonAnimation wizard;

    static Transform Point(string name, float x, float y)
    {
        var t = new GameObject(name).transform;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    void BuildDebugScene()
    {
        MainCamera();
        dialog = Make<DialogDebug>("DialogDebug");
        Make<Image>("Cloud", dialog.transform).enabled = false;
        Make<Text>("Text", dialog.transform);
        phrases = Host.Fill(Make<PhrasesDebug>("PhrasesDebug"));
        timeController = Host.Fill(Make<TimeController>("TimeController"));

        wizard = Make<SkeletonAnimation>("Hogwarts");
        wizard.skeletonDataAsset = new SkeletonDataAsset();
        wizard.skeletonDataAsset.skeletonJSON = new TextAsset(
            "{ \"animations\": { \"idle\": { \"duration\": 1.0 }, \"spell\": { \"duration\": 0.5 } } }");
        var hogwarts = wizard.gameObject.AddComponent<Hogwarts>();
        Set(hogwarts, "anim", "idle");
        Set(hogwarts, "anim_1", "spell");

        var harness = Make<Test>("Test");
        harness.array = new[] { Point("a0", -2, 0), Point("a1", 0, 1), Point("a2", 2, 0) };
        harness.array2 = new[] { Point("b0", 0, -2) };
        harness.array3 = new Transform[0];
    }

    static string Clip(SkeletonAnimation skeleton) => skeleton.AnimationState.GetCurrent(0).Animation.Name;

    [Fact]
    public void FingerHelperTapsUntilHiddenAndDragsFromAToB()
    {
        Play("FingerScene", () => Make<FingerHelper>("FingerHelper"));
        Finger finger = FingerManager.Finger;
        Assert.False(finger.gameObject.activeSelf);

        var point = new Vector3(1, 2, 0);
        FingerHelper.Instance.Tap(point);
        Assert.True(finger.gameObject.activeSelf);
        Assert.Equal(point, finger.transform.position);
        Host.Run(1.2f);
        var tap = finger.skeletonAnimation.AnimationState.GetCurrent(0);
        Assert.Equal("Tap", tap.Animation.Name);
        Assert.True(tap.TrackTime < 0.5f, "the tap is replayed each cycle");
        Assert.True(finger.gameObject.activeSelf);
        FingerHelper.Instance.Hide();
        Host.Run(1);
        Assert.False(finger.gameObject.activeSelf);

        Vector3 a = new Vector3(-3, 0, 0), b = new Vector3(3, 1, 0);
        FingerHelper.Instance.FingerDragAndDrop(a, b, 1);
        Assert.Equal(a, finger.transform.position);
        Host.Run(0.75f);
        Assert.InRange(finger.transform.position.x, -1f, 1f);
        Host.Run(1);
        Assert.Equal(b, finger.transform.position);
        NoScriptErrors();
    }

    [Fact]
    public void DebugHelpersAndTheFingerHarness()
    {
        Play("DebugScene", BuildDebugScene);

        // DialogDebug: a newer line is not cleared by the older line's timer, and clears after its own time.
        var cloud = dialog.transform.GetChild(0).GetComponent<Image>();
        var line = dialog.transform.GetChild(1).GetComponent<Text>();
        dialog.Show("first", 2);
        Assert.True(cloud.enabled);
        Host.Run(1);
        dialog.Show("second", 2);
        Host.Run(1.5f);
        Assert.Equal("second", line.text);
        Assert.True(cloud.enabled);
        Host.Run(0.6f);
        Assert.Equal(string.Empty, line.text);
        Assert.False(cloud.enabled);

        // PhrasesDebug: a delayed message shows after its delay and clears after its time.
        phrases.ShowMessage("later", 1, 0.5f);
        Host.Run(0.4f);
        Assert.Equal(string.Empty, phrases.text.text);
        Host.Run(0.2f);
        Assert.Equal("later", phrases.text.text);
        Host.Run(1.1f);
        Assert.Equal(string.Empty, phrases.text.text);

        // TimeController steps the time scale by 0.5 and shows it.
        timeController.AddScale();
        Assert.Equal(1.5f, Time.timeScale);
        Assert.Equal(1.5f.ToString(), timeController.text.text);
        timeController.SubScale();
        timeController.SubScale();
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0.5f.ToString(), timeController.text.text);
        timeController.AddScale();

        // Hogwarts: Space plays the spell once, then the base animation again.
        Assert.Equal("idle", Clip(wizard));
        Host.KeyDown(KeyCode.Space);
        Host.Step();
        Assert.Equal("spell", Clip(wizard));
        Host.Run(0.6f);
        Assert.Equal("idle", Clip(wizard));

        // The harness: its finger plays the gestures; a press hides it.
        GameObject finger = FingerManager.Finger.gameObject;
        Assert.True(finger.activeSelf);
        Host.Press(new Vector3(0, 0, 0));
        Assert.False(finger.activeSelf);
        Host.Release();
        NoScriptErrors();
    }
}
