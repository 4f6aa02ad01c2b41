/*
 * Offsets and scale applied by Galvovan.CameraAspectBehaviour on 4:3 screens; a scale of 0 is
 * skipped.
 */
using UnityEngine;

public class Resize : MonoBehaviour {

    public float yOffset;
    public float xOffset;
    public float scale;
}
