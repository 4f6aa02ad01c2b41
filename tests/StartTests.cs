/*
 * Tests the main menu: its Play label shows localized text, a press beside the button leaves the
 * menu, and a press on the button switches to s2LivingRoom.
 */
using OBTAVEL;
using OBTAVEL.Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 9: the main menu shows its localized Play text, and Play switches to the living room.
public class StartTests : GameTest
{
    Button play;
    Text label;

    void BuildMainMenu()
    {
        MainCamera();
        play = UIButton("Play", 960, 300, 400, 160);
        // LoadScene on the button names the scene that a press on Play should load.
        play.gameObject.AddComponent<LoadScene>().scene = Scenes.s2LivingRoom;
        var text = new GameObject("Label", typeof(RectTransform));
        text.transform.SetParent(play.transform, false);
        text.AddComponent<LanguageText>();
        label = text.GetComponent<Text>();
    }

    [Fact]
    public void PlayShowsItsTextAndOpensTheLivingRoom()
    {
        Play("MainMenu", BuildMainMenu);
        Assert.Equal("Play", label.text);

        // The press lands 250 right of the x the button was placed at, more than half its 400
        // width, so it misses and the menu stays.
        PressAt(new Vector2(960 + 250, 300));
        Host.Run(1);
        Assert.Equal("MainMenu", ActiveScene);

        PressAt(play.transform.position);
        Assert.True(RunUntil(() => ActiveScene == "s2LivingRoom", 3));
        NoScriptErrors();
    }
}
