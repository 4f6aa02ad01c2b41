/*
 * Sortable item dragged into its matching case. When its trigger meets a collider whose name
 * equals caseName, the item counts as sorted, hides itself, plays a firework effect and shows the
 * case child that shares its name. The ninth sorted item ends the level.
 */
using UnityEngine;
using OBTAVEL;

public class ThingToSort : MovingBase
{
    public string phrase;
    public string caseName;
    public bool withJoke;
    [SerializeField] ParticleSystem _ps;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == caseName)
        {
            ThingsSorting.Instance.sortedCount++;
            gameObject.SetActive(false);
            _ps.Play();
            AudioController.PlaySound("Firework_when_select_correct_item", OBTAVEL.StreamGroup.FX);
            // Checked with ==, so Finish runs once, when the count reaches exactly nine.
            if (ThingsSorting.Instance.sortedCount == 9)
            {
                ThingsSorting.Instance.Finish();
            }
            foreach (Transform child in collision.transform)
            {
                if (child.name == transform.name)
                {
                    child.gameObject.SetActive(true);
                }
            }
        }
    }

    public override void PlayThingPhrase()
    {
        // Joke items go through SayJoke, which plays the full joke exchange only the first time
        // and a short reply after that.
        if (withJoke)
        {
            ThingsSorting.Instance.SayJoke(phrase);
        }
        else
        {
            ThingsSorting.Instance.RozaSayPhrase(phrase);
        }
    }
}
