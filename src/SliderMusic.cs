/*
 * Waits for saved volumes to load and shows the stored music volume on the slider. On later slider
 * changes it saves the new music volume and then calls the sounds controller's ChangeMusicVolume.
 */
using UnityEngine;
using System.Collections;

public class SliderMusic : MonoBehaviour 
{
    [SerializeField] private UISlider _uiSliderVolume;

    private SaveLoadHandler _saveLoadHandler;
    private bool _initializationComplete;
    private SoundsController _soundsController;

    private void Awake()
    {
        if (_saveLoadHandler == null)
        {
            _saveLoadHandler = SaveLoadHandler.Instance;
        }

        if (_soundsController == null)
        {
            _soundsController = SoundsController.Instance;
        }
    }
	
	private void Start()
	{
        StartCoroutine(WaitForVolumeLoadThenSetSliderCR());
	}

    private IEnumerator WaitForVolumeLoadThenSetSliderCR()
    {
        // Polls once per frame until the volumes are loaded, quitting if this component is
        // destroyed meanwhile.
        while (this != null && !_saveLoadHandler.VolumesLoaded)
        {
            yield return null;

            if (this == null) yield break;
        }

        _uiSliderVolume.sliderValue = _saveLoadHandler.MusicVolume;
    }

    private void OnSliderChange(float volume)
    {
        if (_initializationComplete)
        {
            // Zero is stored as -1, and the controller is called only after the new value is
            // saved.
            if (volume == 0f)
            {
                volume = -1f;
            }

            _saveLoadHandler.MusicVolume = volume;

            _soundsController.ChangeMusicVolume();
        }

        _initializationComplete = true;
    }
}
