/*
 * Plays every global sound through the one AudioSource on its object, fetched in Awake, which also
 * stores the instance in Instance. The helpers pick a clip from their array and either pass it to
 * PlayGlobalAudio or return it.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioClip blip;
    public AudioClip Dun;
    public AudioClip runMusic;
    public AudioClip orderSound;
    public AudioClip hiThere;
    public AudioClip shockSound;
    public AudioClip punch;
    public AudioClip slap;
    public AudioClip happySong;
    public AudioClip shoot;
    public AudioClip grenadeSound;
    public AudioClip[] fearSounds;
    public AudioClip[] screams;
    public AudioClip[] carHits;

    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayGlobalAudio(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    public void PlayGrenadeSound()
    {
        PlayGlobalAudio(grenadeSound);
    }

    public void PlayRandomCarAHit()
    {
        PlayGlobalAudio(GetRandomFromArray(carHits));
    }

    public AudioClip GetRandomScream()
    {
        return GetRandomFromArray(screams);
    }

    public AudioClip GetRandomFromArray(AudioClip[] clips)
    {
        // The int overload of Random.Range excludes its maximum, so every clip can be chosen; an
        // empty array throws.
        return clips[Random.Range(0, clips.Length)];
    }
}
