using UnityEngine;

/// <summary>
/// Plays the game's one-shot sound effects and keeps the volume of each mixer group, 0 to 1.
/// Effects play at the SFX volume scaled by the master volume.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    [SerializeField] AudioSource sfxSource;

    float[] volumes = { 1, 1, 1, 1 };

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        if (sfxSource == null)
        {
            sfxSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlayOneShotSFX(AudioClip clip)
    {
        PlayOneShotSFX(clip, 1);
    }

    public void PlayOneShotSFX(AudioClip clip, float volume)
    {
        sfxSource.PlayOneShot(clip, volume * SFXVolume());
    }

    public void PlayOneShotSFX(AudioClip clip, float volume, Vector3 position)
    {
        AudioSource.PlayClipAtPoint(clip, position, volume * SFXVolume());
    }

    public float GetVolume(MixerGroup group)
    {
        return volumes[(int)group];
    }

    public void SetVolume(MixerGroup group, float volume)
    {
        volumes[(int)group] = Mathf.Clamp01(volume);
    }

    float SFXVolume()
    {
        return GetVolume(MixerGroup.SFX) * GetVolume(MixerGroup.Master);
    }
}
