/*
 * Draws bingo numbers 1 to 75 from a twice-shuffled deck on a repeating timer, announces each draw
 * through static events and, offline, shows it as a ball that pushes older balls along a row of
 * slots. Awake loads one sound clip per number. Start builds the deck only when online multiplayer
 * is off, so online play must call InitBallSpawner before the timer reads the deck. When counter
 * reaches 75 the timer is cancelled, the finished event fires and, offline, the game-over screen
 * is opened. HandleCurrentSpawnedBall is public and also advances counter on non-master clients.
 */
using System;
using UnityEngine;

//script for showing balls on the board
public class BallSpawner : MonoBehaviour
{
    /// <summary>
    /// Raised for every number drawn here, online or not; online it is the only way a drawn number
    /// leaves this component, because the local display step is skipped.
    /// </summary>
    public static event Action<int> OnBallSpawnedEvent;
    /// <summary>
    /// Raised only online on a non-master client, inside HandleCurrentSpawnedBall, with the number
    /// it was handed.
    /// </summary>
    public static event Action<int> OnRecievedBallFromServerEvent;
    /// <summary>
    /// Raised when a timer tick finds counter at 75, right after the timer is cancelled, unless
    /// debugBuild is set.
    /// </summary>
    public static event Action OnBallSpawnFinishedEvent;


    public GameObject BallPrefab;
    public ParticleSystem snowParticle;

    /// <summary>
    /// One colour per 15-number letter range, picked in ColorTheBall.
    /// </summary>
    public Color bBallColor;
    public Color iBallColor;
    public Color nBallColor;
    public Color gBallColor;
    public Color oBallColor;

    /// <summary>
    /// A new ball is created under slot 1; on each later draw the older balls are moved to slots 2
    /// to 7.
    /// </summary>
    public Transform BallPosition1;
    public Transform BallPosition2;
    public Transform BallPosition3;
    public Transform BallPosition4;
    public Transform BallPosition5;
    public Transform BallPosition6;
    public Transform BallPosition7;
    public Transform BallPosition8;

    public NumberPanel numberPanel;

    /// <summary>
    /// Shift queue of shown balls, newest first: each draw moves every reference down one place,
    /// dims the seventh and destroys the eighth.
    /// </summary>
    private GameObject refToFirstBall;
    private GameObject refToSecondBall;
    private GameObject refToThirdBall;
    private GameObject refToFourthBall;
    private GameObject refToFifthBall;
    private GameObject refToSixthBall;
    private GameObject refToSeventhBall;
    private GameObject refToEighthBall;

    private int currentBall;

    private bool firstBallFlag = true;

    /// <summary>
    /// Index of the next deck entry; the drawing side raises it in SpawnNextBall and a non-master
    /// client raises it per received ball, so 75 means the deck is empty.
    /// </summary>
    public int counter = 0;
    public int[] shuffledBalls;


    private AudioSource soundPlayer;
    /// <summary>
    /// Indexed by number minus one and replaced in Awake, so any value set in the inspector is
    /// lost.
    /// </summary>
    public AudioClip[] list;
    /// <summary>
    /// Set only by SpawnAllBalls; it makes an empty deck skip all end-of-game handling.
    /// </summary>
    private bool debugBuild = false;

    void Awake()
    {
        // Example: ball 42 gets the clip loaded from "Sound/42", stored at index 41.
        list = new AudioClip[75];
        for (int j = 1; j <= 75; j++)
        {

            list[j - 1] = (AudioClip)Resources.Load("Sound/" + j);
        }
		soundPlayer = transform.gameObject.GetComponent<AudioSource>();

        // With refToFirstBall null, the first draw takes the branch that creates a ball without
        // shifting any.
        refToFirstBall = null;
        refToSecondBall = null;
        refToThirdBall = null;
        refToFourthBall = null;
    }
    void Start()
    {
     // Online, the deck is left unbuilt here and InitBallSpawner has to be called before the first
     // draw.
     if (!GameManager.instance.onlineMultiplayerEnabled) {
        InitBallSpawner();
        }
    }


