/// <summary>
/// Sound effect names; SoundManager loads each as "Sound/" plus the name.
/// </summary>
public enum AudioClips
{
    Bingo,
    BadBingo,
    Button_Tap
}
