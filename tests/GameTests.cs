/*
 * Plays whole rounds and checks them. Play rebuilds the scene and runs its Start calls; each test
 * then moves the clock with Time.Advance and inspects the card, rail, bowl and screens. The game
 * keeps static state, so parallel runs are off and every test starts with Play. CallFirst rigs the
 * bowl, Tap clicks a cell as a player would, and Printed captures console output, which is how
 * played sounds are seen.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static Card card;
    static BallSpawner spawner;
    static UIGameOverScreen gameOverScreen;

    /// <summary>
    /// Resets the static switches that tests change, then a zero step runs every queued Start,
    /// which deals the card and starts any draws.
    /// </summary>
    static void Play(bool online = false, bool master = true)
    {
        PreferenceManager.isSFXEnabled = true;
        PhotonNetwork.isMasterClient = master;
        Scene.Build(online);
        Time.Advance(0f);
        card = GameManager.instance.cards[0];
        spawner = GameManager.instance.ballSpawner;
        gameOverScreen = GameManager.instance.uiGameOverScreen;
    }

    // moves these numbers to the front of the bowl, to be drawn first
    static void CallFirst(int[] numbers)
    {
        // Swaps into the spawner's own bowl array, so it must run before the first draw at 2 s;
        // e.g. bowl 7, 3, 42 with numbers {42} becomes 42, 3, 7.
        int[] bowl = spawner.shuffledBalls;
        for (int i = 0; i < numbers.Length; i++)
        {
            int j = Array.IndexOf(bowl, numbers[i]);
            (bowl[i], bowl[j]) = (bowl[j], bowl[i]);
        }
    }

    static int[] Row(int row) => card.cells.Skip(5 * row).Take(5).Select(c => c.cellValue).ToArray();

    /// <summary>
    /// Throws if the number is not on the card, since Find then gives null.
    /// </summary>
    static void Tap(int number) => card.cells.Find(c => c.cellValue == number).gameObject.SendMessage("OnClick");

    /// <summary>
    /// Console.Out is restored even if the action throws; the output is split into lines so asserts
    /// can match one whole line.
    /// </summary>
    static string[] Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString().Split(Environment.NewLine);
    }

    [Fact]
    public void DealingFillsEachColumnFromItsLetter()
    {
        Play();
        Assert.Equal(25, card.cells.Select(c => c.cellValue).Distinct().Count());
        // Column c = i % 5 holds 15c + 1 to 15c + 15, e.g. cell 7 is column 2, with 31 to 45.
        for (int i = 0; i < 25; i++)
        {
            int column = i % 5;
            Assert.InRange(card.cells[i].cellValue, 15 * column + 1, 15 * column + 15);
            Assert.Equal(card.cells[i].cellValue.ToString(), card.refToCellLabel[card.cells[i].myIndex].text);
        }
    }

    [Fact]
    public void BallsAreCalledEveryFiveSecondsAndMoveDownTheRail()
    {
        Play();
        Time.Advance(1.9f);
        Assert.Empty(spawner.BallPosition1);
        string[] printed = Printed(() => Time.Advance(0.1f));

        int first = spawner.shuffledBalls[0];
        Ball ball = spawner.BallPosition1.Cast<Transform>().Single().GetComponent<Ball>();
        // The letter index is (n - 1) / 15, e.g. 42 gives index 2, which is N and the N color.
        Assert.Equal("BINGO"[(first - 1) / 15] + "" + first, ball.letterLabel.text + ball.numberLabel.text);
        Assert.Equal(new[] { spawner.bBallColor, spawner.iBallColor, spawner.nBallColor, spawner.gBallColor, spawner.oBallColor }[(first - 1) / 15],
            ball.GetComponent<UI2DSprite>().color);
        Assert.True(GameManager.instance.spawnedBalls[first - 1]);
        Assert.Equal(spawner.numberPanel.spawnedColor, spawner.numberPanel.numbers[first - 1].color);
        Assert.Contains("Playing Sound/" + first, printed);

        PreferenceManager.isSFXEnabled = false;
        Assert.DoesNotContain("Playing Sound/" + spawner.shuffledBalls[1], Printed(() => Time.Advance(5f)));

        // By 43 s nine balls are drawn, at 2, 7, ..., 42 s. The rail keeps the last eight, oldest
        // first; the oldest is faded to 0.3 at x 7 under the next ball, and the newest sits at x
        // 1.
        Time.Advance(36f);
        var rail = spawner.BallPosition1.Cast<Transform>().ToList();
        Assert.Equal(spawner.shuffledBalls.Skip(1).Take(8).Select(n => n.ToString()), rail.Select(t => t.GetComponent<Ball>().numberLabel.text));
        Assert.Equal(new[] { 7f, 7f, 6f, 5f, 4f, 3f, 2f, 1f }, rail.Select(t => t.position.x));
        Assert.Equal(new[] { 0.3f, 1f }, rail.Select(t => t.GetComponent<UI2DSprite>().alpha).Distinct());
    }

    [Fact]
    public void EmptyBowlEndsTheRound()
    {
        Play();
        // The 75th ball falls at 2 + 5 × 74 = 372 s; the round closes only at the 377 s draw, and
        // after that no draw plays.
        Time.Advance(2f + 5f * 74);
        Assert.All(GameManager.instance.spawnedBalls, Assert.True);
        Assert.False(gameOverScreen.gameObject.activeSelf);

        Time.Advance(5f);
        Assert.Equal("NO BINGO", gameOverScreen.resultLabel.text);
        Assert.DoesNotContain(Printed(() => Time.Advance(50f)), line => line.StartsWith("Playing"));
    }

    [Fact]
    public void DaubedLineClaimsBingoAndEndsTheRound()
    {
        Play();
        int[] row = Row(2);
        CallFirst(row);
        // Row 2 is cells 10 to 14, so row[0] is cell 10; its number is not drawn yet, so the tap
        // leaves it unticked.
        Tap(row[0]);
        Assert.False(card.cells[10].ticked);

        // Draws at 2, 7, 12, 17 and 22 s bring out the five rigged numbers, and the 27 s draw then
        // ends the round.
        Time.Advance(22f);
        foreach (int number in row)
            Tap(number);
        Assert.Equal(card.cellPrefab.GetComponent<CardCell>().tickedColor, card.cells[10].GetComponent<UI2DSprite>().color);
        Assert.Contains("Playing Sound/Bingo", Printed(card.BingoChecker));
        Assert.True(card.goodBingo.activeSelf);

        Time.Advance(5f);
        Assert.Equal("BINGO", gameOverScreen.resultLabel.text);
    }

    [Fact]
    public void BingoWithNoLineServesThePenalty()
    {
        Play();
        // With nothing daubed, BingoChecker takes the bad bingo path with its 5 s penalty.
        card.BingoChecker();
        Assert.True(card.badBingo.activeSelf);
        Assert.Equal("Bad Bingo penalty ends in 5", card.badBingoStatusText.text);

        Assert.False(card.badBingoOkayButton.activeSelf);
        Time.Advance(4f);
        Assert.Equal("Bad Bingo penalty ends in 1", card.badBingoStatusText.text);
        Assert.True(card.badBingoOkayButton.activeSelf);

        card.RetryCard();
        Assert.False(card.badBingo.activeSelf);
        Assert.True(card.gridObject.activeSelf);
        Assert.True(card.bingoButton.activeSelf);
    }

    [Fact]
    public void WildCardsPayCoinsAndDoubleThePayout()
    {
        Play();
        card.GiveRandomWildCard(WildCardType.Coins);
        CardCell wild = card.cells.Single(c => c.hasBooster);
        Assert.Equal(wild.cellValue + "\nCoins", card.refToCellLabel[wild.myIndex].text);

        card.GiveRandomWildCard(WildCardType.DoublePayout);
        Assert.Equal("DOUBLEPAYOUT", card.wildCardTextLabel.text);
        Assert.True(card.wildCardTextLabel.gameObject.activeSelf);
        Time.Advance(1.2f);
        Assert.False(card.wildCardTextLabel.gameObject.activeSelf);

        int[] row = Row(card.cells.IndexOf(wild) / 5);
        CallFirst(row);
        // 1.2 + 21 = 22.2 s covers the five draws up to 22 s, and the 27 s draw shows the coins.
        Time.Advance(21f);
        foreach (int number in row)
            Tap(number);
        card.BingoChecker();
        Time.Advance(5f);
        Assert.Equal("Coins won: 50", gameOverScreen.coinsLabel.text);
    }

    [Fact]
    public void SpawnAllBallsMarksEveryBallAndTheRoundGoesOn()
    {
        Play();
        spawner.SpawnAllBalls();
        Assert.All(GameManager.instance.spawnedBalls, Assert.True);
        Assert.All(spawner.numberPanel.numbers, number => Assert.Equal(spawner.numberPanel.spawnedColor, number.color));

        Time.Advance(100f);
        Assert.False(gameOverScreen.gameOver);
    }

    [Fact]
    public void BingoNeedsAWholeLine()
    {
        Play();
        int[] dealt = card.myCells;
        int[][] lines =
        {
            new[] { 1, 6, 11, 16, 21 },   // a row
            new[] { 10, 11, 12, 13, 14 }, // a column
            new[] { 0, 6, 12, 18, 24 },
            new[] { 4, 8, 12, 16, 20 },
            new[] { 0, 4, 20, 24 },       // four corners
        };
        foreach (int[] line in lines)
        {
            // Each line starts from a fresh copy of the dealt slots and writes -1 as OnClick does;
            // four slots of the first line alone are not a bingo.
            card.myCells = (int[])dealt.Clone();
            foreach (int index in line)
                card.myCells[index] = -1;
            Assert.True(card.IsBingo());
        }
        card.myCells = (int[])dealt.Clone();
        foreach (int index in new[] { 1, 6, 11, 16 })
            card.myCells[index] = -1;
        Assert.False(card.IsBingo());
    }

    [Fact]
    public void OnlineTheMasterShowsItsDrawsAndEndsTheRoundThroughTheRoom()
    {
        Play(online: true);
        // Online, the master still draws and shows its own ball on the rail, and its bowl empties
        // at 377 s as it does offline.
        Time.Advance(2f);
        Assert.True(GameManager.instance.spawnedBalls[spawner.shuffledBalls[0] - 1]);
        Assert.Single(spawner.BallPosition1);

        Time.Advance(5f * 75);
        Assert.Equal("NO BINGO", gameOverScreen.resultLabel.text);
    }

    [Fact]
    public void OnlineAClientShowsTheBallsTheRoomSends()
    {
        Play(online: true, master: false);
        Time.Advance(10f);
        Assert.Empty(spawner.BallPosition1);

        int received = 0;
        Action<int> onReceived = ball => received = ball;
        // The event is static, so the handler is removed before other tests run.
        BallSpawner.OnRecievedBallFromServerEvent += onReceived;
        // Sends the ball as the room would; 42 lies in 31 to 45, so it shows as N42.
        PhotonManager.instance.GetComponent<PhotonView>().RPC("ReceiveBall", PhotonTargets.All, 42);
        BallSpawner.OnRecievedBallFromServerEvent -= onReceived;

        Assert.Equal(42, received);
        Assert.Equal(1, spawner.counter);
        Ball ball = spawner.BallPosition1.Cast<Transform>().Single().GetComponent<Ball>();
        Assert.Equal("N42", ball.letterLabel.text + ball.numberLabel.text);
    }

    [Fact]
    public void OnlineAWinOnTheMasterEndsTheRoundAtTheNextDraw()
    {
        Play(online: true);
        // On the master, a reported win reaches ReceiveWin on the same client, so counter is 75 at
        // once and the 2 s draw ends the round with BINGO.
        card.SetBingo();
        Assert.Equal(75, spawner.counter);
        Time.Advance(2f);
        Assert.Equal("BINGO", gameOverScreen.resultLabel.text);
    }
}