    /// <summary>
    /// Fills the deck with 1 to 75 and shuffles it twice; counter is not reset, so the draw
    /// continues from wherever counter already is.
    /// </summary>
    public void InitBallSpawner()
    {
        shuffledBalls = new int[75];
        for (int j = 1; j <= 75; j++)
        {
            shuffledBalls[j - 1] = j;
        }
        shuffledBalls.Shuffle();
        shuffledBalls.Shuffle();
    }

    public void StartSpawningBalls(){
        // First draw after 2 seconds, then one every 5 seconds; the method is looked up by its
        // string name.
        InvokeRepeating("SpawnNextBall", 2f, 5f);
    }

    void SpawnNextBall()
    {
        // After game over each tick returns at once, but the timer itself keeps running.
        if (GameManager.instance.uiGameOverScreen.gameOver)
            return;
      
        if (firstBallFlag)
            firstBallFlag = false;

        // Example: with counter 0 the number in shuffledBalls[0] is drawn and counter becomes 1;
        // after the 75th draw the next tick takes the else branch.
        if (counter < 75)
        {
            currentBall = shuffledBalls[counter];
            counter++;

            if (OnBallSpawnedEvent != null)
            {
                OnBallSpawnedEvent.Invoke(currentBall);

            }

            // Online, showing the ball is left to whoever handles the event.
            if (!GameManager.instance.onlineMultiplayerEnabled)
                HandleCurrentSpawnedBall(currentBall);
          
        }
        else
        {
            // If using the editor to calibrate, you don't want this to trigger the "GameOver" logic
			if(debugBuild)
					return;

            // Cancelled before the event is raised so that no further ticks run.
            CancelInvoke("SpawnNextBall");
            Debug.Log("Game Over................ Empty bowl " + PhotonManager.instance.isMasterClient);
            if (OnBallSpawnFinishedEvent != null)
            {
                OnBallSpawnFinishedEvent.Invoke();
            }

			// This is the normal game over scenario
			if (!GameManager.instance.onlineMultiplayerEnabled)
				HandleBallSpawnFinished();
        }
    }


