/*
 * Plays the game's music and sound effects through AudioSources. Music uses one looping source
 * whose clip is swapped for the boss lead-in and the boss fight. Each effect call makes a fresh
 * object placed at the given position. One-shot effect objects are destroyed after their clip,
 * while looping effects are returned to the caller to stop. Volumes are read from SaveLoadHandler
 * when a sound starts, with the saved -1 turned into silence, so a changed setting reaches the
 * music only through ChangeMusicVolume or the next clip swap.
 */
using UnityEngine;

public class SoundsController : MonoBehaviour
{
    // The music: one source, its clip switched for the boss fight.
    [SerializeField]
    private AudioSource _musicSource;

    /// <summary>
    /// Start plays this clip when it is assigned; without it, no music plays until a boss clip is
    /// requested.
    /// </summary>
    [SerializeField]
    private AudioClip _levelMusic;

    /// <summary>
    /// Every music clip loops, so the lead-in repeats until CreateSoundBossFightMusic swaps it out.
    /// </summary>
    [SerializeField]
    private AudioClip _bossLeadInMusic;

    [SerializeField]
    private AudioClip _bossFightMusic;

    [SerializeField]
    private AudioClip _ambientWind;

    [SerializeField]
    private AudioClip _boulderHitActor;

    [SerializeField]
    private AudioClip _boulderHitBreakable;

    /// <summary>
    /// The three loop clips (rolling boulder, fire wall and laser) are the only sounds whose
    /// sources are handed back instead of being timed out.
    /// </summary>
    [SerializeField]
    private AudioClip _rollingBoulderLoop;

    [SerializeField]
    private AudioClip _cmbHit;

    [SerializeField]
    private AudioClip _cmbSwing;

    [SerializeField]
    private AudioClip _fireBallHit;

    [SerializeField]
    private AudioClip _fireWall;

    [SerializeField]
    private AudioClip _frostNova;

    [SerializeField]
    private AudioClip _goldPickUp;

    [SerializeField]
    private AudioClip _itemPickUp;

    [SerializeField]
    private AudioClip _hookHit;

    [SerializeField]
    private AudioClip _hookOut;

    [SerializeField]
    private AudioClip _knockBackMeleeAttackHit;

    [SerializeField]
    private AudioClip _laserLoop;

    [SerializeField]
    private AudioClip _lightningStrike;

    [SerializeField]
    private AudioClip _npcRangedProjectileHit;

    [SerializeField]
    private AudioClip _spawnMinion;

    // How long a one-shot sound without a clip stays.
    [SerializeField]
    private float _defaultOneShotLifetime = 2f;

