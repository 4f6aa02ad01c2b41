/*
 * Runs the minigame's rounds. It places a random set of bags at the spawn points and picks one of
 * them as the target. After each completed stage it picks another target not used before, and
 * after three stages it plays the finish cutscene. Instance is set in Awake and is read by Bag and
 * BaggageInspectionDialogs, and input is switched for all bags together. It also slides a panel to
 * a height that depends on the screen aspect.
 */
using System.Collections.Generic;
using UnityEngine;
using Galvovan;
using OBTAVEL;
using DG.Tweening;

public class BaggageInspection : MonoBehaviour
{
    public static BaggageInspection Instance;
    public TapeController tapeController;
    public List<Bag> bags;
    public List<Transform> spawnPoints;
    public Scaner scaner;
    public bool minigameStarted;
    public Players currentPlayer;
    [SerializeField]
    private Camera mainCamera;
    private Bag currentBag;
    private List<int> spawned;
    private List<Bag> used;
    private bool isFinal;
    private int gameCount;
    private AspectRation aspect;
    [SerializeField]
    private GameObject malysh;
    [SerializeField]
    private HelperScaner helperScaner;
    [SerializeField]
    private Alignment shelfPosition;
    [SerializeField]
    private Transform panelPosition;
    /// <summary>
    /// Panel height for each supported aspect. ShowPanel indexes this table directly, so any other
    /// aspect value throws KeyNotFoundException.
    /// </summary>
    private Dictionary<AspectRation, Vector3> panelPositions = new Dictionary<AspectRation, Vector3>()
    {
        { AspectRation.aspect4_3, new Vector3(0,1.54f,0)},
        { AspectRation.aspect16_9, new Vector3(0,1.3f,0)},
        { AspectRation.aspect18_9, new Vector3(0,1.15f,0)}
    };

    void Awake()
    {
        Instance = this;
        currentPlayer = Players.Liza;
        spawned = new List<int>();
        used = new List<Bag>();
        gameCount = 1;
        mainCamera.DOOrthoSize(4.8f, 5.2f, 5.35f);
    }

    void Start()
    {
        aspect = Galvovan.CameraAspectBehaviour.MainCameraAspect(Camera.main);
        shelfPosition.SetAlignment();
        Spawn();
        // The starting dialog names the target's color, so Spawn must run first to set currentBag.
        BaggageInspectionDialogs.Instance.StartingDialog(currentBag.color);
    }

    public void Spawn()
    {
        // These are indices into bags, so bags needs at least eight entries.
        var t = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7 };

        for (int i = 0; i < spawnPoints.Count; i++) //выбираем рандомные чемоданы для игры
        {
            int a = Random.Range(0, t.Count);
            spawned.Add(t[a]);
            // Values 0 and 1 form a pair: drawing either one removes both, so at most one of them
            // is spawned. Example: from {0..7}, drawing 1 leaves {2..7}. Because of the pair,
            // spawnPoints can hold at most seven entries; with eight, the list would run empty
            // before the loop ends.
            if (t[a] == 0 || t[a] == 1) //если выпал оранжевый или черный - убираем их из списка на спавн
            {
                // Remove takes values, whereas RemoveAt below takes a list position.
                t.Remove(0);
                t.Remove(1);
            }
            else
            {
                t.RemoveAt(a);
            }
        }

        for (int i = 0; i < spawnPoints.Count; i++)
        {
            bags[spawned[i]].transform.position = spawnPoints[i].position;
            // Setting the start position as well makes a dragged bag slide back to its spawn
            // point.
            bags[spawned[i]].SetStartPosition(spawnPoints[i].position);
        }

        // The target is drawn evenly from the spawned bags and recorded in used right away.
        currentBag = bags[spawned[Random.Range(0, spawned.Count)]];
        currentBag.SetSelectedState(true);
        used.Add(currentBag);
    }

    public void SetNewBag()
    {
        // This redraws until it gets a bag not yet used, so it loops forever if every spawned bag
        // has already been used.
        while (used.Contains(currentBag))
        {
            currentBag = bags[spawned[Random.Range(0, spawned.Count)]];
        }
        used.Add(currentBag);
        currentBag.SetSelectedState(true);
        SetAllBagsState(true);
    }

    public void SetAllBagsState(bool state)
    {
        for (int i = 0; i < bags.Count; i++)
        {
            bags[i].SetInteractibleState(state);
        }
    }

    public bool IsAnyOnTape()
    {
        for (int i = 0; i < bags.Count; i++)
        {
            // canScan is true only for a bag that has reached the tape.
            if (bags[i].canScan)
                return true;
        }

        return false;
    }

    public void CompleteStage()
    {
        StartCoroutine(CompliteStageroutine());
    }

    System.Collections.IEnumerator CompliteStageroutine()
    {
        yield return new WaitForSeconds(3);
        gameCount++;
        ShowPanel(false);
        // gameCount starts at 1. Stage one raises it to 2 (Malysh's turn), stage two to 3 (Liza's
        // turn), and stage three to 4, which ends the game.
        if (gameCount == 4)
        {
            malysh.transform.localRotation = Quaternion.Euler(0, 180, 0);
            yield return BaggageInspectionDialogs.Instance.FinishCutscene();
            FinishPanel.instance.Show();
        }
        else
        {
            SetNewBag();
            // Even counts go to Malysh and odd counts to Liza.
            currentPlayer = gameCount % 2 == 0 ? Players.Malysh : Players.Liza;
            yield return BaggageInspectionDialogs.Instance.CompleteStage(currentPlayer, currentBag.color);
        }
    }

    public Bag GetCurrentBag()
    {
        return currentBag;
    }

    public void ShowPanel(bool isShow)
    {
        if (isShow)
        {
            panelPosition.DOMove(panelPositions[aspect], 1f).SetEase(Ease.Linear);
        }
        else
        {
            // Slides the panel up to y 5 over one second.
            panelPosition.DOMove(new Vector3(0, 5f, 0), 1f).SetEase(Ease.Linear);
        }
    }
}
