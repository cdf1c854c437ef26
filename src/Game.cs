/// <summary>
/// Wild card bonuses, reset in GameManager.Start and applied by UIGameOverScreen.Init.
/// </summary>
public static class Game
{
    public static int WildCardCoinPayout;
    public static bool giveWildCardDoublePayout;
}
