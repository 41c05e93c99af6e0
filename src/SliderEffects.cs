/*
 * Waits for saved volumes to load, shows the stored effects volume on the slider, and saves later
 * slider changes back as the effects volume.
 */
using UnityEngine;
using System.Collections;

public class SliderEffects : MonoBehaviour 
{
    [SerializeField] private UISlider _uiSliderVolume;

    private SaveLoadHandler _saveLoadHandler;
    private bool _initializationComplete;

    private void Awake()
    {
        if (_saveLoadHandler == null)
        {
            _saveLoadHandler = SaveLoadHandler.Instance;
        }
    }
	
	private void Start()
	{
        StartCoroutine(WaitForVolumeLoadThenSetSliderCR());
	}

    private IEnumerator WaitForVolumeLoadThenSetSliderCR()
    {
        while (this != null && !_saveLoadHandler.VolumesLoaded)
        {
            yield return null;

            if (this == null) yield break;
        }

        _uiSliderVolume.sliderValue = _saveLoadHandler.EffectsVolume;
    }

    private void OnSliderChange(float volume)
    {
        // The first callback received only arms saving; it never writes a value.
        if (_initializationComplete)
        {
            // A zero slider value is saved as -1.
            if (volume == 0f)
            {
                volume = -1f;
            }

            _saveLoadHandler.EffectsVolume = volume;
        }

        _initializationComplete = true;
    }
}