    /// <summary>
    /// Expects a number from 1 to 75, because it indexes spawnedBalls, the clip list and the number
    /// panel with number minus one.
    /// </summary>
    public void HandleCurrentSpawnedBall(int currentBall)
    {
		if (GameManager.instance.uiGameOverScreen.gameOver)
			return;
        // Copy the ball they got into here so we know they are playing in time
        if (GameManager.instance.onlineMultiplayerEnabled && !PhotonManager.instance.isMasterClient)
        {  
            if (OnRecievedBallFromServerEvent != null)
            {
                OnRecievedBallFromServerEvent.Invoke(currentBall);
            }
        }

        // ensure we update the counter for our client
        if (GameManager.instance.onlineMultiplayerEnabled && !PhotonManager.instance.isMasterClient)
            counter++;

        // With a ball already shown, the new one is added and the older ones are shifted;
        // otherwise the else branch only creates the first ball.
        if (refToFirstBall != null)
        {
            GameObject clone = NGUITools.AddChild(BallPosition1.gameObject, BallPrefab);
            snowParticle.Play();
            // The new ball grows to 1.45 over one second.
            iTween.ScaleTo(clone, new Vector3(1.45f, 1.45f, 1f), 1f);
            GameManager.instance.spawnedBalls[currentBall - 1] = true;

            if (PreferenceManager.isSFXEnabled)
            {
                soundPlayer.clip = list[currentBall - 1];
                soundPlayer.Play();
                // Pitch and volume are set after Play, so they take effect on the clip that is
                // already playing.
                soundPlayer.pitch = 1.1f;
                soundPlayer.volume = 1f;
            }

            numberPanel.MarkBallSpawned(currentBall - 1);

            ColorTheBall(clone, currentBall);
            

            // The previous newest ball moves to slot 2 and shrinks to 1.28; the older balls only
            // move.
            iTween.MoveTo(refToFirstBall, BallPosition2.position, 1f);
            iTween.ScaleTo(refToFirstBall, new Vector3(1.28f, 1.28f, 1f), 1f);
            if (refToSecondBall != null)
            {
                iTween.MoveTo(refToSecondBall, BallPosition3.position, 1f);
            }
            if (refToThirdBall != null)
            {
                iTween.MoveTo(refToThirdBall, BallPosition4.position, 1f);
            }
            if (refToFourthBall != null)
            {
                iTween.MoveTo(refToFourthBall, BallPosition5.position, 1f);
            }
            if (refToFifthBall != null)
            {
                // The fifth and sixth balls move in 0.3 seconds instead of one second.
                iTween.MoveTo(refToFifthBall, BallPosition6.position, 0.3f);
            }
            if (refToSixthBall != null)
            {
                iTween.MoveTo(refToSixthBall, BallPosition7.position, 0.3f);
            }
            if (refToSeventhBall != null)
            {
                // The seventh ball is not moved, only dimmed to 30 percent alpha before it becomes
                // the eighth.
                refToSeventhBall.GetComponent<UI2DSprite>().alpha = 0.3f;
            }
            if (refToEighthBall != null)
            {
                NGUITools.Destroy(refToEighthBall);
            }

            // References are copied from the oldest end to the newest so that each one is read
            // before it is overwritten; in the reverse order every slot would end up holding the
            // same ball.
            refToEighthBall = refToSeventhBall;
            refToSeventhBall = refToSixthBall;
            refToSixthBall = refToFifthBall;
            refToFifthBall = refToFourthBall;
            refToFourthBall = refToThirdBall;
            refToThirdBall = refToSecondBall;
            refToSecondBall = refToFirstBall;
            refToFirstBall = clone;


        }
        else
        {
            // First draw: nothing to shift, so the ball is only created, scaled, marked, coloured
            // and sounded.
            refToFirstBall = NGUITools.AddChild(BallPosition1.gameObject, BallPrefab);
            iTween.ScaleTo(refToFirstBall, new Vector3(1.45f, 1.45f, 1f), 1f);
            GameManager.instance.spawnedBalls[currentBall - 1] = true;
            numberPanel.MarkBallSpawned(currentBall - 1);
            ColorTheBall(refToFirstBall, currentBall);
            snowParticle.Play();

            if (PreferenceManager.isSFXEnabled)
            {
                soundPlayer.clip = list[currentBall - 1];
                soundPlayer.Play();
                soundPlayer.pitch = 1.1f;
                soundPlayer.volume = 1f;
            }
        }
    }

    public void HandleBallSpawnFinished()
    {
        // Opens the game-over screen with whether the player completed a bingo and a second
        // argument of 0.
        GameManager.instance.uiGameOverScreen.Init(GameManager.instance.PlayerBingoComplete, 0);

    }

    /// <summary>
    /// Example: index 42 is above 30 and at most 45, so the ball shows "N" with nBallColor; any
    /// value outside 1 to 60, including 0 or a negative number, falls through to "O".
    /// </summary>
    void ColorTheBall(GameObject Ball, int index)
    {
        Ball ballComponent = Ball.GetComponent<Ball>();

            if (index > 0 && index <= 15)
            {
                ballComponent.SetValue("B", index.ToString(), bBallColor);
            }
            else if (index > 15 && index <= 30)
            {
                ballComponent.SetValue("I", index.ToString(), iBallColor);
            }
            else if (index > 30 && index <= 45)
            {
                ballComponent.SetValue("N", index.ToString(), nBallColor);
            }
            else if (index > 45 && index <= 60)
            {
                ballComponent.SetValue("G", index.ToString(),gBallColor);
            }
            else
            {
                ballComponent.SetValue("O", index.ToString(),oBallColor);
            }

    }

    /// <summary>
    /// Marks all 75 numbers as drawn and sets counter to 75, so the next timer tick reaches the
    /// empty-deck branch; debugBuild then makes it return with the timer still running and no game
    /// over.
    /// </summary>
    public void SpawnAllBalls()
    {
        for (int i = 0; i < 75; i++) {
            GameManager.instance.spawnedBalls[i] = true;
            numberPanel.MarkBallSpawned(i);
        }

        counter = 75;
        debugBuild = true;
    }
}
