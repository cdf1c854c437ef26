/*
 * SetValue shows a drawn ball: the letter and number go to its labels, and the color to its
 * UI2DSprite.
 */
using UnityEngine;

//script on the ball prefab
public class Ball : MonoBehaviour
{
    public UILabel letterLabel;
    public UILabel numberLabel;

    public void SetValue(string letter, string number, Color color)
    {
        letterLabel.text = letter;
        numberLabel.text = number;
        GetComponent<UI2DSprite>().color = color;
    }
}
