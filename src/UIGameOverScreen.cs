/*
 * Init shows the result and the coins: the wild card coin payout is added first, then the sum is
 * doubled if flagged, so 20 plus 5 shows 50.
 */
using UnityEngine;

public class UIGameOverScreen : MonoBehaviour
{
    public bool gameOver;
    public UILabel resultLabel;
    public UILabel coinsLabel;

    public void Init(bool bingo, int coins)
    {
        gameOver = true;
        gameObject.SetActive(true);

        coins += Game.WildCardCoinPayout;
        if (Game.giveWildCardDoublePayout)
            coins *= 2;

        resultLabel.text = bingo ? "BINGO" : "NO BINGO";
        coinsLabel.text = "Coins won: " + coins;
    }
}
