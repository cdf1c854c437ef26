/*
 * A card cell that the player daubs. OnClick ticks it once, and only after its number is drawn; it
 * then writes -1 into the cell's slot of the card's myCells and tints the cell's background.
 * SetWildCard sets or clears a booster, shows it in the label and, for Coins, sets the card's
 * claim flag.
 */
using System;
using UnityEngine;

//script on each cell of the card, tapped by the player to daub it
public class CardCell : MonoBehaviour
{
    public Card card;
    public int cellValue;
    public int myIndex;
    public bool ticked;
    public bool hasBooster;
    public bool gotWildCardCoinReward;
    public Color tickedColor;

    private WildCardType wildCardType;

    void Start()
    {
        // Start must find the slot before any tick overwrites it with -1.
        myIndex = Array.IndexOf(card.myCells, cellValue);
    }

    void OnClick()
    {
        if (ticked || !GameManager.instance.spawnedBalls[cellValue - 1])
            return;

        ticked = true;
        card.myCells[myIndex] = -1;
        card.refToCellBackGround[myIndex].color = tickedColor;

        if (hasBooster && wildCardType == WildCardType.Coins)
            gotWildCardCoinReward = true;
    }

    public void SetWildCard(WildCardType type, bool value)
    {
        hasBooster = value;
        wildCardType = type;
        card.refToCellLabel[myIndex].text = value ? cellValue + "\n" + type : "" + cellValue;

        if (type == WildCardType.Coins)
            card.canClaimWildCardCoinReward = value;
    }
}
