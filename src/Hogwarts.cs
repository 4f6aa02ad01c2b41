using Spine.Unity;
using UnityEngine;

public class Hogwarts : MonoBehaviour {

    public SkeletonAnimation sa;

    [SerializeField, SpineAnimation]
    string anim;

    [SerializeField, SpineAnimation]
    string anim_1;

    // Use this for initialization
    void Start () {
        sa = GetComponent<SkeletonAnimation> ();
        // Loops the base animation on track 0.
        sa.AnimationState.SetAnimation (0, anim, true);
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown (KeyCode.Space)) {
            // Space plays anim_1 once, then queues the base animation again, looping.
            sa.AnimationState.SetAnimation (0, anim_1, false);
            sa.AnimationState.AddAnimation (0, anim, true, 0);
        }
    }
}
