using System.Collections;
using UnityEngine;
using calvolor.services;

//Plays sounds and music with the states and volumes of the configuration
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }

    //0 menu music, 2 fling, 3 finish, 4 result
    [SerializeField] private AudioClip[] _clips;
    [SerializeField] private AudioSource _sounds;
    [SerializeField] private AudioSource _musics;

    public AudioClip[] Clips { get { return _clips; } }

    void Awake()
    {
        if (Instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySounds(AudioClip clip)
    {
        ConfigurationService config = ServiceManager.GetInstance().GetService<ConfigurationService>();
        Play(_sounds, clip, config.SoundStatus, config.SoundsVolume);
    }

    public void PlayMusics(AudioClip clip)
    {
        ConfigurationService config = ServiceManager.GetInstance().GetService<ConfigurationService>();
        Play(_musics, clip, config.MusciStatus, config.MusicVolume);
    }

    public void StopSounds(int seconds)
    {
        StartCoroutine(WaitStopSounds(seconds));
    }

    //A clip is skipped while its state is off
    private void Play(AudioSource source, AudioClip clip, bool isOn, float volume)
    {
        if (isOn)
        {
            source.clip = clip;
            source.volume = volume;
            source.Play();
        }
    }

    IEnumerator WaitStopSounds(int seconds)
    {
        // With no delay the sound stops at once, before the first yield.
        if (seconds > 0)
            yield return new WaitForSeconds(seconds);
        _sounds.Stop();
    }
}
