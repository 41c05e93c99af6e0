/*
 * Plays boss background music when the scene starts, if _playOnStart is set, by asking the shared
 * SoundsController for the track that matches the chosen enum value. It then destroys its own
 * object, so it plays only once.
 */
using UnityEngine;

public class MusicPlay : MonoBehaviour
{
    public bool _playOnStart = false;      // Позволяет воспроизводить музыку, реагирующую на уже загруженную сцену

    [SerializeField]
    BackGroundMusic _backGroundMusic;

    SoundsController _soundsController;

    void Start()
    {
        // Кешируем SoundsController
        if (_soundsController == null)
        {
            _soundsController = SoundsController.Instance;            
        }

        if (_playOnStart)
        {
            playMusic();
        }
    }
        

    private void playMusic()
    {
        // Any value other than the two boss cases starts no music, but the object is still
        // destroyed below.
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
