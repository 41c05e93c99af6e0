/*
 * Plays an ambient wind sound at this object's position, then waits a random 1 to 3 seconds and
 * repeats until the component is destroyed.
 */
using UnityEngine;
using System.Collections;

public class SoundLoopWind : MonoBehaviour
{
    private SoundsController _soundsController;

    private void Awake()
    {
        _soundsController = SoundsController.Instance;
        StartCoroutine(RandomWindSoundInitiator());
    }

    private IEnumerator RandomWindSoundInitiator()
    {
        while (this != null)
        {
            _soundsController.CreateSoundAmbientWind(transform.position);
            yield return new WaitForSeconds(Random.Range(1f, 3f));

            if (this == null) yield break;
        }
    }
}
