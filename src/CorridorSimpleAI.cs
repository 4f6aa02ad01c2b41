/*
 * When isSelfControllActivated is set and an obstacle trigger is met, this marks the obstacle
 * passed about half the time and makes the runner jump.
 */
using UnityEngine;

public class CorridorSimpleAI : MonoBehaviour
{
    private CorridorPlayer player;

    private void Awake()
    {
        player = GetComponentInParent<CorridorPlayer>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (player.isSelfControllActivated &&  collision.tag == player.obstaclesTag)
        {
            var rnd = Random.value;
            if (rnd > 0.5f)
            {
                collision.GetComponent<Obstacle>().passed = true;
                player.Jump();
            }
        }
    }
}
