/*
 * On the Button click, releases audio through AudioControllerBase with playMusic, then switches to
 * the chosen scene.
 */
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;


public class LoadScene : MonoBehaviour {

    public Scenes scene;
    public bool playMusic = true;

    void Awake () {
        Button btn = GetComponent<Button> ();
        // Without a Button on this object, nothing is wired.
        if (btn) btn.onClick.AddListener (LoadNextScene);
    }

    void LoadNextScene () {
        OBTAVEL.Audio.AudioControllerBase.Release (playMusic);
        SceneLoader.SwitchToScene (scene);
    }
}
