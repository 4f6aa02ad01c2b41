/*
 * Gives garbage items a random Roza line out of five clips, played when the item is picked up.
 */
using UnityEngine;

public class GarbageThing : MovingBase
{
    string[] phrases = new string[] { "rz-12", "rz-13", "rz-14", "rz-15", "rz-16" };

    public override void PlayThingPhrase()
    {
        ThingsSorting.Instance.RozaSayPhrase(phrases[Random.Range(0,phrases.Length)]);
    }
}
