/// <summary>
/// Sound effect switch, on by default; SoundManager stays silent while it is false.
/// </summary>
public static class PreferenceManager
{
    public static bool isSFXEnabled = true;
}
