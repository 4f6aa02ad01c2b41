/*
 * Runs a find-the-items minigame. On Awake it picks a distinct random item for each slot under
 * listPositions, moves the item there, marks its matching Thing as chosen and writes its name into
 * the note. Note later starts NamingAllThings, which speaks every chosen item and then sets
 * isStarted; from then on Update repeats a hint line every nextThingInterval seconds while certain
 * items remain. Finish saves the completion flag and shows the finish panel once. All speech goes
 * through MotherSayPhrase, which keeps a single voice clip and a single talking animation running
 * at a time.
 */
using System.Collections;
using System.Collections.Generic;
using OBTAVEL;
using Galvovan;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FindThings : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last FindThings to wake is the one other components reach.
    /// </summary>
    public static FindThings instance;
    
    public Camera mainCamera;

    public Animator motherAniamtor;

    public Animator papaAniamtor;

    public Transform listThings;

    public Transform listPositions;

    public Transform thingsToFindList;

    /// <summary>
    /// Child indices into listThings, in slot order: entry i is the item placed at slot i.
    /// </summary>
    public List<int> spawnedList;

    [SerializeField] private SpriteRenderer openBag;
    
    [SerializeField] private SpriteRenderer closeBag;
    
    [SerializeField] private Text[] noteItemNames;

    public Transform notesListTicks;

    private Coroutine namingAllThings;
    public bool isFinished;

    public bool isStarted;
    
    public bool isSofaOpened;

    /// <summary>
    /// Seconds since the last hint check; reset to 0 each time it passes nextThingInterval.
    /// </summary>
    public float lastFind;
    public float nextThingInterval;

    private string randAnim;
    private Coroutine motherAnim;

    /// <summary>
    /// Indexed by listThings child index, not by slot; this array and the sound array run in
    /// parallel, so both need the same order and at least as many entries as listThings has
    /// children.
    /// </summary>
    private string[] NameBySpawnedIndex =
        {"Блокнот", "Журнал", "Купальник", "Будильник", "Фотоаппарат", "Ноутбук", "Очки", "Пляжная шляпка", "Электробритва", "Кепка"};

    private string[] SoundNameBySpawnedIndex =
        {"m-9", "m-10", "m-11", "m-12", "m-13", "m-14", "m-15", "m-16", "m-18", "m-17"};
    void Awake()
    {
        instance = this;
        SpawnThings();
    }

    private void Update()
    {
        if (!isFinished)
        {
            if (isStarted)
            {
                lastFind += Time.deltaTime;
                if (lastFind > nextThingInterval)
                {
                    lastFind = 0;
                    // The hint plays only while spawnedList still holds index 2, 7 or 9; the timer
                    // resets either way.
                    if (spawnedList.Contains(2) || spawnedList.Contains(7) || spawnedList.Contains(9))
                        MotherSayPhrase("m-27");
                    
                }
            }
        }
    }

    public void NamingAllThingsStop()
    {
        if(namingAllThings != null)
            StopCoroutine(namingAllThings);
    }

    public void NamingAllThingsStart()
    { 
        
        namingAllThings =  StartCoroutine(NamingAllThings());
    }

    public IEnumerator NamingAllThings()
    {
        yield return new WaitForSeconds(MotherSayPhrase("m-2") + 0.5f);
        //run animation "Talking"
        motherAniamtor.SetBool("TalkBool", true);
        // Speaks one item name per slot, in slot order, waiting each clip's length plus 0.2
        // seconds.
        for (int i = 0; i < listPositions.childCount; i++)
        {
            //playing sound "Thing name i" for each Thing object
            yield return new WaitForSeconds(MotherSayPhrase(SoundNameBySpawnedIndex[spawnedList[i]]) + 0.2f);
        }
        motherAniamtor.SetBool("TalkBool", false);
        isStarted = true;
    }
  
    private void SpawnThings()
    {
         

        for (int i = 0; i < listPositions.childCount; i++)
        {
            int index = Random.Range(0, listThings.childCount);
            // Rerolls until the index is new, which requires listThings to have at least as many
            // children as listPositions has slots; otherwise the loop never ends.
            while (spawnedList.Contains(index))
                index = Random.Range(0, listThings.childCount);
            spawnedList.Add(index);

            listThings.GetChild(index).position = listPositions.GetChild(i).position;

            listThings.GetChild(index).gameObject.SetActive(true);

            // Matched by GameObject name, so each item in listThings and its Thing under
            // thingsToFindList must share a name; spawnedPosition records the slot.
            SetChoosen(listThings.GetChild(index).gameObject.name, i);

            noteItemNames[i].text = NameBySpawnedIndex[spawnedList[i]];
        }
    }

    private void SetChoosen(string name, int index)
    {
        foreach (Transform item in thingsToFindList)
        {
            if (item.gameObject.name.Equals(name))
            {
                item.GetComponent<Thing>().isChoosed = true;
                item.GetComponent<Thing>().spawnedPosition = index;
            }
        }
    }

    private void PutUnchoosenInCase()
    {
        for (int i = 0; i < 3; i++)
        {
            int index = Random.Range(0, listThings.childCount);
            while (spawnedList.Contains(index))
                index = Random.Range(0, listThings.childCount);
            thingsToFindList.GetChild(index).GetComponent<Thing>().SetInCase();
        }
    }

    public IEnumerator Finish()
    {
        // The flag makes any later call do nothing, so the save and the panel happen only once.
        if (!isFinished)
        {
            isFinished = true;
            yield return new WaitForSeconds(MotherSayPhrase("m-23"));
            openBag.enabled = false;
            closeBag.enabled = true;
            yield return new WaitForSeconds(MotherSayPhrase("m-28") + 1f);
            // Completion is stored both in BufferManager and in PlayerPrefs; the PlayerPrefs key
            // is the one ChoosingScreen reads to mark the first minigame done.
            BufferManager.SetVar(BufferVars.isFirstMinigameCompleted, true);
            PlayerPrefs.SetInt("isFirstMinigameCompleted", 1);
            PlayerPrefs.Save();
            FinishPanel.instance.Show(); 
        }
    }
    public float MotherSayPhrase(string audioName)
    {
        // Releasing the voice group first cuts off any phrase in progress, and clearing the
        // previous talk bool keeps two talking animations from being on together.
        AudioController.Release(StreamGroup.VOICE);
        if (!string.IsNullOrEmpty(randAnim))
        {
            motherAniamtor.SetBool(randAnim, false);
        }
        var time = AudioController.PlaySound(audioName, StreamGroup.VOICE, 1, false);
        // The earlier phrase's wait is dropped, so it cannot end this phrase's animation.
        if (motherAnim != null)
            StopCoroutine(motherAnim);
        motherAnim = StartCoroutine(MotherAnim((float)time));
        // Returns the clip length so callers can wait for the phrase to end, as NamingAllThings,
        // Finish and Note do.
        return (float)time;
    }

    private IEnumerator MotherAnim(float timeAudio)
    {
        // Picks one of two talk bools at random and holds it true for the clip length; randAnim
        // remembers which one, so the next phrase can turn it off early.
        randAnim = Random.Range(0, 2) == 0 ? "Talk2Bool" : "TalkBool";
        motherAniamtor.SetBool(randAnim, true);
        yield return new WaitForSeconds(timeAudio);
        motherAniamtor.SetBool(randAnim, false);
    }
}
