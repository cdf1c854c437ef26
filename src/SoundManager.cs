/*
 * Plays effects as one-shots on the sibling AudioSource, loading "Sound/" plus the clip's name,
 * and plays nothing while effects are off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    private AudioSource soundPlayer;

    void Awake()
    {
        instance = this;
        soundPlayer = GetComponent<AudioSource>();
    }

    public void PlayOneShot(AudioClips clip)
    {
        if (PreferenceManager.isSFXEnabled)
            soundPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/" + clip));
    }
}