    /// <summary>
    /// OnDisable clears this, so the next Instance read searches the scene again instead of
    /// returning a disabled controller.
    /// </summary>
    private static SoundsController _instance;
    public static SoundsController Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = FindObjectOfType ( typeof ( SoundsController ) ) as SoundsController;
                // A controller created here has no clips assigned: Start plays no music, and each
                // one-shot plays nothing for _defaultOneShotLifetime seconds.
                if ( _instance == null )
                {
                    GameObject go = new GameObject ( "_SoundsController" );
                    _instance = go.AddComponent<SoundsController> ();
                }
            }
            return _instance;
        }
    }

    void OnDisable ()
    {
        _instance = null;
    }

    void Start ()
    {
        if ( _levelMusic != null )
        {
            PlayMusic ( _levelMusic );
        }
    }

    private AudioSource MusicSource
    {
        get
        {
            // An assigned source is reused; otherwise one is added to this object on first use and
            // kept, so the music never gets a second source.
            if ( _musicSource == null )
            {
                _musicSource = gameObject.AddComponent<AudioSource> ();
            }
            return _musicSource;
        }
    }

    // Re-reads the music volume the player saved (-1 is muted).
    public void ChangeMusicVolume ()
    {
        // Only the music is updated; effect sources that are already playing keep the volume they
        // started with.
        MusicSource.volume = ReadMusicVolume ();
    }

    public void CreateSoundBossLeadInMusic ()
    {
        PlayMusic ( _bossLeadInMusic );
    }

    public void CreateSoundBossFightMusic ()
    {
        PlayMusic ( _bossFightMusic );
    }

    public void CreateSoundAmbientWind ( Vector3 position )
    {
        CreateOneShot ( _ambientWind, "SoundAmbientWind", position );
    }

    public void CreateSoundBoulderHitActor ( Vector3 position )
    {
        CreateOneShot ( _boulderHitActor, "SoundBoulderHitActor", position );
    }

    public void CreateSoundBoulderHitBreakable ( Vector3 position )
    {
        CreateOneShot ( _boulderHitBreakable, "SoundBoulderHitBreakable", position );
    }

    // RollingBoulder parents and stops it.
    public AudioSource CreateSoundRollingBoulderLoop ( Vector3 position )
    {
        // This source loops and is never destroyed here, so it plays on until the caller stops it.
        return CreateSound ( _rollingBoulderLoop, "SoundRollingBoulderLoop", position, true );
    }

    public void CreateSoundCMBHit ( Vector3 position )
    {
        CreateOneShot ( _cmbHit, "SoundCMBHit", position );
    }

    public void CreateSoundCMBSwing ( Vector3 position )
    {
        CreateOneShot ( _cmbSwing, "SoundCMBSwing", position );
    }

    public void CreateSoundFireBallHit ( Vector3 position )
    {
        CreateOneShot ( _fireBallHit, "SoundFireBallHit", position );
    }

    // SpellControlFireWall stops and destroys it.
    public AudioSource CreateSoundFireWall ( Vector3 position )
    {
        return CreateSound ( _fireWall, "SoundFireWall", position, true );
    }

    public void CreateSoundFrostNova ( Vector3 position, float speed )
    {
        CreateOneShot ( _frostNova, "SoundFrostNova", position );
    }

    public void CreateSoundGoldPickUp ( Vector3 position )
    {
        CreateOneShot ( _goldPickUp, "SoundGoldPickUp", position );
    }

    public void CreateSoundItemPickUp ( Vector3 position )
    {
        CreateOneShot ( _itemPickUp, "SoundItemPickUp", position );
    }

    public void CreateSoundHookHit ( Vector3 position )
    {
        CreateOneShot ( _hookHit, "SoundHookHit", position );
    }

    public void CreateSoundHookOut ( Vector3 position )
    {
        CreateOneShot ( _hookOut, "SoundHookOut", position );
    }

    public void CreateSoundKnockBackMeleeAttackHit ( Vector3 position )
    {
        CreateOneShot ( _knockBackMeleeAttackHit, "SoundKnockBackMeleeAttackHit", position );
    }

    // TrapTimedAttack keeps it for the whole level.
    public AudioSource CreateSoundLaserLoop ( Vector3 position )
    {
        return CreateSound ( _laserLoop, "SoundLaserLoop", position, true );
    }

    public void CreateSoundLightningStrike ( Vector3 position )
    {
        CreateOneShot ( _lightningStrike, "SoundLightningStrike", position );
    }

    public void CreateSoundNPCRangedProjectileHit ( Vector3 position )
    {
        CreateOneShot ( _npcRangedProjectileHit, "SoundNPCRangedProjectileHit", position );
    }

    public void CreateSoundSpawnMinion ( Vector3 position )
    {
        CreateOneShot ( _spawnMinion, "SoundSpawnMinion", position );
    }

    private void PlayMusic ( AudioClip clip )
    {
        AudioSource musicSource = MusicSource;
        // Stopping first makes a swap restart the new clip from its beginning, and the volume is
        // read again on every swap.
        musicSource.Stop ();
        musicSource.clip = clip;
        musicSource.loop = true;
        musicSource.volume = ReadMusicVolume ();
        musicSource.Play ();
    }

    // An object with a playing source at the position, at the effects volume.
    private AudioSource CreateSound ( AudioClip clip, string soundName, Vector3 position, bool loop )
    {
        // The object has no parent, so the sound stays at this world position even if whatever
        // triggered it moves.
        GameObject go = new GameObject ( soundName );
        go.transform.position = position;
        AudioSource source = go.AddComponent<AudioSource> ();
        source.clip = clip;
        source.volume = ReadEffectsVolume ();
        source.loop = loop;
        source.Play ();
        return source;
    }

    // Plays once and destroys itself after the clip.
    private void CreateOneShot ( AudioClip clip, string soundName, Vector3 position )
    {
        AudioSource source = CreateSound ( clip, soundName, position, false );
        // A 0.8-second clip is destroyed after 0.8 seconds; a missing clip or one of zero length
        // falls back to _defaultOneShotLifetime, which is 2 seconds by default.
        float lifetime = clip != null && clip.length > 0f ? clip.length : _defaultOneShotLifetime;
        Destroy ( source.gameObject, lifetime );
    }

    private float ReadMusicVolume ()
    {
        SaveLoadHandler saveLoadHandler = SaveLoadHandler.Instance;
        // SaveLoadHandler.Instance finds a handler or creates one, and a created handler loads the
        // saved volumes in its Awake.
        return saveLoadHandler != null ? AudibleVolume ( saveLoadHandler.MusicVolume ) : 1f;
    }

    private float ReadEffectsVolume ()
    {
        SaveLoadHandler saveLoadHandler = SaveLoadHandler.Instance;
        return saveLoadHandler != null ? AudibleVolume ( saveLoadHandler.EffectsVolume ) : 1f;
    }

    // The saved volumes use -1 for muted.
    private float AudibleVolume ( float savedVolume )
    {
        // Any negative value becomes 0, so a saved -1 mutes; values of zero and above pass through
        // unchanged.
        return savedVolume < 0f ? 0f : savedVolume;
    }
}
