/*
 * Keeps one music AudioSource looping and plays each effect on its own temporary AudioSource.
 * Music and sound volumes are read from PlayerPrefs at startup, defaulting to 1. The static Play
 * methods go through the single instance, so Awake must run before anyone calls them, and the
 * negative execution order makes it run ahead of scripts at the default order. The Switch methods
 * save 0 or 1 and apply the value at once.
 */
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(-100)]
public class AudioMaster : MonoBehaviour
{
    public static AudioMaster instance;

    public AudioClip menuMusicClip;
    public AudioClip ingameMusicClip;
    public AudioClip clickClip;
    public AudioClip foodClip;
    public AudioClip blockClip;
    public AudioClip gameoverClip;

    /// <summary>
    /// Sound volume is passed to each one-shot when it is played rather than kept on a source, so a
    /// change only affects sounds played afterwards.
    /// </summary>
    float soundVolume;

    const string musicVolumeProperty = "MUSIC_VOLUME";
    const string soundVolumeProperty = "SOUND_VOLUME";

    AudioSource musicAS;

    /// <summary>
    /// Reads and writes the music source directly, so it can only be used after Initialize has
    /// created musicAS.
    /// </summary>
    float musicVolume
    {
        get { return musicAS.volume; }
        set { musicAS.volume = value; }
    }

    void Awake()
    {
        if (instance)
        {
            // A second copy removes itself at once, so the first instance stays the only one and
            // its music keeps playing.
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            Initialize();
        }
    }

    void Initialize()
    {
        musicAS = gameObject.AddComponent<AudioSource>();
        musicAS.loop = true;

        musicVolume = PlayerPrefs.GetFloat(musicVolumeProperty, 1);
        soundVolume = PlayerPrefs.GetFloat(soundVolumeProperty, 1);

        // Adds the click sound to every Button under the first Canvas found, including inactive
        // ones. Buttons created later or placed on another canvas get no click sound.
        foreach (Button b in FindObjectOfType<Canvas>().GetComponentsInChildren<Button>(true))
        {
            b.onClick.AddListener(() => { PlayClick(); });
        }

        PlayMenuMusic();
    }

    public static void PlayMenuMusic()
    {
        instance.musicAS.clip = instance.menuMusicClip;
        instance.musicAS.Play();
    }

    public static void PlayIngameMusic()
    {
        instance.musicAS.clip = instance.ingameMusicClip;
        instance.musicAS.Play();
    }

    public static void PlaySound(AudioClip clip)
    {
        // Every sound gets a new source, so sounds that overlap do not cut each other off. For
        // example, a 0.5 s clip's source is removed after 1.5 s.
        AudioSource source = instance.gameObject.AddComponent<AudioSource>();
        source.PlayOneShot(clip, instance.soundVolume);

        Destroy(source, clip.length + 1);
    }

    public void SwitchOffMusic()
    {
        PlayerPrefs.SetFloat(musicVolumeProperty, 0);
        musicVolume = 0;
    }

    public void SwitchOnMusic()
    {
        PlayerPrefs.SetFloat(musicVolumeProperty, 1);
        musicVolume = 1;
    }

    public void SwitchOffSound()
    {
        PlayerPrefs.SetFloat(soundVolumeProperty, 0);
        soundVolume = 0;
    }

    public void SwitchOnSound()
    {     
        PlayerPrefs.SetFloat(soundVolumeProperty, 1);
        soundVolume = 1;
    }


    public static void PlayClick()
    {
        PlaySound(instance.clickClip);
    }

    public static void PlayFood()
    {
        PlaySound(instance.foodClip);
    }

    public static void PlayBlock()
    {
        PlaySound(instance.blockClip);
    }

    public static void PlayGameover()
    {
        PlaySound(instance.gameoverClip);
    }
}
