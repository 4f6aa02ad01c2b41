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
        var button = new GameObject("Play", typeof(RectTransform));
        button.transform.position = new Vector3(960, 300, 0);
        ((RectTransform)button.transform).sizeDelta = new Vector2(400, 160);
        button.AddComponent<Image>();
        play = button.AddComponent<Button>();
        button.AddComponent<LoadScene>().scene = Scenes.s2LivingRoom;
        var text = new GameObject("Label", typeof(RectTransform));
        text.transform.SetParent(button.transform, false);
        text.AddComponent<LanguageText>();
        label = text.GetComponent<Text>();
    }

    [Fact]
    public void PlayShowsItsTextAndOpensTheLivingRoom()
    {
        Play("MainMenu", BuildMainMenu);
        Assert.Equal("Play", label.text);

        Host.PointerDown(new Vector2(960 + 250, 300));
        Host.Step();
        Host.PointerUp();
        Host.Run(1);
        Assert.Equal("MainMenu", ActiveScene);

        Host.PointerDown(play.transform.position);
        Host.Step();
        Host.PointerUp();
        Assert.True(RunUntil(() => ActiveScene == "s2LivingRoom", 3));
        NoScriptErrors();
    }
}
