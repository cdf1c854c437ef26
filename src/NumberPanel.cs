using UnityEngine;

//script for the board of all 75 numbers
public class NumberPanel : MonoBehaviour
{
    public UI2DSprite[] numbers;
    public Color spawnedColor;

    /// <summary>
    /// index is the ball number minus one, 0 to 74.
    /// </summary>
    public void MarkBallSpawned(int index)
    {
        numbers[index].color = spawnedColor;
    }
}
