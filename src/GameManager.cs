using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public bool onlineMultiplayerEnabled;
    public UIGameOverScreen uiGameOverScreen;
    public BallSpawner ballSpawner;
    public Card[] cards;

    /// <summary>
    /// Index is the ball number minus one.
    /// </summary>
    public bool[] spawnedBalls = new bool[75];
    public bool PlayerBingoComplete;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Statics outlive a reloaded scene, so each round starts from zero.
        Game.WildCardCoinPayout = 0;
        Game.giveWildCardDoublePayout = false;

        foreach (Card card in cards)
        {
            card.Init();
        }

        // online, only the master client draws: BallSpawner.Start leaves its bowl empty
        if (onlineMultiplayerEnabled && PhotonManager.instance.isMasterClient)
            ballSpawner.InitBallSpawner();
        // Offline or master only; other clients show the balls sent through the room.
        if (!onlineMultiplayerEnabled || PhotonManager.instance.isMasterClient)
            ballSpawner.StartSpawningBalls();
    }

    // a win closes the bowl, so the next draw ends the round
    public void PlayerReportWin()
    {
        Debug.Log("Player reported a win");
        if (onlineMultiplayerEnabled)
            PhotonManager.instance.ReportWin();
        else
            ballSpawner.counter = 75;
    }
}
