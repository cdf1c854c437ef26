/*
 * Builds a 5x5 bingo card from five shuffled 15-number columns, decides whether the marked squares
 * form a win when the player claims bingo, and places wild cards on the card. Init must run first,
 * because it creates myCells, the cell objects and the cells list that every other method reads.
 * IsBingo treats a myCells entry of -1 as marked. BingoChecker either shows the win through
 * SetBingo or hides the card for a timed penalty that ShowBadBingoOkayButton counts down, after
 * which RetryCard brings the card back. GiveRandomWildCard either puts a wild card on a random
 * free cell or sets a global double payout.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Boomlagoon.JSON;

public class Card : MonoBehaviour
{
    public GameObject gridObject;
    public GameObject cellPrefab;
    public GameObject badBingo;
    public GameObject goodBingo;
    public GameObject bingoButton;
    public GameObject badBingoOkayButton;
    public UILabel badBingoStatusText;

    [HideInInspector]
    public int boardIndex;
    [HideInInspector]
    public int[] range1;
    [HideInInspector]
    public int[] range2;
    [HideInInspector]
    public int[] range3;
    [HideInInspector]
    public int[] range4;
    [HideInInspector]
    public int[] range5;
    /// <summary>
    /// Column-major: index 5*c + r is the r-th number of column c (B=0 to O=4); refToCellBackGround
    /// and refToCellLabel use the same indexing.
    /// </summary>
    public int[] myCells;
    [HideInInspector]
    public UI2DSprite[] refToCellBackGround;
    [HideInInspector]
    public UILabel[] refToCellLabel;
    [HideInInspector]
    public bool canClaimWildCardCoinReward;

    Transform oldParent;
    /// <summary>
    /// Filled in creation order, so cells[k] holds column k%5 and row k/5, while myCells[k] holds
    /// column k/5 and row k%5; for example cells[1] is range2[0] and myCells[1] is range1[1].
    /// </summary>
    public List<CardCell> cells = new List<CardCell>();
    List<CardCell> currentBingoList;

    public UILabel wildCardTextLabel;


    public void Init()
    {
        myCells = new int[25];
        refToCellBackGround = new UI2DSprite[25];
        refToCellLabel = new UILabel[25];

        oldParent = transform.parent;

        range1 = new int[15];
        range2 = new int[15];
        range3 = new int[15];
        range4 = new int[15];
        range5 = new int[15];

        // Example for i = 0: the columns start out as 1, 16, 31, 46 and 61 before shuffling.
        for (int i = 0; i < 15; i++)
        {
            range1[i] = i + 1;
            range2[i] = 15 + i + 1;
            range3[i] = 30 + i + 1;
            range4[i] = 45 + i + 1;
            range5[i] = 60 + i + 1;
        }

        range1.Shuffle();
        range2.Shuffle();
        range3.Shuffle();
        range4.Shuffle();
        range5.Shuffle();

        // Each pass creates the i-th cell of every column in B to O order, so all 25 numbers are
        // distinct, with five from each letter range.
        for (int i = 0; i < 5; i++)
        {
            GameObject cell;
           
            cell = NGUITools.AddChild(gridObject, cellPrefab);
            cell.GetComponentInChildren<UILabel>().text = "" + range1[i];
            myCells[i] = range1[i];
            refToCellBackGround[i] = cell.GetComponent<UI2DSprite>();
            refToCellLabel[i] = cell.GetComponentInChildren<UILabel>();
            cell.SetActive(true); 
            cell.name = "Cell_" + range1[i];
            cell.GetComponent<CardCell>().card = this;
            cell.GetComponent<CardCell>().cellValue = range1[i];
            cells.Add(cell.GetComponent<CardCell>());

            cell = NGUITools.AddChild(gridObject, cellPrefab);
            cell.GetComponentInChildren<UILabel>().text = "" + range2[i];
            myCells[i + 5] = range2[i];
            refToCellBackGround[i + 5] = cell.GetComponent<UI2DSprite>();
            refToCellLabel[i + 5] = cell.GetComponentInChildren<UILabel>();
            cell.SetActive(true);
            cell.name = "Cell_" + range2[i];
            cell.GetComponent<CardCell>().card = this;
            cell.GetComponent<CardCell>().cellValue = range2[i];
            cells.Add(cell.GetComponent<CardCell>());

            cell = NGUITools.AddChild(gridObject, cellPrefab);
            cell.GetComponentInChildren<UILabel>().text = "" + range3[i];
            myCells[i + 10] = range3[i];
            refToCellBackGround[i + 10] = cell.GetComponent<UI2DSprite>();
            refToCellLabel[i + 10] = cell.GetComponentInChildren<UILabel>();
            cell.SetActive(true);
            cell.name = "Cell_" + range3[i];
            cell.GetComponent<CardCell>().card = this;
            cell.GetComponent<CardCell>().cellValue = range3[i];
            cells.Add(cell.GetComponent<CardCell>());

            cell = NGUITools.AddChild(gridObject, cellPrefab);
            cell.GetComponentInChildren<UILabel>().text = "" + range4[i];
            myCells[i + 15] = range4[i];
            refToCellBackGround[i + 15] = cell.GetComponent<UI2DSprite>();
            refToCellLabel[i + 15] = cell.GetComponentInChildren<UILabel>();
            cell.SetActive(true);
            cell.name = "Cell_" + range4[i];
            cell.GetComponent<CardCell>().card = this;
            cell.GetComponent<CardCell>().cellValue = range4[i];
            cells.Add(cell.GetComponent<CardCell>());

            cell = NGUITools.AddChild(gridObject, cellPrefab);
            cell.GetComponentInChildren<UILabel>().text = "" + range5[i];
            myCells[i + 20] = range5[i];
            refToCellBackGround[i + 20] = cell.GetComponent<UI2DSprite>();
            refToCellLabel[i + 20 ] = cell.GetComponentInChildren<UILabel>();
            cell.SetActive(true);
            cell.name = "Cell_" + range5[i];
            cell.GetComponent<CardCell>().card = this;
            cell.GetComponent<CardCell>().cellValue = range5[i];
            cells.Add(cell.GetComponent<CardCell>());

        }
        // The grid component is enabled only after all 25 children exist.
        gridObject.GetComponent<UIGrid>().enabled = true;
        badBingo.SetActive(false);
        goodBingo.SetActive(false);
        wildCardTextLabel.gameObject.SetActive(false);

    }
    // this is the actual retry button logic in the card
    public void RetryCard()
    {
        // Undoes what the bad-bingo branch of BingoChecker hid and showed.
        badBingo.SetActive(false);
        gridObject.SetActive(true);
        bingoButton.SetActive(true);
    }

    public void BingoChecker()
    {
        // The claim is judged only by IsBingo; SetBingo itself checks nothing about the card.
        if (IsBingo())
        {
            SetBingo();
        }
        else
        {
            SoundManager.instance.PlayOneShot(AudioClips.BadBingo);
            Debug.Log("Its not Bingo");
            // The OK button stays hidden until the penalty coroutine turns it back on, about four
            // seconds later.
            badBingoOkayButton.SetActive(false);
            gridObject.SetActive(false);
            badBingo.SetActive(true);
            bingoButton.SetActive(false);
            GameManager.instance.PlayerBingoComplete = false;
            StartCoroutine("ShowBadBingoOkayButton");

        }
    }

    /// <summary>
    /// Reports the win and sets PlayerBingoComplete, the value later handed to the game-over
    /// screen.
    /// </summary>
    public void SetBingo()
    {
        // Test whether we've won any Wild Card Coins
        if (canClaimWildCardCoinReward && anyCellGotCoinWildCard())
        {
            Game.WildCardCoinPayout += 25;
        }

        Debug.Log("Its Bingo");
        gridObject.SetActive(false);
        goodBingo.SetActive(true);
        bingoButton.SetActive(false);
        SoundManager.instance.PlayOneShot(AudioClips.Bingo);
        GameManager.instance.PlayerReportWin();
        GameManager.instance.PlayerBingoComplete = true;

    }

    IEnumerator ShowBadBingoOkayButton()
    {
        // Counts down from 5 to 1 at one-second steps with a tap sound each; the OK button appears
        // with the "1" text, and half a second later the prompt changes.
        badBingoStatusText.text = "Bad Bingo penalty ends in " + 5 + "";
        SoundManager.instance.PlayOneShot(AudioClips.Button_Tap);
        yield return new WaitForSeconds(1f);
        badBingoStatusText.text = "Bad Bingo penalty ends in " + 4 + "";
        SoundManager.instance.PlayOneShot(AudioClips.Button_Tap);
        yield return new WaitForSeconds(1f);
        badBingoStatusText.text = "Bad Bingo penalty ends in " + 3 + "";
        SoundManager.instance.PlayOneShot(AudioClips.Button_Tap);
        yield return new WaitForSeconds(1f);
        badBingoStatusText.text = "Bad Bingo penalty ends in " + 2 + "";
        SoundManager.instance.PlayOneShot(AudioClips.Button_Tap);
        yield return new WaitForSeconds(1f);
        badBingoStatusText.text = "Bad Bingo penalty ends in " + 1 + "";
       
        badBingoOkayButton.SetActive(true);
        SoundManager.instance.PlayOneShot(AudioClips.Button_Tap);
        yield return new WaitForSeconds(0.5f);
        badBingoStatusText.text = "Tap on OK button to continue";
    }

    public void GiveRandomWildCard(WildCardType type)
    {
        Debug.Log("GiveRandomWildCard " + type);

        // Don't use up an unticked cell when we are giving the double payout
        if (type != WildCardType.DoublePayout) {
            int randomCell = GetRandomUnusedCell();
            // With no free cell, the wild card is dropped without notice.
            if (randomCell != -1)
            {
                // Found by the cell's myIndex, not by its position in cells.
                var cell = cells.Find((c) => c.myIndex == randomCell);
                cell.SetWildCard(type, true);
            }
        }

        if (type == WildCardType.DoublePayout) {
            Game.giveWildCardDoublePayout = true;
            wildCardTextLabel.text = type.ToString().ToUpper();
            wildCardTextLabel.gameObject.SetActive(true);
            wildCardTextLabel.transform.localScale = Vector3.zero;
            // The label grows from zero to 1.5 over one second, then shrinks back to zero in 0.2
            // seconds and is hidden.
            wildCardTextLabel.transform.scaleTo(1f, new Vector3(1.5f, 1.5f, 1.5f))
                .setOnCompleteHandler((a) => {
                    wildCardTextLabel.transform.scaleTo(0.2f, Vector3.zero)
                        .setOnCompleteHandler((b) => {
                            wildCardTextLabel.gameObject.SetActive(false);
                        }
                    );
                }
            );
        }
    }

    int GetRandomUnusedCell()
    {
        // A free cell is one that is neither ticked nor already holding a booster.
        List<CardCell> unticked = cells.FindAll((c) => c.ticked == false && c.hasBooster == false);
        if (unticked.Count == 0)
        {
            return -1;
        }
        // The integer Random.Range excludes its upper bound, so every candidate index from 0 to
        // Count - 1 can be chosen.
        var randomUnticked = unticked[UnityEngine.Random.Range(0, unticked.Count)];
        return randomUnticked.myIndex;
    }

    public bool IsBingo()
    { 
        // Builds a debug dump of the card's name and its 25 myCells values.
        string a = gameObject.name + "\n";
        for (int i = 0; i < myCells.Length; i++)
        {
            a = a + myCells[i] + "\n";
        }

        Debug.Log("isBingo " + a);
        int count = 0;

        currentBingoList = new List<CardCell>();
        // Test verticals
		for(int row = 0; row < 5; row++) {
			// Checks myCells[row], [row+5] up to [row+20], which is the row-th number of every
			// column.
			int filledCells = 0;
			for(int col = 0; col < 5; col++) {
				if (myCells [row + (5 * col)] == -1) {
					filledCells++;
					currentBingoList.Add(cells[row + (5 * col)]);
				}
			}
			if(filledCells == 5){
				count++;
			}
		}
		
        currentBingoList = new List<CardCell>();
        // Test horizontals
		for(int col = 0; col < 5; col++) {
			int filledCells = 0;
			for (int row = 0; row < 5; row++) {
				// Checks myCells[5*col] to [5*col+4], which is all five numbers of one column.
				if (myCells [(5 * col) + row] == -1) {
					filledCells++;
					currentBingoList.Add(cells[col + (5 * row)]);
				}
			}
			if(filledCells == 5){
				count++;
			}
		}
        
        currentBingoList = new List<CardCell>();
        // Test diagonals \
        if (myCells[0] == -1 && myCells[6] == -1 && myCells[12] == -1 && myCells[18] == -1 && myCells[24] == -1)
        {
            count++;
            currentBingoList.Add(cells[0]); currentBingoList.Add(cells[6]); currentBingoList.Add(cells[12]); currentBingoList.Add(cells[18]); currentBingoList.Add(cells[24]);
        }

        currentBingoList = new List<CardCell>();
        // Test diagonals /
        if (myCells[4] == -1 && myCells[8] == -1 && myCells[12] == -1 && myCells[16] == -1 && myCells[20] == -1)
        {
            count++;
            currentBingoList.Add(cells[4]); currentBingoList.Add(cells[8]); currentBingoList.Add(cells[12]); currentBingoList.Add(cells[16]); currentBingoList.Add(cells[20]);
        }

        currentBingoList = new List<CardCell>();
        // Test 4 corners bingo
        if (myCells[0] == -1 && myCells[4] == -1 && myCells[20] == -1 && myCells[24] == -1)
        {
            count++;
            currentBingoList.Add(cells[0]); currentBingoList.Add(cells[4]); currentBingoList.Add(cells[20]); currentBingoList.Add(cells[24]);
        }

        // One completed pattern is enough; extra patterns raise count but do not change the
        // result.
        if (count >= 1)
            return true;

        return false;
    }

    bool anyCellGotCoinWildCard()
    {
        // True if at least one cell has gotWildCardCoinReward set.
        return cells.Any((c) => c.gotWildCardCoinReward);
    }
}
