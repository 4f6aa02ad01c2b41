/*
 * Marks an obstacle; passed records that a runner already handled it.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public bool passed;
}
