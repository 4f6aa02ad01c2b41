// The start: does Unity's part for the main menu. It registers the MainMenu scene (a Play button with the
// game's LoadScene aimed at s2LivingRoom and its localized label), starts the player so the framework boots,
// shows the label, presses Play and runs frames until the living room is loaded and playing.
using System;
using OBTAVEL;
using OBTAVEL.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Button play = null;
        Text label = null;
        Host.Reset();
        Host.RegisterScene("MainMenu", () =>
        {
            var camera = new GameObject("Main Camera", typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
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
        });

        Host.Start("MainMenu");
        Host.Step();
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("Play button says: " + label.text);

        Console.WriteLine("Pressing Play...");
        Host.PointerDown(play.transform.position);
        Host.Step();
        Host.PointerUp();
        Host.Step();
        bool switched = Host.RunUntil(() => SceneManager.GetActiveScene().name == "s2LivingRoom", 10);
        Host.Run(1);
        Console.WriteLine(switched
            ? "Scene: " + SceneManager.GetActiveScene().name + " (loaded and playing at t=" + Time.time.ToString("0.00") + " s)"
            : "The switch to s2LivingRoom did not happen.");
        Environment.Exit(switched && Host.errors.Count == 0 ? 0 : 1);
    }
}
