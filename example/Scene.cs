/*
 * Builds the game scene in code and wires each component's fields by hand. LoadScene first ends
 * what an earlier build left, objects and timers alike, so the host and each test can build again.
 * AddComponent runs Awake at once, so PhotonView and AudioSource go on before the managers that
 * fetch them in Awake. Start waits for the caller's first Time.Advance, and by then every field
 * below is set, the GameManager links included.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// What the game's scene file would hold, wired as its inspector would wire it.
public static class Scene
{
    static readonly Color Yellow = new Color(1f, 1f, 0f);

    public static void Build(bool online)
    {
        SceneManager.LoadScene("Bingo");

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        // GameManager.Start reads this together with the master flag to decide whether this client
        // draws the balls.
        gameManager.onlineMultiplayerEnabled = online;
        GameObject photonManager = new GameObject("PhotonManager");
        photonManager.AddComponent<PhotonView>();
        photonManager.AddComponent<PhotonManager>();

        GameObject soundManager = new GameObject("SoundManager");
        soundManager.AddComponent<AudioSource>();
        soundManager.AddComponent<SoundManager>();

        NumberPanel numberPanel = new GameObject("NumberPanel").AddComponent<NumberPanel>();
        // numbers[i] stands for ball i + 1, so ball 42 tints numbers[41].
        numberPanel.numbers = new UI2DSprite[75];
        for (int i = 0; i < 75; i++)
            numberPanel.numbers[i] = Child(numberPanel.gameObject, "Number_" + (i + 1)).AddComponent<UI2DSprite>();
        numberPanel.spawnedColor = Yellow;

        GameObject ballPrefab = new GameObject("Ball");
        ballPrefab.AddComponent<UI2DSprite>();
        // Ball's label fields point at the prefab's children; Instantiate remaps public fields, so
        // each copy shows on its own labels.
        Ball ball = ballPrefab.AddComponent<Ball>();
        ball.letterLabel = Label(ballPrefab, "Letter");
        ball.numberLabel = Label(ballPrefab, "Number");

        GameObject spawnerObject = new GameObject("BallSpawner");
        spawnerObject.AddComponent<AudioSource>();
        BallSpawner spawner = spawnerObject.AddComponent<BallSpawner>();
        spawner.BallPrefab = ballPrefab;
        spawner.numberPanel = numberPanel;
        spawner.snowParticle = Child(spawnerObject, "Snow").AddComponent<ParticleSystem>();
        spawner.bBallColor = new Color(0f, 0f, 1f);
        spawner.iBallColor = new Color(1f, 0f, 0f);
        spawner.nBallColor = new Color(1f, 1f, 1f);
        spawner.gBallColor = new Color(0f, 1f, 0f);
        spawner.oBallColor = new Color(1f, 0.5f, 0f);
        // Eight rail slots one unit apart at x 1 to 8; drawn balls are children of BallPosition1,
        // which the host and the tests read.
        Transform[] positions = new Transform[8];
        for (int i = 0; i < 8; i++)
        {
            positions[i] = Child(spawnerObject, "BallPosition" + (i + 1)).transform;
            positions[i].position = new Vector3(i + 1, 0f, 0f);
        }
        spawner.BallPosition1 = positions[0];
        spawner.BallPosition2 = positions[1];
        spawner.BallPosition3 = positions[2];
        spawner.BallPosition4 = positions[3];
        spawner.BallPosition5 = positions[4];
        spawner.BallPosition6 = positions[5];
        spawner.BallPosition7 = positions[6];
        spawner.BallPosition8 = positions[7];

        GameObject cellPrefab = new GameObject("Cell");
        cellPrefab.AddComponent<UI2DSprite>();
        cellPrefab.AddComponent<CardCell>().tickedColor = Yellow;
        Label(cellPrefab, "Number");
        // Kept inactive so the prefab's own CardCell, whose card is unset, never gets Start;
        // Instantiate copies the inactive flag too.
        cellPrefab.SetActive(false);

        Card card = new GameObject("Card").AddComponent<Card>();
        card.cellPrefab = cellPrefab;
        card.gridObject = Child(card.gameObject, "Grid");
        card.gridObject.AddComponent<UIGrid>().enabled = false;
        card.goodBingo = Child(card.gameObject, "GoodBingo");
        card.badBingo = Child(card.gameObject, "BadBingo");
        card.badBingoStatusText = Label(card.badBingo, "Status");
        card.badBingoOkayButton = Child(card.badBingo, "OkButton");
        card.bingoButton = Child(card.gameObject, "BingoButton");
        card.wildCardTextLabel = Label(card.gameObject, "WildCard");

        UIGameOverScreen gameOverScreen = new GameObject("GameOverScreen").AddComponent<UIGameOverScreen>();
        gameOverScreen.resultLabel = Label(gameOverScreen.gameObject, "Result");
        gameOverScreen.coinsLabel = Label(gameOverScreen.gameObject, "Coins");
        // Hidden until UIGameOverScreen.Init shows it.
        gameOverScreen.gameObject.SetActive(false);

        gameManager.ballSpawner = spawner;
        gameManager.cards = new[] { card };
        gameManager.uiGameOverScreen = gameOverScreen;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static UILabel Label(GameObject parent, string name) => Child(parent, name).AddComponent<UILabel>();
}
