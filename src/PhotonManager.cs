using UnityEngine;

//script that hands the balls and the win on through the room
public class PhotonManager : MonoBehaviour
{
    public static PhotonManager instance;

    private PhotonView photonView;

    public bool isMasterClient => PhotonNetwork.isMasterClient;

    void Awake()
    {
        instance = this;
        photonView = GetComponent<PhotonView>();
    }

    void Start()
    {
        // Offline the spawner's events stay unhooked, so nothing goes to the room.
        if (!GameManager.instance.onlineMultiplayerEnabled)
            return;
        BallSpawner.OnBallSpawnedEvent += SendBall;
        BallSpawner.OnBallSpawnFinishedEvent += SendBallSpawnFinished;
    }

    /// <summary>
    /// The events are static, so this unhooks them to keep a destroyed manager from being called;
    /// removing a handler never added does nothing.
    /// </summary>
    void OnDestroy()
    {
        BallSpawner.OnBallSpawnedEvent -= SendBall;
        BallSpawner.OnBallSpawnFinishedEvent -= SendBallSpawnFinished;
    }

    void SendBall(int ball)
    {
        // All includes this client, so the master shows its own draws through ReceiveBall.
        photonView.RPC("ReceiveBall", PhotonTargets.All, ball);
    }

    void SendBallSpawnFinished()
    {
        photonView.RPC("ReceiveBallSpawnFinished", PhotonTargets.All);
    }

    public void ReportWin()
    {
        photonView.RPC("ReceiveWin", PhotonTargets.MasterClient);
    }

    [PunRPC]
    void ReceiveBall(int ball)
    {
        GameManager.instance.ballSpawner.HandleCurrentSpawnedBall(ball);
    }

    [PunRPC]
    void ReceiveBallSpawnFinished()
    {
        GameManager.instance.ballSpawner.HandleBallSpawnFinished();
    }

    // on the master client: close the bowl, so the round ends for everyone at the next draw
    [PunRPC]
    void ReceiveWin()
    {
        GameManager.instance.ballSpawner.counter = 75;
    }
}
