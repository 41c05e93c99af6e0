using UnityEngine;

/*
 *  The hero: the actor the player controls, of team A. It casts the spells, hooks, picks up what
 *  drops and triggers checkpoints and the end of the level.
 */

public class HeroControl : Actor, ICanCastSpells, ICanFireBall, ICanFirewall, ICanHeal, ICanHook, IHookable, ICanTriggerEndLevel,
ICanPickupGold, ICanPickupItems
{
	// SET
	[SerializeField]
	private float _fireBallCoolDown = 0.5f;
	[SerializeField]
	private GameObject _weaponGO;
	[SerializeField]
	private Transform _castingHandTrans;

	private static HeroControl _instance;
	public static HeroControl Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(HeroControl)) as HeroControl;
			}
			return _instance;
		}
	}

	public HeroControl()
	{
		_team = Team.A;
	}

	void OnDisable()
	{
		_instance = null;
	}

	#region properties
	public float FireBallCoolDown { get { return _fireBallCoolDown; } }
	public GameObject FireWallLookAtTarget { get; set; }
	public SpellControlFireWall SpellControlFireWall { get; set; }
	public Vector3 Position { get { return transform.position; } }
	public GameObject WeaponGO { get { return _weaponGO; } }
	#endregion

	// The hero's damage and armor are the level's.
	public override void Initialize()
	{
		LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
		if (levelControlInGame != null)
		{
			_totalDamage = levelControlInGame.HeroBaseDamage;
			_armor = levelControlInGame.HeroBaseArmor;
		}
		base.Initialize();
	}

	// Power turns into power levels at the thresholds PowerLevelController holds.
	public override void GainPower(float powerGained)
	{
		base.GainPower(powerGained);
		int powerLevel = Mathf.Min(PowerLevelController.Instance.GetPowerLevelForPower(_power), _maxPowerLevel);
		if (powerLevel > _powerLevel)
		{
			MakeAdjustmentsForNewPowerLevel(powerLevel);
		}
	}

	public override Transform GetCastingHandTrans()
	{
		return _castingHandTrans != null ? _castingHandTrans : transform;
	}

	// The drag of the shield bash tutorial begins at the hero.
	public Vector3 GetShieldBashAnimatedTutorialBeginPosition()
	{
		return transform.position;
	}

	// A creep reached the point the hero defends: the point is lost, and with it a life.
	public void DefendPointTriggerReached()
	{
		Die(null);
	}

	// A pick-up hands over what it carries once it has flown to the HUD; the level's gold and items and
	// the HUD were credited through ItemMoneyPickupController the moment it was touched.
	public void PickUpGold(int goldAmount)
	{
	}

	public void PickUpItem(PickedUpItem pickedUpItem)
	{
	}

	public Vector3 GetHookReturnPosition()
	{
		return GetCastPosition();
	}

	// The hooked enemy has been pulled in: the hero is free to act again.
	public void ExecuteHookFinishAttack(IHookable iHookable)
	{
		if (_state == ActorState.FinishingHook)
		{
			AttemptState(ActorState.Idle);
		}
	}
}
