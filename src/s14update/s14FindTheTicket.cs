/*
 * Runs one ticket-check round for each of seven players, in random order. In each round the ticket
 * is swept past the scanner, which shows the player's photo and switches to the Ticket stage.
 * Dropping the ticket on that player's passport ends the round and prepares the next ticket. Stage
 * changes, voice lines and a repeating hint coroutine are driven from here, and Ticket and
 * TicketScanner reach this class through the static Instance. After the last correct passport it
 * waits 2 s and shows the finish panel.
 */
using Galvovan;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace s14update
{
    public class s14FindTheTicket : MonoBehaviour
    {
        [SerializeField]
        private Camera mainCamera;

        /// <summary>
        /// Set in Awake, so other scripts can read it from Start onward.
        /// </summary>
        public static s14FindTheTicket Instance;
        public Transform startTicketCheckPositon;
        public TicketScanner scanner;
        public Passport passport;
        public MonitorPhotos monitor;
        private Ticket ticket;
        public bool mute = false;
        public SpriteRenderer scanerIndicator;

        public enum GameStage
        {
            Scanner, Ticket, Passport, None
        }

        /// <summary>
        /// Player whose ticket is in play. Its name string is also the tag of the matching passport
        /// child.
        /// </summary>
        public Players playerTicketOrder;
        public GameStage gameStage;
        private int ticketOrder;
        private string currentPhraseName;

        [SerializeField]
        private Transform ticketHolder;
        public float offset_x;
        public float offset_y;
        private Ticket[] tickets;

        /// <summary>
        /// The values are cast to Players. Each pick removes one, so no player comes up twice and
        /// the number of rounds equals the list length.
        /// </summary>
        private List<int> playerIndex = new List<int>()
        { 0, 1, 2, 3, 4, 5, 6 };
        private WaitForSeconds wait5sec = new WaitForSeconds(5);

        private Coroutine phraseCorrect;
        private Coroutine tipsRepeat;
        private Coroutine scannerDettectTicketPhrase;

        /// <summary>
        /// Voice line for each player, played when the scanner reads their ticket and repeated by
        /// the hint loop.
        /// </summary>
        private Dictionary<Players, string> playerTickerPhrase = new Dictionary<Players, string>()
        {
            {Players.Druzhok, "th-9" },
            {Players.Father, "th-6" },
            {Players.Gena, "th-10" },
            {Players.Liza, "th-11" },
            {Players.Malysh, "th-12" },
            {Players.Mother, "th-7" },
            {Players.Roza, "th-8" },
        };

        /// <summary>
        /// Looked up with the camera's aspect class, so an aspect missing from these tables throws
        /// KeyNotFoundException in Awake.
        /// </summary>
        private Dictionary<AspectRation, Vector3> passportsPosition = new Dictionary<AspectRation, Vector3>()
        {
            {AspectRation.aspect4_3 , new Vector3(-4.13f, -0.21f, 0)},
            {AspectRation.aspect16_9 , new Vector3(-4.65f, -0.2f, 0)},
            {AspectRation.aspect18_9 , new Vector3(-4.86f, 0.06f, 0)},
        };

        private Dictionary<AspectRation, Vector3> monitorPosition = new Dictionary<AspectRation, Vector3>()
        {
            {AspectRation.aspect4_3 , new Vector3(8.41f, -0.34f, 0)},
            {AspectRation.aspect16_9 , new Vector3(9f, -0.34f, 0)},
            {AspectRation.aspect18_9 , new Vector3(9f, -0.34f, 0)},
        };

        private void Awake()
        {
            Instance = this;

            mainCamera.DOOrthoSize(4.8f, 5.3f, 6.3f);

            AspectRation aspectRation = Galvovan.CameraAspectBehaviour.MainCameraAspect(mainCamera);
            passport.transform.position = passportsPosition[aspectRation];
            monitor.transform.position = monitorPosition[aspectRation];

            // Children are found in hierarchy order, which sets the order in which tickets are
            // handed out.
            tickets = ticketHolder.GetComponentsInChildren<Ticket>();
        }

        private void Start()
        {
            mute = false;
            ticketOrder = 0;
            gameStage = GameStage.None;
            // Picks the first player before the intro, leaving six in the list.
            NextPassportState();
            StartCoroutine(StartDialog());
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        private void SetNextTiceket()
        {
            // Called once in the intro and once after each of the first six correct passports.
            // That makes seven calls in a full run, which needs at least seven Ticket children.
            ticket = tickets[ticketOrder];
            ticket.PrewarmTicket();
            ticketOrder++;
        }

        private void TicketCheckPosition()
        {
            ticket.TicketOnPosition();
        }

        public void ScannerDettectTicket()
        {
            scanerIndicator.color = Color.green;
            monitor.ShowPhoto(playerTicketOrder);
            currentPhraseName = playerTickerPhrase[playerTicketOrder];
            // The handle lets PhraseCorrect stop this phrase if the next round starts first.
            scannerDettectTicketPhrase = StartCoroutine(ScannerDettectTicketPhrase());
        }

        public void TicketOnCorrectPassport()
        {
            scanerIndicator.color = Color.red;

            // The count drops by one per round. For example, after the seventh correct passport it
            // is 0, and the game ends instead.
            if(playerIndex.Count != 0)
            {
                NextPassportState();
                phraseCorrect = StartCoroutine(PhraseCorrect());
            }
            else
            {
                gameStage = GameStage.None;
                // Invoke finds Finish by name, so renaming that method breaks the end of the game.
                Invoke("Finish", 2);
            }
        }

        private void NextPassportState()
        {
            int index = Random.Range(0, playerIndex.Count);
            playerTicketOrder = (Players)playerIndex[index];
            playerIndex.RemoveAt(index);
        }

        public void SayPhraseError()
        {
            // The integer Range excludes its max, so this plays one of th-14 to th-17.
            int index = Random.Range(14, 18);
            mute = true;
            StartCoroutine(PhraseError("th-" + index));
        }

        private IEnumerator PhraseError(string str)
        {
            OBTAVEL.Audio.AudioControllerBase.Release();
            // PlaySound's return value is used as the wait in seconds, so the player's phrase
            // replays once the error line ends.
            yield return new WaitForSeconds(OBTAVEL.AudioController.PlaySound(str, OBTAVEL.StreamGroup.FX));
            OBTAVEL.AudioController.PlaySound(currentPhraseName, OBTAVEL.StreamGroup.FX);
        }

        private IEnumerator StartDialog()
        {
            OBTAVEL.Audio.AudioControllerBase.Release();

            yield return new WaitForSeconds(OBTAVEL.AudioController.PlaySound("th-3", OBTAVEL.StreamGroup.FX));

            // The ticket is prepared between the two intro lines. Its hint loop starts only after
            // the second line has played.
            SetNextTiceket();
            TicketCheckPosition();

            yield return new WaitForSeconds(OBTAVEL.AudioController.PlaySound("th-5", OBTAVEL.StreamGroup.FX));

            gameStage = GameStage.Scanner;
            tipsRepeat = StartCoroutine(TipsRepeat("th-5"));
        }


        private IEnumerator PhraseCorrect()
        {
            if (scannerDettectTicketPhrase != null)
                StopCoroutine(scannerDettectTicketPhrase);

            // The running hint loop is stopped here and a fresh one is started at the end, which
            // restarts its 5 s delay.
            StopCoroutine(tipsRepeat);

            mute = true;

            OBTAVEL.Audio.AudioControllerBase.Release();


            gameStage = GameStage.Passport;
            monitor.HidePhoto();
            SetNextTiceket();

            gameStage = GameStage.Scanner;

            yield return new WaitForSeconds(OBTAVEL.AudioController.PlaySound("th-18", OBTAVEL.StreamGroup.FX));
            OBTAVEL.AudioController.PlaySound("th-19", OBTAVEL.StreamGroup.FX);

            TicketCheckPosition();

            tipsRepeat = StartCoroutine(TipsRepeat("th-5"));
        }

        private IEnumerator ScannerDettectTicketPhrase()
        {
            if (phraseCorrect != null)
                StopCoroutine(phraseCorrect);

            StopCoroutine(tipsRepeat);

            OBTAVEL.Audio.AudioControllerBase.Release();
            OBTAVEL.AudioController.PlaySound("Passport_check", OBTAVEL.StreamGroup.FX);

            gameStage = GameStage.Ticket;

            // Cleared here and checked after the player's phrase. An error line spoken in between
            // sets it again, and th-13 is then skipped.
            mute = false;
            yield return new WaitForSeconds(OBTAVEL.AudioController.PlaySound(currentPhraseName, OBTAVEL.StreamGroup.FX));

            if (!mute)
                yield return new WaitForSeconds(OBTAVEL.AudioController.PlaySound("th-13", OBTAVEL.StreamGroup.FX));


            tipsRepeat = StartCoroutine(TipsRepeat(currentPhraseName));
        }


        private IEnumerator TipsRepeat(string soundName)
        {
            // The first hint comes 5 s after the loop starts.
            yield return wait5sec;

            while (true)
            {
                // In the Scanner stage the hint drags from ticket to scanner, and in the Ticket
                // stage to the current passport. Other stages show no hint but still replay the
                // sound.
                switch (gameStage)
                {
                    case GameStage.Scanner:
                        ticket.Tips(scanner.transform.position);

                        break;

                    case GameStage.Ticket:
                        ticket.Tips(passport.GetCurrentPassport(playerTicketOrder.ToString()).position);

                        break;
                }

                // Each pass waits for the sound's length plus 5 s. For example, a 3 s line gives
                // an 8 s cycle.
                yield return new WaitForSeconds(OBTAVEL.AudioController.PlaySound(soundName, OBTAVEL.StreamGroup.FX) + 5);
            }
        }

        private void Finish()
        {
            // Stops this object's coroutines, including the hint loop, before the panel appears.
            StopAllCoroutines();
            FinishPanel.instance.Show();
        }
    }
}
