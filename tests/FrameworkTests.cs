using GoogleMobileAds.Api;
using Languages;
using OBTAVEL;
using OBTAVEL.Audio;
using OBTAVEL.Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issues 6, 7 and 19: the offers between scenes, audio and localization, and the banners.
public class FrameworkTests : GameTest
{
    static void SwitchAndSettle(Scenes scene)
    {
        SceneLoader.SwitchToScene(scene);
        Host.Run(1);
    }

    [Fact]
    public void OffersActBetweenScenes()
    {
        Play("s8Hall", () => { });
        SwitchAndSettle(Scenes.s9Entrance);
        Assert.Equal("s9Entrance", ActiveScene);
        Assert.Equal(0, InterstitialAd.ShownCount);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        SwitchAndSettle(Scenes.s10AirportOutdoor);
        Assert.Equal("RateMeScene", ActiveScene);

        SwitchAndSettle(Scenes.s4ChoosingScreen);
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
        SwitchAndSettle(Scenes.s5FindThings);
        Assert.Equal("s5FindThings", ActiveScene);
        Assert.Equal(1, InterstitialAd.ShownCount);
        NoScriptErrors();
    }

    [Fact]
    public void SecondSwitchDuringAFadeIsIgnored()
    {
        Play("s4ChoosingScreen", () => { });
        SceneLoader.SwitchToScene(Scenes.s5FindThings);
        Host.Step();
        SceneLoader.SwitchToScene(Scenes.s6ThingsSorting);
        Host.Run(1);
        Assert.Equal("s5FindThings", ActiveScene);
    }

    [Fact]
    public void SmallBannerFollowsTheScenes()
    {
        Play("s4ChoosingScreen", () => { });
        SwitchAndSettle(Scenes.s12BaggageInspection);
        Assert.True(BannerView.Visible);
        Assert.Equal(GoogleMobileAds.Api.AdPosition.Bottom, BannerView.VisiblePosition);

        SwitchAndSettle(Scenes.s2LivingRoom);
        Assert.False(BannerView.Visible);

        SwitchAndSettle(Scenes.s5FindThings);
        Assert.True(BannerView.Visible);
        Assert.Equal(GoogleMobileAds.Api.AdPosition.Top, BannerView.VisiblePosition);
    }

    [Fact]
    public void LineLastsItsClipAndReleaseStopsOnlyItsGroup()
    {
        Play("s2LivingRoom", () => { });
        float length = AudioController.PlaySound("lz-14", StreamGroup.VOICE);
        AudioController.PlaySound("Erase_ticket", StreamGroup.FX, -1, true);
        Assert.Equal(Resources.PlaceholderClipLength, length);

        Host.Run(length - 0.1f);
        Assert.True(AudioController.IsSoundPlaying("lz-14", StreamGroup.VOICE));
        Host.Run(0.2f);
        Assert.False(AudioController.IsSoundPlaying("lz-14"));

        Assert.Equal(3 * length, AudioController.PlaySound(new[] { "rz-24", "rz-25", "rz-26" }, StreamGroup.VOICE));
        Host.Run(length + 0.1f);
        Assert.True(AudioController.IsSoundPlaying("rz-25", StreamGroup.VOICE));
        AudioController.Release(StreamGroup.VOICE);
        Assert.False(AudioController.IsSoundPlaying("rz-25"));
        Assert.True(AudioController.IsSoundPlaying("Erase_ticket", StreamGroup.FX));

        default(PlayingSound).Stop();
        AudioControllerBase.Release();
        Assert.False(AudioController.IsSoundPlaying("Erase_ticket"));
    }

    [Fact]
    public void LanguageTextShowsTheCurrentLanguage()
    {
        Text text = null;
        Play("MainMenu", () =>
        {
            var go = new GameObject("Label", typeof(RectTransform));
            go.AddComponent<LanguageText>();
            text = go.GetComponent<Text>();
        });
        Assert.Equal("Play", text.text);
        try
        {
            LocalizationManager.CurrentLanguage = Language.Russian;
            Assert.Equal("Играть", text.text);
            Assert.Equal("no_such_key", LocalizationManager.GetString("no_such_key"));
        }
        finally
        {
            LocalizationManager.CurrentLanguage = Language.English;
        }
    }
}
