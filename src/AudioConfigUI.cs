/*
 * Shows the saved sound and music volumes and on/off states from ConfigurationService, and lets
 * two buttons toggle those states. Each toggle goes through a property setter that writes the new
 * value to the service and shows the button's first child only while that channel is off. Start
 * must run before any click, because the setters use the service that Start fetches.
 */
using UnityEngine;
using UnityEngine.UI;
using calvolor.services;
public class AudioConfigUI : MonoBehaviour
{
    [SerializeField] private Slider _sound, _music;
    [SerializeField] private Button _soundState,_musicState;
    private ConfigurationService _configurationService;

    private bool _soundStateVal, _musicStateVal;

    public bool SoundStateVal { get => _soundStateVal;
        set 
        {
            _soundStateVal = value;
            _configurationService.SoundStatus = value;
            _soundState.transform.GetChild(0).gameObject.SetActive(!value);
        } }
    public bool MusicStateVal {
        get => _musicStateVal;
        set
        {
            _musicStateVal = value;
            _configurationService.MusciStatus = value;
            _musicState.transform.GetChild(0).gameObject.SetActive(!value);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        _configurationService = ServiceManager.GetInstance().GetService<ConfigurationService>();
        _sound.value = _configurationService.SoundsVolume;
        _music.value = _configurationService.MusicVolume;
        _soundState.transform.GetChild(0).gameObject.SetActive(!_configurationService.SoundStatus);
        _musicState.transform.GetChild(0).gameObject.SetActive(!_configurationService.MusciStatus);
        // The backing fields are set directly rather than through the properties, so loading does
        // not write the same values back to the service.
        _soundStateVal = _configurationService.SoundStatus;
        _musicStateVal = _configurationService.MusciStatus;
    }

    public void OnSoundButtonClick ()
    {
        SoundStateVal = !SoundStateVal;
    }
    public void OnMusicButtonClick()
    {
        MusicStateVal = !MusicStateVal;
    }
}
