/*
 * A dialogue panel reached through the static instance, which stays null until Start runs; it
 * opens with a tween, ignores blocker clicks, and its empty enable/disable overrides skip the base
 * handlers.
 */
using OBTAVEL;
using UnityEngine;


public class FinishPanel : DialoguePanel {

    public static FinishPanel instance;

    void Start () {
        instance = this;
    }

    public void Show () {
        base.ShowPannel (true, true);
    }


    protected override void OnEnable () {
    }

    protected override void OnDisable () {
    }

    protected override void OnBlockerClick () {
        print ("Blocker ignore");
    }

    protected override void ShowPannel (bool param, bool use_tween = true) {
        base.ShowPannel (param, use_tween);
    }
}
