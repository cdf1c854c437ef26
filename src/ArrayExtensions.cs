/// <summary>
/// Shuffles in place, swapping each slot from the last one down with a random slot at or below it.
/// </summary>
public static class ArrayExtensions
{
    // Fisher-Yates shuffle, in place
    public static void Shuffle<T>(this T[] array)
    {
        for (int i = array.Length - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T swap = array[i];
            array[i] = array[j];
            array[j] = swap;
        }
    }
}
