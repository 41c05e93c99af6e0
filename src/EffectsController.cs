/*
 * Builds the game's visual effects from prefabs set in the inspector. Where a prefab is empty,
 * CreateEffect makes a bare object named after the effect, so the effect calls still get an object
 * to position and parent. One-shot effects are destroyed after a set lifetime. The others are
 * handed back to the caller or parented to an actor, a frost nova or the run-time GUI parent.
 * Cameras and the GUI parent are looked up lazily, and frost nova effects are tracked in a
 * dictionary from creation until DetachEffectHeroFrostNova lets them go.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectsController : MonoBehaviour
{
    /// <summary>
    /// Left empty, MainCam fills it from Camera.main on first read.
    /// </summary>
    [SerializeField]
    private Camera _mainCam;

    [SerializeField]
    private Camera _guiCam;

    /// <summary>
    /// Left empty, it is found in the scene or created on first read of RunTimeGUIParent.
    /// </summary>
    [SerializeField]
    private RunTimeGUIParent _runTimeGUIParent;

    /// <summary>
    /// Any of these prefabs may stay empty; the matching effect is then a bare object with the
    /// effect's name and no art.
    /// </summary>
    [SerializeField]
    private GameObject _barrelBurstPrefab;

    [SerializeField]
    private GameObject _chestBurstPrefab;

    [SerializeField]
    private GameObject _cmbTrapBasePrefab;

    [SerializeField]
    private GameObject _projectileTrapBasePrefab;

    [SerializeField]
    private GameObject _coldSlowStatusPrefab;

    [SerializeField]
    private GameObject _collossalMagicBladePrefab;

    [SerializeField]
    private GameObject _energyBeamPrefab;

    [SerializeField]
    private GameObject _flamePrefab;

    [SerializeField]
    private GameObject _flameOnFireBuffPrefab;

    [SerializeField]
    private GameObject _frozenUnitPrefab;

    [SerializeField]
    private GameObject _healthBarPrefab;

    // A PopupDamageHeal: the floating numbers; none, none float.
    [SerializeField]
    private GameObject _popupDamageHealPrefab;

    /// <summary>
    /// These three popup settings are copied into each PopupController as it is made, so changing
    /// them later leaves existing controllers as they were.
    /// </summary>
    [SerializeField]
    private float _popupDistanceUp = 40f;

    [SerializeField]
    private float _popupFadeTime = 1f;

    [SerializeField]
    private Vector3 _popupScale = Vector3.one;

    [SerializeField]
    private GameObject _heroFireBallHitPrefab;

    [SerializeField]
    private GameObject _heroFrostNovaPrefab;

    [SerializeField]
    private GameObject _lightningStrikePrefab;

    [SerializeField]
    private GameObject _portalSpawnPrefab;

    // How long the effects that play once stay before they are destroyed.
    [SerializeField]
    private float _oneShotEffectLifetime = 2f;

    // Frost nova object -> its effect, until DetachEffectHeroFrostNova lets the effect go.
    private Dictionary<GameObject, GameObject> _frostNovaEffects = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Made once by BlankIceShard and shared by every frozen effect whose prefab has no shards.
    /// </summary>
    private GameObject _blankIceShard;
    /// <summary>
    /// One Diffuse material, made on first need and shared by every frozen effect whose prefab has
    /// no freeze material.
    /// </summary>
    private Material _blankFreezeMat;

    private static EffectsController _instance;
    public static EffectsController Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = FindObjectOfType ( typeof ( EffectsController ) ) as EffectsController;
                // Nothing in the scene: a new object with this controller is made, so the getter
                // does not return null.
                if ( _instance == null )
                {
                    GameObject go = new GameObject ( "_EffectsController" );
                    _instance = go.AddComponent<EffectsController> ();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Clearing the cache makes the next Instance read look again instead of holding a disabled or
    /// destroyed controller.
    /// </summary>
    void OnDisable ()
    {
        _instance = null;
    }

    public Camera MainCam
    {
        get
        {
            // Looked up only while empty; with no main camera it stays null and is looked up again
            // on the next read.
            if ( _mainCam == null )
            {
                _mainCam = Camera.main;
            }
            return _mainCam;
        }
    }

    // The camera that draws the GUI: the one set, else another camera than the main one, else the main one.
    public Camera GUICam
    {
        get
        {
            if ( _guiCam == null )
            {
                Camera mainCam = MainCam;
                Camera[] cameras = Camera.allCameras;
                for ( int i = 0; i < cameras.Length; i++ )
                {
                    if ( cameras[i] != mainCam )
                    {
                        _guiCam = cameras[i];
                        break;
                    }
                }
                if ( _guiCam == null )
                {
                    // The fallback is not cached, so a second camera added later is still picked
                    // up on a later read.
                    return mainCam;
                }
            }
            return _guiCam;
        }
    }

    public RunTimeGUIParent RunTimeGUIParent
    {
        get
        {
            // Same lazy pattern as Instance: found in the scene or created once, then kept.
            if ( _runTimeGUIParent == null )
            {
                _runTimeGUIParent = FindObjectOfType ( typeof ( RunTimeGUIParent ) ) as RunTimeGUIParent;
                if ( _runTimeGUIParent == null )
                {
                    GameObject go = new GameObject ( "RunTimeGUIParent" );
                    _runTimeGUIParent = go.AddComponent<RunTimeGUIParent> ();
                }
            }
            return _runTimeGUIParent;
        }
    }

    public void CreateEffectBarrelBurst ( Vector3 position )
    {
        CreateOneShot ( _barrelBurstPrefab, "EffectBarrelBurst", position );
    }

    public void CreateEffectChestBurst ( Vector3 position )
    {
        CreateOneShot ( _chestBurstPrefab, "EffectChestBurst", position );
    }

    // The trap bases stay for as long as the level.
    public void CreateEffectCMBTrapBase ( Vector3 position )
    {
        CreateEffect ( _cmbTrapBasePrefab, "EffectCMBTrapBase", position, Quaternion.identity );
    }

    public void CreateEffectProjectileTrapBase ( Vector3 position )
    {
        CreateEffect ( _projectileTrapBasePrefab, "EffectProjectileTrapBase", position, Quaternion.identity );
    }

    // Follows the actor; BuffColdSlow destroys it.
    public GameObject CreateEffectColdSlowStatus ( Actor actor )
    {
        if ( actor == null )
        {
            // No actor, no effect.
            return null;
        }
        GameObject effect = CreateEffect ( _coldSlowStatusPrefab, "EffectColdSlowStatus", actor.transform.position, Quaternion.identity );
        // Parented so it moves with the actor; if the buff has not destroyed it first, it goes
        // when the actor is destroyed.
        effect.transform.parent = actor.transform;
        return effect;
    }

    // The caller places it.
    public GameObject CreateEffectCollossalMagicBlade ()
    {
        // Made at the origin and destroyed after the one-shot lifetime, so the caller has to move
        // it right away.
        return CreateOneShot ( _collossalMagicBladePrefab, "EffectCollossalMagicBlade", Vector3.zero );
    }

    // Faces the target; EnergyBeam parents it and destroys it with its own parent.
    public GameObject CreateEffectEnergyBeam ( Vector3 position, Vector3 target )
    {
        Vector3 direction = target - position;
        // Below a length of 0.01 (0.0001 squared) the direction is too short to look along, so
        // identity is used; for example, a target equal to the position gives no rotation.
        Quaternion rotation = direction.sqrMagnitude > 0.0001f ? Quaternion.LookRotation ( direction ) : Quaternion.identity;
        GameObject effect = CreateEffect ( _energyBeamPrefab, "EffectEnergyBeam", position, rotation );

        E_EnergyBeam_Components components = effect.GetComponent<E_EnergyBeam_Components> ();
        // Missing parts are added so a bare object made without a prefab still has both children
        // at its origin for EnergyBeam to use.
        if ( components == null )
        {
            components = effect.AddComponent<E_EnergyBeam_Components> ();
        }
        if ( components.BeamOffset == null )
        {
            components.BeamOffset = CreateChild ( effect, "BeamOffset" );
        }
        if ( components.BeamEnd == null )
        {
            components.BeamEnd = CreateChild ( effect, "BeamEnd" );
        }
        // Only the end gets an emit control, starting off; a control already on it is kept as it
        // is.
        AddParticleEmitControl ( components.BeamEnd, false );
        return effect;
    }

    // FireWallSection parents it and destroys it.
    public GameObject CreateEffectFlame ( Vector3 position )
    {
        GameObject effect = CreateEffect ( _flamePrefab, "EffectFlame", position, Quaternion.identity );
        // Emits from the start.
        AddParticleEmitControl ( effect, true );
        return effect;
    }

    // BuffsController parents it to the buff; BuffOnFire destroys it.
    public GameObject CreateEffectFlameOnFireBuff ( Vector3 position )
    {
        GameObject effect = CreateEffect ( _flameOnFireBuffPrefab, "EffectFlameOnFireBuff", position, Quaternion.identity );
        AddParticleEmitControl ( effect, true );
        return effect;
    }

    // BuffFrozen reverts and destroys it.
    public E_Control_FrozenUnit CreateEffectFrozen ( IFreezable iFreezable, Vector3 direction, float duration )
    {
        // Without a freezable or its transform, the effect sits at the world origin and
        // InitiateFreeze gets a null target.
        Transform target = iFreezable != null ? iFreezable.Transform : null;
        Vector3 position = target != null ? target.position : Vector3.zero;
        GameObject effect = CreateEffect ( _frozenUnitPrefab, "EffectFrozenUnit", position, Quaternion.identity );

        E_Control_FrozenUnit frozenUnit = effect.GetComponent<E_Control_FrozenUnit> ();
        if ( frozenUnit == null )
        {
            frozenUnit = effect.AddComponent<E_Control_FrozenUnit> ();
        }
        if ( frozenUnit._freezeMat == null )
        {
            if ( _blankFreezeMat == null )
            {
                // Shader.Find looks the shader up by name; the material is made once and reused.
                _blankFreezeMat = new Material ( Shader.Find ( "Diffuse" ) );
                _blankFreezeMat.name = "FreezeMat";
            }
            frozenUnit._freezeMat = _blankFreezeMat;
        }
        // Blank ice shards where the prefab has none.
        if ( frozenUnit._iceObjects == null || frozenUnit._iceObjects.Length == 0 )
        {
            frozenUnit._iceObjects = new GameObject[1];
        }
        // Empty slots in a set array are filled as well, each with the same shared shard.
        for ( int i = 0; i < frozenUnit._iceObjects.Length; i++ )
        {
            if ( frozenUnit._iceObjects[i] == null )
            {
                frozenUnit._iceObjects[i] = BlankIceShard;
            }
        }

        // Called only once the material and shards are in place.
        frozenUnit.InitiateFreeze ( target, direction, duration );
        return frozenUnit;
    }

    // Set up for the actor at the health fraction, under the run-time GUI parent; it follows the actor itself.
    public HealthBar CreateEffectHealthBar ( Actor actor, float healthFraction )
    {
        GameObject effect = CreateEffect ( _healthBarPrefab, "EffectHealthBar", Vector3.zero, Quaternion.identity );
        // Made at the origin, then moved under the GUI parent so it sits in the GUI hierarchy.
        effect.transform.parent = RunTimeGUIParent.transform;

        HealthBar healthBar = effect.GetComponent<HealthBar> ();
        // A prefab without a HealthBar, or no prefab at all (a bare object has none), makes this
        // destroy the effect and return null, so callers have to handle null.
        if ( healthBar == null )
        {
            Destroy ( effect );
            return null;
        }
        healthBar.Actor = actor;
        healthBar.MainCam = MainCam;
        healthBar.GUICam = GUICam;
        healthBar.UpdateHealthBar ( healthFraction );
        // GUICam falls back to the main camera, so this holds exactly when a main camera is found.
        if ( MainCam != null && GUICam != null )
        {
            healthBar.Reposition ();
        }
        return healthBar;
    }

    // Under the actor; its numbers float under the run-time GUI parent above the actor's popup position.
    public PopupController CreatePopupController ( Actor actor )
    {
        if ( _popupDamageHealPrefab == null )
        {
            // No prefab gives no controller and null; actor needs to be non-null past this point.
            return null;
        }
        // Put on a child at the actor's origin, so it moves with the actor and is destroyed with
        // it.
        PopupController popupController = CreateChild ( actor.gameObject, "PopupController" ).AddComponent<PopupController> ();
        popupController.PopupDamageHealPrefab = _popupDamageHealPrefab;
        popupController.PopupDistanceUp = _popupDistanceUp;
        popupController.PopupFadeTime = _popupFadeTime;
        popupController.PopupScale = _popupScale;
        popupController.MainCam = MainCam;
        popupController.GuiCam = GUICam;
        popupController.IGeneratePopups = actor;
        popupController.RunTimeGUIParentTrans = RunTimeGUIParent.transform;
        return popupController;
    }

    public void CreateEffectHeroFireBallHit ( Vector3 position )
    {
        CreateOneShot ( _heroFireBallHitPrefab, "EffectHeroFireBallHit", position );
    }

    // Rides on the frost nova (growing with it to its final size) until DetachEffectHeroFrostNova.
    public void CreateEffectHeroFrostNova ( GameObject frostNova, Vector3 position, Vector3 maxScale )
    {
        GameObject effect = CreateEffect ( _heroFrostNovaPrefab, "EffectHeroFrostNova", position, Quaternion.identity );
        if ( frostNova == null )
        {
            // With no nova to ride on, it is treated like a one-shot and destroyed after the
            // lifetime.
            Destroy ( effect, _oneShotEffectLifetime );
            return;
        }
        effect.transform.parent = frostNova.transform;

        // Forget novas destroyed without a detach (their effects went with them).
        List<GameObject> gone = new List<GameObject> ();
        // Dead keys are gathered first, since removing while enumerating Keys would break the
        // loop. A destroyed nova compares equal to null through Unity's overload but is still its
        // own key, so Remove finds it.
        foreach ( GameObject nova in _frostNovaEffects.Keys )
        {
            if ( nova == null )
            {
                gone.Add ( nova );
            }
        }
        for ( int i = 0; i < gone.Count; i++ )
        {
            _frostNovaEffects.Remove ( gone[i] );
        }
        // A second effect on the same nova replaces the first in the map; the first then stays
        // parented and goes only with the nova.
        _frostNovaEffects[frostNova] = effect;
    }

    // Lets the effect go from the frost nova: it stops emitting and is destroyed once its particles are gone.
    public void DetachEffectHeroFrostNova ( GameObject frostNova )
    {
        GameObject effect;
        // A null nova, or one with no tracked effect, does nothing, so a second detach has no
        // effect.
        if ( frostNova == null || !_frostNovaEffects.TryGetValue ( frostNova, out effect ) )
        {
            return;
        }
        // Removed before the null check so a destroyed effect's entry does not linger.
        _frostNovaEffects.Remove ( frostNova );
        if ( effect == null )
        {
            return;
        }
        // Added where the prefab has none. DestroySelf unparents the effect, stops every emitter
        // and destroys it after the longest particle life; for example, emitters with max energies
        // 1.5 and 3 keep it for 3 seconds.
        E_Control_StopEmitDetachDestroy stopEmit = effect.GetComponent<E_Control_StopEmitDetachDestroy> ();
        if ( stopEmit == null )
        {
            stopEmit = effect.AddComponent<E_Control_StopEmitDetachDestroy> ();
        }
        stopEmit.DestroySelf ();
    }

    // Strikes the actor and follows it.
    public void CreateEffectLightningStrike ( Actor actor )
    {
        if ( actor == null )
        {
            return;
        }
        GameObject effect = CreateOneShot ( _lightningStrikePrefab, "EffectLightningStrike", actor.transform.position );
        // Parented after the timed destroy is set, so it follows the actor and still goes after
        // the lifetime, or sooner with the actor.
        effect.transform.parent = actor.transform;
    }

    public void CreateEffectPortalSpawn ( Vector3 position )
    {
        CreateOneShot ( _portalSpawnPrefab, "EffectPortalSpawn", position );
    }

    // The prefab at the position, or a blank object named after the effect where no prefab is set.
    private GameObject CreateEffect ( GameObject prefab, string effectName, Vector3 position, Quaternion rotation )
    {
        if ( prefab != null )
        {
            // The prefab keeps its own children and components; only its position and rotation are
            // set here.
            return Instantiate ( prefab, position, rotation ) as GameObject;
        }
        GameObject effect = new GameObject ( effectName );
        effect.transform.position = position;
        // The rotation is kept so a bare beam still faces its target.
        effect.transform.rotation = rotation;
        return effect;
    }

    private GameObject CreateOneShot ( GameObject prefab, string effectName, Vector3 position )
    {
        GameObject effect = CreateEffect ( prefab, effectName, position, Quaternion.identity );
        // A delayed Destroy; with the default lifetime the effect goes after 2 seconds.
        Destroy ( effect, _oneShotEffectLifetime );
        return effect;
    }

    private GameObject CreateChild ( GameObject parent, string childName )
    {
        // Parented first, so the zero local position and rotation put it at the parent's origin,
        // facing the parent's way.
        GameObject child = new GameObject ( childName );
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        return child;
    }

    // Gives a blank effect its emit control (and an emitter); the control reads its emitters in Awake,
    // so it is set up while the object is inactive.
    private E_Control_ParticleEmitControl AddParticleEmitControl ( GameObject effect, bool startActive )
    {
        E_Control_ParticleEmitControl emitControl = effect.GetComponent<E_Control_ParticleEmitControl> ();
        if ( emitControl != null )
        {
            // An existing control is returned untouched, and startActive is then ignored.
            return emitControl;
        }
        bool wasActive = effect.activeSelf;
        effect.SetActive ( false );
        // Inactive children count too, so emitters under disabled parts are found; only an object
        // with none gets a new emitter.
        if ( effect.GetComponentsInChildren<ParticleEmitter> ( true ).Length == 0 )
        {
            effect.AddComponent<ParticleEmitter> ();
        }
        emitControl = effect.AddComponent<E_Control_ParticleEmitControl> ();
        // Filled while inactive: an object that was active runs Awake on the SetActive below with
        // these values set, and one that was inactive runs it whenever it is later activated.
        emitControl._pEmitters = effect.GetComponentsInChildren<ParticleEmitter> ( true );
        emitControl._pStartActive = startActive;
        // Restoring the old state, rather than forcing it active, keeps an inactive effect
        // inactive.
        effect.SetActive ( wasActive );
        return emitControl;
    }

    // A blank ice shard for E_Control_FrozenUnit to copy, kept inactive under the controller.
    private GameObject BlankIceShard
    {
        get
        {
            if ( _blankIceShard == null )
            {
                _blankIceShard = new GameObject ( "IceShard" );
                // Inactive so the template itself never shows; parented to the controller so it
                // goes when the controller is destroyed.
                _blankIceShard.SetActive ( false );
                _blankIceShard.transform.parent = transform;
            }
            return _blankIceShard;
        }
    }
}
