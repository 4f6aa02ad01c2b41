/*
 * Tests two scenes: the photo-frames interlude, and the mini-game hub whose buttons reflect
 * progress saved in PlayerPrefs. Each test passes a builder to Play, and the builder creates the
 * scene's objects. The builder stores the fader, buttons, airport image and completed sprites in
 * fields, and the test then reads them. So these fields hold values only once Play has run the
 * builder. Progress flags are written to PlayerPrefs before the hub loads or reloads, so that the
 * hub reads them when it starts.
 */
using System.Collections.Generic;
using System.Reflection;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 11: the photo-frames interlude (s3StopFrames) and the mini-game hub with saved progress (s4ChoosingScreen).
public class HubTests : GameTest
{
    Image fader;
    Button[] games;
    Button airport;
    Image airportImage;
    Sprite[] done;
    /// <summary>
    /// The airport image gets this colour in the builder, and the locked state is checked against
    /// the same value.
    /// </summary>
    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f);

    void BuildStopFrames()
    {
        var camera = MainCamera();
        var frames = Host.Fill(Make<StopFrames>("StopFrames"));
        Set(frames, "mainCamera", camera);
        // Four frames match the four fades the first test expects to count.
        frames.numOfFrames = 4;
        // A fade of timeStep / 10 (0.01 s) ends inside the frame it starts in.
        frames.timeStep = 0.1f;
        fader = frames.framesFader;
    }

    void BuildChoosingScreen()
    {
        MainCamera();
        var screen = Make<ChoosingScreen>("ChoosingScreen");
        games = new Button[3];
        done = new Sprite[3];
        screen.buttonImages = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            // The loop variable is copied so that each listener captures its own index. Capturing
            // i directly would pass 3 to every LoadScene call.
            int index = i;
            games[i] = UIButton("Game" + i, 400 + 500 * i, 600);
            games[i].onClick.AddListener(() => screen.LoadScene(index));
            screen.buttonImages[i] = games[i].GetComponent<Image>();
            done[i] = Sprite.Create(null, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            // Tests compare these sprites by reference with Assert.Same, so the names only label
            // them.
            done[i].name = "completed" + i;
        }
        screen.completedSprites = done;
        // The airport button starts off and grey, as the scene holds it.
        airport = UIButton("ToAirport", 960, 200);
        airport.interactable = false;
        airportImage = airport.GetComponent<Image>();
        airportImage.color = Grey;
        airport.onClick.AddListener(screen.GoTo);
        Set(screen, "toAirportButton", airport);
        // Fill runs after every field, including the airport button, has been assigned.
        Host.Fill(screen);
    }

    static void Click(Button button)
    {
        PressAt(button.transform.position);
        // The single step lets the click's handler run before the caller's next assertion.
        Host.Step();
    }

    [Fact]
    public void StopFramesSizesTheCameraAndFadesOncePerFrame()
    {
        Host.SetScreen(2160, 1080);
        var fades = new List<float>();
        Play("s3StopFrames", BuildStopFrames);
        // This is the expected size for the 2160 by 1080 screen set just before Play.
        Assert.Equal(4.8f, Camera.main.orthographicSize);
        for (int i = 0; i < 150; i++)
        {
            // An alpha of 0.12 marks a fade in progress. Resetting the colour to white keeps that
            // fade from being counted again on the next step, and leaves the next fade detectable.
            if (Mathf.Abs(fader.color.a - 0.12f) < 1e-4f)
            {
                fades.Add(Time.time);
                fader.color = Color.white;
            }
            Host.Step();
        }
        Assert.Equal(4, fades.Count);
        for (int i = 1; i < 4; i++)
        {
            // Consecutive fades must be 0.7 s apart, to two decimal places.
            Assert.Equal(0.7f, fades[i] - fades[i - 1], 2);
        }
        Assert.Equal("s3StopFrames", ActiveScene);
        NoScriptErrors();
    }

    [Fact]
    public void HubOpensTheChosenGameOnce()
    {
        // Seeded so that Liza says lz-14 alone at once; the hub music's release must not cut it.
        Random.InitState(2);
        Play("s4ChoosingScreen", BuildChoosingScreen);
        Host.Step();
        Assert.True(AudioControllerBase.IsSoundPlaying("Kid lounge 4 Loop"));
        Assert.True(AudioControllerBase.IsSoundPlaying("lz-14"));
        Assert.False(AudioControllerBase.IsSoundPlaying("lz-13"));
        Assert.False(airport.interactable);

        Click(games[1]);
        Host.Run(0.5f);
        Assert.True(games[1].transform.localScale.x > 1.05f);
        // Once game 1 is chosen, a click on game 0 is ignored: it is not scaled, and the scene
        // that loads is game 1's s6ThingsSorting.
        Click(games[0]);
        Host.Run(0.5f);
        Assert.Equal(1f, games[0].transform.localScale.x);
        Assert.Equal("s4ChoosingScreen", ActiveScene);
        Assert.True(RunUntil(() => ActiveScene == "s6ThingsSorting", 2));
        // Staying in s6ThingsSorting for another second shows that no second load follows.
        Host.Run(1);
        Assert.Equal("s6ThingsSorting", ActiveScene);
        NoScriptErrors();
    }

    [Fact]
    public void AirportOpensOnlyWhenAllThreeGamesAreDone()
    {
        // The second game's flag is left unset, so the hub shows two games as done and keeps the
        // airport locked.
        PlayerPrefs.SetInt("isFirstMinigameCompleted", 1);
        PlayerPrefs.SetInt("isThirdMinigameCompleted", 1);
        Play("s4ChoosingScreen", BuildChoosingScreen);
        Assert.Same(done[0], games[0].GetComponent<Image>().sprite);
        // A game that is not done keeps its image's sprite null.
        Assert.Null(games[1].GetComponent<Image>().sprite);
        Assert.Same(done[2], games[2].GetComponent<Image>().sprite);
        Assert.False(airport.interactable);
        Assert.Equal(Grey, airportImage.color);
        Click(airport);
        Host.Run(2);
        Assert.Equal("s4ChoosingScreen", ActiveScene);

        PlayerPrefs.SetInt("isSecondMinigameCompleted", 1);
        // Reloading the hub after the last flag is set makes it read all three flags again.
        SceneLoader.SwitchToScene(Scenes.s4ChoosingScreen);
        Host.Run(1);
        Assert.True(airport.interactable);
        Assert.Equal(Color.white, airportImage.color);
        Click(airport);
        Assert.True(RunUntil(() => ActiveScene == "s8Hall", 2));
        NoScriptErrors();
    }
}
