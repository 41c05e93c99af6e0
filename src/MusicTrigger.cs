/*
 * Plays boss background music when the hero enters this trigger, using the same
 * enum-to-SoundsController mapping, then destroys its object.
 */
using UnityEngine;

public class MusicTrigger : MonoBehaviour
{
    [SerializeField]
    BackGroundMusic _backGroundMusic;

    SoundsController _soundsController;

    void OnTriggerEnter(Collider col)
    {
        // Colliders without HeroControl are ignored and leave the trigger in place for a later
        // entry.
        if (col.gameObject.GetComponent<HeroControl>() == null)
        {
            return;
        }

        // Кешируем SoundsController
        if (_soundsController == null)
        {
            _soundsController = SoundsController.Instance;
        }

        switch (_backGroundMusic)
        {
            case BackGroundMusic.BossLeadInJackal:
                _soundsController.CreateSoundBossLeadInMusic();
                break;
            case BackGroundMusic.BossFightJackal:
                _soundsController.CreateSoundBossFightMusic();
                break;
        }
        Destroy(gameObject);
    }
}
