/*
 * Plays bingo from the console. It builds the scene, online if an argument is "online", and runs
 * the queued Start calls with a zero clock step. It then turns each typed command into what a
 * player would do, and only wait moves the clock. After each accepted command it prints the clock,
 * the ball rail, the card and any bingo, penalty, wild card or game over status. A blank line is
 * skipped, and an unknown or malformed command only reprints the command list.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

const string Commands = "Commands: wait [seconds] | tap N | bingo | ok | wild Coins | wild DoublePayout | all | quit";

Scene.Build(args.Contains("online"));
Time.Advance(0f);
Card card = GameManager.instance.cards[0];
BallSpawner spawner = GameManager.instance.ballSpawner;
UIGameOverScreen gameOverScreen = GameManager.instance.uiGameOverScreen;
PrintScreen();
Console.WriteLine(Commands);

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string argument = words.Length > 1 ? words[1] : null;
    float seconds = 5f;
    switch (words.FirstOrDefault())
    {
        case null:
            continue;
        // A bare wait advances 5 s; an unreadable or negative number fails the guard and falls
        // through to default.
        case "wait" when argument == null || float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0f:
            Time.Advance(seconds);
            break;
        case "tap" when int.TryParse(argument, out int number):
            // NGUI sends OnClick to what the player taps; a hidden card can't be tapped
            if (card.gridObject.activeSelf)
                card.cells.Find(c => c.cellValue == number)?.gameObject.SendMessage("OnClick");
            break;
        case "bingo":
            // As with tap, the command does nothing unless what it stands for is shown on screen.
            if (card.bingoButton.activeSelf)
                card.BingoChecker();
            break;
        case "ok":
            if (card.badBingo.activeSelf && card.badBingoOkayButton.activeSelf)
                card.RetryCard();
            break;
        case "wild" when Enum.TryParse(argument, out WildCardType type):
            card.GiveRandomWildCard(type);
            break;
        case "all":
            spawner.SpawnAllBalls();
            break;
        case "quit":
            return;
        default:
            Console.WriteLine(Commands);
            continue;
    }
    PrintScreen();
}

void PrintScreen()
{
    Console.WriteLine("-- " + Time.time + "s --");
    // newest first; the faded ball lies under the one that moved to its place
    var rail = spawner.BallPosition1.Cast<Transform>().Reverse().OrderBy(t => t.position.x).Select(t => t.GetComponent<Ball>());
    // Each ball prints as letter and number, e.g. N42, with (faded) added while its sprite alpha
    // is below 1.
    Console.WriteLine("Balls: " + string.Join(" ", rail.Select(ball =>
        ball.letterLabel.text + ball.numberLabel.text + (ball.GetComponent<UI2DSprite>().alpha < 1f ? "(faded)" : ""))));
    if (card.gridObject.activeSelf)
    {
        Console.WriteLine(string.Join("", "BINGO".Select(letter => ("  " + letter).PadRight(11))));
        // Cells are stored row by row, so row r is cells 5r to 5r + 4.
        for (int row = 0; row < 5; row++)
            Console.WriteLine(string.Join("", card.cells.Skip(5 * row).Take(5).Select(cell =>
                (cell.ticked ? "[{0}]" : " {0} ").Replace("{0}", card.refToCellLabel[cell.myIndex].text.Replace("\n", "+")).PadRight(11))));
    }
    if (card.goodBingo.activeSelf)
        Console.WriteLine("BINGO!");
    if (card.badBingo.activeSelf)
        Console.WriteLine("BAD BINGO: " + card.badBingoStatusText.text + (card.badBingoOkayButton.activeSelf ? "  [OK]" : ""));
    if (card.wildCardTextLabel.gameObject.activeSelf)
        Console.WriteLine("Wild card: " + card.wildCardTextLabel.text);
    if (gameOverScreen.gameObject.activeSelf)
        Console.WriteLine("GAME OVER: " + gameOverScreen.resultLabel.text + ", " + gameOverScreen.coinsLabel.text);
}
