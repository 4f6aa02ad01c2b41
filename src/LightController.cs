/*
 * Cycles a room light through three states on each click, with counter going 1, 2, 0 and around,
 * so the first click gives state 1. State 0 is full light (1.2) with enablerLight, fader and
 * blinds off. State 1 dims mainLight to 0.3 and turns on enablerLight, fader and both blinds.
 * State 2 keeps full light with both blinds shown and switches this object to the second sprite;
 * states 0 and 1 use the first.
 */
using DG.Tweening;
using UnityEngine;

public class LightController : MonoBehaviour
{
    public Sprite[] stateSprites;
    public SpriteRenderer blindLeft;
    public SpriteRenderer blindRight;
    public GameObject enablerLight;
    public GameObject fader;
    private int counter;
    public Light mainLight;

    private void OnMouseDown()
    {
        counter++;
        // Wraps after 2, so only 0 to 2 reach the switch.
        if (counter == 3)
            counter = 0;
        switch (counter)
        {
            case 0:
                enablerLight.SetActive(false);
                fader.SetActive(false);
                blindLeft.enabled = false;
                blindRight.enabled = false;
                mainLight.intensity = 1.2f;
                GetComponent<SpriteRenderer>().sprite = stateSprites[0];
                break;
            
            case 1:
                enablerLight.SetActive(true);
                fader.SetActive(true);
                blindLeft.enabled = true;
                blindRight.enabled = true;
                mainLight.intensity = 0.3f;
                    GetComponent<SpriteRenderer>().sprite = stateSprites[0];
                break;
            
            case 2:
                enablerLight.SetActive(false);
                fader.SetActive(false);
                blindLeft.enabled = true;
                blindRight.enabled = true;
                mainLight.intensity = 1.2f;
                GetComponent<SpriteRenderer>().sprite = stateSprites[1];
                break;
                    
        }
        
    }
}
