/// <summary>
/// The two kinds of wild card booster a card cell can carry.
/// </summary>
public enum WildCardType
{
    Coins,
    DoublePayout
}
