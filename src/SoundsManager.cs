/*
 * Plays music and sound effects through two audio sources behind a lazily resolved singleton. Init
 * applies volumes saved in PlayerPrefs and starts a random main menu track. ToGamePlay and
 * ToMainMenu each swap in a random track from their own list. All effects share one source, so a
 * new clip replaces whatever effect was playing.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour
{
    private static SoundsManager _instance;

    public static SoundsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundsManager>();
            }

            if (_instance == null)
            {
                // This is reached only when no component exists in the loaded scenes, so the
                // prefab must sit under a Resources folder and carry this component.
                _instance = (Instantiate(Resources.Load("SoundsManager")) as GameObject).GetComponent<SoundsManager>();
            }
            return _instance;
        }
    }

    public AudioSource SourceAudio_sounds;
    public AudioSource SourceAudio_music;

    public AudioClip ButtonClip;
    public AudioClip NITRO;

    public AudioClip[] InGameBGs;
    public AudioClip[] MainMenuBGs;
    // Use this for initialization
    void Start()
    {
        // Survives scene loads; a second copy that a later scene holds destroys itself, so this
        // one stays the instance.
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        // The default of 1 gives full volume when nothing has been saved.
        Instance.SoundsVolume(PlayerPrefs.GetFloat("SoundsVolume", 1f));
        Instance.MusicVolume(PlayerPrefs.GetFloat("MusicVolume", 1f));

        if (MainMenuBGs.Length > 0)
        {
            // Integer Random.Range excludes its maximum, so three clips give an index of 0, 1 or
            // 2.
            SourceAudio_music.clip = MainMenuBGs[Random.Range(0, MainMenuBGs.Length)];
            SourceAudio_music.Play();
        }
    }

    public void ToGamePlay()
    {
        if (InGameBGs.Length > 0)
        {
            SourceAudio_music.clip = InGameBGs[Random.Range(0, InGameBGs.Length)];
            SourceAudio_music.Play();
        }
    }

    public void ToMainMenu()
    {
        if (MainMenuBGs.Length > 0)
        {
            SourceAudio_music.clip = MainMenuBGs[Random.Range(0, MainMenuBGs.Length)];
            SourceAudio_music.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlaySound(AudioClip clip)
    {
        SourceAudio_sounds.clip = clip;
        SourceAudio_sounds.Play();
    }
    public void PlayNitroSound()
    {
        SourceAudio_sounds.clip = NITRO;
        SourceAudio_sounds.Play();
    }
    public void StopNitroSound()
    {
        // This stops only while nitro is the current clip, so a button sound that replaced it
        // keeps playing.
        if (SourceAudio_sounds.clip == NITRO)
        {
            SourceAudio_sounds.Stop();
        }
    }
    public void PlayDefaultSound()
    {
    }
    public void PlayButtonSound()
    {
        SourceAudio_sounds.clip = ButtonClip;
        SourceAudio_sounds.Play();
    }

    public void SoundsVolume(float vol)
    {
        SourceAudio_sounds.volume = vol;
    }
    public void MusicVolume(float vol)
    {
        SourceAudio_music.volume = vol;
    }

}
