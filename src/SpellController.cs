/*
 * Builds every spell from prefabs set on this component. Each Cast method first copies the shared
 * sound, effect and buff controllers into the data pack it is given, adds the prefab, and then
 * hands the pack to that spell's control type. Some Cast methods return the created control or
 * component to the caller. The controllers are cached in Awake, so any Cast made before Awake runs
 * passes them on as null. NPC ranged projectile controls are also kept in a list until they are
 * removed through this class.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellController : MonoBehaviour
{
	[SerializeField]
	private GameObject _fireballPrefab;

	[SerializeField]
	private GameObject _frostNovaPrefab;

	[SerializeField]
	private GameObject _fireWallCreatorPrefab;

	[SerializeField]
	private GameObject _genericExplosionPrefab;

	[SerializeField]
	private GameObject _meteorPrefab;

	[SerializeField]
	private GameObject _collossalMagicBladePrefab;

	[SerializeField]
	private GameObject _energyBeamPrefab;

	// chosen by DataPackProjectileNPCRanged.PrefabNum
	[SerializeField]
	private GameObject[] _projectileNPCRangedPrefabArr;

	[SerializeField]
	private GameObject _hookPrefab;

	[SerializeField]
	private GameObject _hookEffectPrefab;

	/// <summary>
	/// Entries stay here until RemoveSpellControlNPCProjectileRangedFromCollection is called for
	/// them. Each control gets this controller in its constructor so it can make that call.
	/// </summary>
	private List<SpellControlProjectileNPCRanged> _spellControlProjectileNPCRangedList = new List<SpellControlProjectileNPCRanged>();

	/// <summary>
	/// The three controllers are read once in Awake and then copied into each data pack by the Cast
	/// methods.
	/// </summary>
	private SoundsController _soundsController;
	private EffectsController _effectsController;
	private BuffsController _buffsController;

	private static SpellController _instance;
	public static SpellController Instance
	{
		get
		{
			// Unity's overloaded == also counts a destroyed controller as null, so a destroyed
			// instance leads to a new scene search.
			if ( _instance == null )
			{
				_instance = FindObjectOfType ( typeof ( SpellController ) ) as SpellController;
				if ( _instance == null )
				{
					// A controller created here has no prefabs assigned in the inspector, so its
					// prefab fields start out null.
					GameObject go = new GameObject ( "_SpellController" );
					_instance = go.AddComponent<SpellController> ();
				}
			}
			return _instance;
		}
	}

	void OnDisable ()
	{
		// Clearing the cached reference makes the next Instance call search the scene again.
		_instance = null;
	}

	void Awake ()
	{
		_soundsController = SoundsController.Instance;
		_effectsController = EffectsController.Instance;
		_buffsController = BuffsController.Instance;
	}

	// a held fire ball's channel fraction is the part of this that it was held
	public float FireballMaxChannelDuration
	{
		// Reads the value from the prefab asset's own Fireball component, so no fireball has to
		// exist in the scene.
		get { return _fireballPrefab.GetComponent<Fireball> ().MaxChannelDuration; }
	}

	public void CastFireball ( DataPackFireball dataPackFireball )
	{
		dataPackFireball.SoundsController = _soundsController;
		dataPackFireball.EffectsController = _effectsController;
		SpellControlFireball.Create ( _fireballPrefab, dataPackFireball );
	}

	public void CastFrostNova ( DataPackFrostNova dataPackFrostNova )
	{
		dataPackFrostNova.SoundsController = _soundsController;
		dataPackFrostNova.EffectsController = _effectsController;
		dataPackFrostNova.BuffsController = _buffsController;
		SpellControlFrostNova.Create ( _frostNovaPrefab, dataPackFrostNova );
	}

	public SpellControlFireWall CastFireWall ( DataPackFirewall dataPackFirewall )
	{
		dataPackFirewall.SoundsController = _soundsController;
		dataPackFirewall.EffectsController = _effectsController;
		dataPackFirewall.BuffsController = _buffsController;
		// Unlike most other spells, this returns a plain constructed control that the caller
		// keeps.
		return new SpellControlFireWall ( _fireWallCreatorPrefab, dataPackFirewall );
	}

	// the delay is the explosion's own: it grows from the prefab's scale and hits what it reaches
	public void CastDelayedExplosion ( DataPackGenericExplosion dataPackGenericExplosion )
	{
		dataPackGenericExplosion.SoundsController = _soundsController;
		SpellControlGenericExplosion.Create ( _genericExplosionPrefab, dataPackGenericExplosion );
	}

	public void CastMeteor ( DataPackMeteor dataPackMeteor )
	{
		dataPackMeteor.SoundsController = _soundsController;
		dataPackMeteor.EffectsController = _effectsController;
		SpellControlMeteor.Create ( _meteorPrefab, dataPackMeteor );
	}

	public void CastProjectileNPCRanged ( DataPackProjectileNPCRanged dataPackProjectileNPCRanged )
	{
		dataPackProjectileNPCRanged.SoundsController = _soundsController;
		// PrefabNum indexes the array directly, so an out-of-range number throws before anything
		// is added to the list.
		GameObject prefab = _projectileNPCRangedPrefabArr[dataPackProjectileNPCRanged.PrefabNum];
		_spellControlProjectileNPCRangedList.Add ( new SpellControlProjectileNPCRanged ( prefab, dataPackProjectileNPCRanged, this ) );
	}

	public void RemoveSpellControlNPCProjectileRangedFromCollection ( SpellControlProjectileNPCRanged spellControlProjectileNPCRanged )
	{
		// Removes only the first matching entry, and does nothing if the control is not in the
		// list.
		_spellControlProjectileNPCRangedList.Remove ( spellControlProjectileNPCRanged );
	}

	public CollossalMagicBlade CastCollossalMagicBlade ( DataPackCollossalMagicBlade dataPackCollossalMagicBlade )
	{
		dataPackCollossalMagicBlade.SoundsController = _soundsController;
		// The blade and the energy beam receive their prefab inside the data pack instead of as a
		// separate argument.
		dataPackCollossalMagicBlade.CollossalMagicBladePrefab = _collossalMagicBladePrefab;
		return SpellControlCollossalMagicBlade.Create ( dataPackCollossalMagicBlade );
	}

	public SpellControlEnergyBeam CastEnergyBeam ( DataPackEnergyBeam dataPackEnergyBeam )
	{
		dataPackEnergyBeam.SoundsController = _soundsController;
		dataPackEnergyBeam.EffectsController = _effectsController;
		dataPackEnergyBeam.EnergyBeamPrefab = _energyBeamPrefab;
		return new SpellControlEnergyBeam ( dataPackEnergyBeam );
	}

	public Hook CastHook ( DataPackHook dataPackHook )
	{
		dataPackHook.SoundsController = _soundsController;
		dataPackHook.EffectsController = _effectsController;
		dataPackHook.HookEffect = _hookEffectPrefab;
		// The hook is spawned at the caster's eye position with no rotation. DataPackHook is set
		// before Initialize, so Initialize can read the pack.
		GameObject hookGO = Instantiate ( _hookPrefab, dataPackHook.ICanCastSpells.GetEyePosition (), Quaternion.identity ) as GameObject;
		Hook hook = hookGO.GetComponent<Hook> ();
		hook.DataPackHook = dataPackHook;
		hook.Initialize ();
		return hook;
	}

	public SpellControlHeal CastHeal ( ICanHeal healer, IHealable iHealable )
	{
		// Heal takes no data pack; the buffs controller is passed to it directly.
		return new SpellControlHeal ( healer, iHealable, _buffsController );
	}
}
