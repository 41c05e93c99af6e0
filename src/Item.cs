/*
 * Defines an equippable item component that holds designer-set stats, hero-power data and shop and
 * ownership state. When equipped, Initialize applies the stats and at most one hero power to an
 * ICanEquip target, sets matching flags on the touch and level singletons, then deactivates the
 * item's own GameObject. Ownership count and newness drive the look of a linked shop button and
 * are saved to and loaded from Hashtables whose values are strings. Drop logic derives a cached
 * weight from the diamond and gold costs and tests a random number against a range that other code
 * sets through the DropNum setters.
 */
using UnityEngine;
using System.Collections;

public class Item : MonoBehaviour, IEquippable 
{
	//data
	float _dropNumLow, _dropNumHigh;
	/// <summary>
	/// -1 marks the weight as not computed yet. GetDropWeight treats any value that is not above 0
	/// as missing and computes it again.
	/// </summary>
	float _dropWeightItem = -1;
	
	[SerializeField]
	UISprite _uiSprite;
	
	[SerializeField]
	string _name;
	
	[SerializeField]
	ItemSlot _itemSlot;
	
	[SerializeField]
	ItemSet _itemSet;
		
	[SerializeField]
	float _damageFlat;
	
	[SerializeField]
	float _armor;
	
	[SerializeField]
	int _bonusLives;
	
	[SerializeField]
	int _goldValue = 100;
	
	[SerializeField]
	ItemShopState _itemShopState = ItemShopState.Available;
	
	[SerializeField]
	float _knockBackResistance;
	
	[SerializeField]
	float _moveSpeedBuffFactor;
	
	[SerializeField]
	int _resPetNumBuffDebuff;
	
	[SerializeField]
	int _diamondCost;
	
	[SerializeField]
	HeroPower _heroPowerToConfer;
	
	//AURA LIGHTNING DATA
	[SerializeField]
	float _lightningAuraStrikeMinDelayZ = 2f;
	[SerializeField]
	float _lightningAuraStrikeMaxDelayZ = 6f;
	[SerializeField]
	float[] _lightningAuraStrikeDamageMultPerPowerLevelArr;
	[SerializeField]
	float _lightningAuraMinDamageMult = 0.25f;
	[SerializeField]
	float _lightningAuraMaxDamageMult = 1.75f;
	
	//AURA BURN DATA
	[SerializeField]
	float _auraBurnDuration = 2f;
	[SerializeField]
	float[] _auraBurnDamageMultPerPowerLevelArr;
	[SerializeField]
	float _auraRadius = 5f;
	
	//CMB DATA
	[SerializeField]
	float _cmbLength = 10f;
	[SerializeField]
	float _cmbWidth = 2f;
	[SerializeField]
	float _cmbKnockBackPower = 10f;
	[SerializeField]
	float _cmbSwingTimeR = 0.25f;
	
	//PETS / HEROES DATA
	[SerializeField]
	Costume _costume;
	
	//this is only used by Heroes for the special functionality described below
	[SerializeField]
	int _levelToUnlock;
	
	
	//special functionality
	//this is used by hero passive abilities like iron skin
	[SerializeField]
	float _damageReduction;
	//this is used by hero passive abilities like versatile
	[SerializeField]
	float _extraPowerGainMult;
	
	//this is used by hero weapons like mace&shield, whip, and hook
	[SerializeField]
	GameObject _weaponPrefab;
	[SerializeField]
	ItemQuality _itemQuality;
	[SerializeField]
	bool _costumeChestArmor = true;
	[SerializeField]
	bool _costumeWeapon = true;
	[SerializeField]
	bool _costumeShield = true;
	/// <summary>
	/// Every cooldown multiplier defaults to 1, and Initialize passes each one to the equipper on
	/// every call, including the default values.
	/// </summary>
	[SerializeField]
	float _hookCDReductionMult = 1f;
	[SerializeField]
	float _fireWallCDReductionMult = 1f;
	[SerializeField]
	float _cmbCDReductionMult = 1f;
	[SerializeField]
	float _teleportEvadeCDReductionMult = 1f;
	[SerializeField]
	float _mirrorImageCDReductionMult = 1f;
	[SerializeField]
	float _frostNovaCDReductionMult = 1f;
	[SerializeField]
	float _globalSpellCDReductionMult = 1f;
	[SerializeField]
	float _meteorCDReductionMult = 1f;
	[SerializeField]
	float _meteorStormCDReductionMult = 1f;
	
	
	[SerializeField]
	string _orderForShopHero;
	[SerializeField]
	float _realMoneyPrice = .99f;
	
	/// <summary>
	/// Both singletons are fetched lazily on the first Initialize call and then reused.
	/// </summary>
	TouchInterpreter _touchInterpreter;
	
	//instance variables
	int _numPossessed;
	ICanEquip _iCanEquip;
	ItemNewness _newness;
	
	GameObject _representativeButtonGO;
	ButtonPossibleItem _representativeButton;

	LevelControlInGame _levelControlInGame;

	//properties
	public string OrderForShopHero
	{
		get{return _orderForShopHero;}
	}

	public ItemQuality ItemQuality
	{
		get{return _itemQuality;}
	}
	
	public Costume Costume
	{
		get{return _costume;}
	}
	
	public float DropNumLow
	{
		set{_dropNumLow = value;}
	}
	
	public float DropNumHigh
	{
		set{_dropNumHigh = value;}
	}
	
	/// <summary>
	/// The first call that gets a positive result caches it in _dropWeightItem, so later calls
	/// ignore the economySettings argument. A change to the exchange rate after that point does not
	/// change this item's weight.
	/// </summary>
	public float GetDropWeight(EconomySettings economySettings)
	{
		if(_dropWeightItem > 0)
		{return _dropWeightItem;}
		else
		{return DetermineDropWeight(economySettings);}
	}
	
	

	public float RealMoneyPrice
	{
		get{return _realMoneyPrice;}
	}
	
	public float HookCDReductionMult
	{
		get{return _hookCDReductionMult;}
	}
	
	public float FireWallCDReductionMult
	{
		get{return _fireWallCDReductionMult;}
	}

	public float CMBCDReductionMult
	{
		get{return _cmbCDReductionMult;}
	}
	
	public float TeleportEvadeCDReductionMult
	{
		get{return _teleportEvadeCDReductionMult;}
	}
	
	public float MirrorImageCDReductionMult
	{
		get{return _mirrorImageCDReductionMult;}
	}
	
	public float FrostNovaCDReductionMult
	{
		get{return _frostNovaCDReductionMult;}
	}
	
	public float MeteorCDReductionMult
	{
		get{return _meteorCDReductionMult;}
	}
	
	public float MeteorStormCDReductionMult
	{
		get{return _meteorStormCDReductionMult;}
	}
	
	public float GlobalSpellCDReductionMult
	{
		get{return _globalSpellCDReductionMult;}
	}
	
	public float ExtraPowerGainMult
	{
		get{return _extraPowerGainMult;}
	}
	
	public float DamageReduction
	{
		get{return _damageReduction;}
	}
	
	public int LevelToUnlock
	{
		get{return _levelToUnlock;}
	}
	
	public ItemSet ItemSet
	{
		get{return _itemSet;}
	}
	
	public bool CostumeChestArmor
	{
		get{return _costumeChestArmor;}
		set{_costumeChestArmor = value;}
	}
	
	public bool CostumeWeapon
	{
		get{return _costumeWeapon;}
		set{_costumeWeapon = value;}
	}
	
	public bool CostumeShield
	{
		get{return _costumeShield;}
		set{_costumeShield = value;}
	}
	
	
	public HeroPower HeroPowerToConfer
	{
		get{return _heroPowerToConfer;}
	}
		
	public int DiamondCost
	{
		get{return _diamondCost;}
	}
	
	public ItemShopState ItemShopState
	{
		get{return _itemShopState;}
		set{_itemShopState = value;}
	}
		
	public int NumPossessed
	{
		get{return _numPossessed;}
	}
	
	public string Name
	{
		get{return _name;}
	}

	public ItemSlot ItemSlot
	{
		get{return _itemSlot;}
	}
	
	public float DamageFlat
	{
		get{return _damageFlat;}
	}
	
	public float Armor
	{
		get{return _armor;}
	}
	
	public ICanEquip ICanEquip
	{
		set{_iCanEquip = value;}
	}
	
	public UISprite UISprite
	{
		get{return _uiSprite;}
		set{_uiSprite = value;}
	}
	
	public GameObject InGameGUIIcon
	{
		get;
		set;
	}
	
	public int BonusLives
	{get{return _bonusLives;}}
	
	public ItemNewness NewNess
	{
		get{return _newness;}
		set{_newness = value;}
	}

	public int GoldValue
	{
		get{return _goldValue;}
	}

	public GameObject RepresentativeButtonGO
	{
		get{return _representativeButtonGO;}
	}
	
	public float KnockBackRes
	{
		get{return _knockBackResistance;}
	}
	
	public float MoveSpeedBuffFactor
	{
		get{return _moveSpeedBuffFactor;}
	}

	public int ResPetNumBuffDebuff
	{
		get{return _resPetNumBuffDebuff;}
	}
	
	
	
	/// <summary>
	/// _iCanEquip must be assigned through the ICanEquip setter before this runs, because every
	/// step calls into it. The flat stats are always applied, even when they are zero. Bonus lives
	/// are passed on only when they are nonzero.
	/// </summary>
	public void Initialize()
	{
		_iCanEquip.DamageFlatBuffDebuff(_damageFlat);
		_iCanEquip.DamageReductionBuffDebuff(_damageReduction);
		_iCanEquip.ArmorBuffDebuff(_armor);
		
		_iCanEquip.ExtraPowerGainMultBuffDebuff(_extraPowerGainMult);
		
		_iCanEquip.SpeedBuffDebuff(_moveSpeedBuffFactor);
		
		_iCanEquip.ResPetNumBuffDebuff(_resPetNumBuffDebuff);
		
		
		if(_bonusLives != 0)
		{
			_iCanEquip.BonusLivesBuffDebuff(_bonusLives);
		}
		
		if(_touchInterpreter == null)
		{_touchInterpreter = TouchInterpreter.Instance;}
		
		if(_levelControlInGame == null)
		{_levelControlInGame = LevelControlInGame.Instance;}
				
		// Only the Hook case sets this, and it goes to CheckAssignNewWeaponGO so the equipper
		// knows the hero has the hook cooldown.
		bool heroHasHookCD = false;
				
		// Exactly one power is conferred per item. Each case sets up the power on the equipper or
		// on TouchInterpreter and raises the matching LevelControlInGame flag. Nothing gives no
		// power, and a value that has no case only logs a warning.
		switch(_heroPowerToConfer)
		{
		
		case HeroPower.Nothing:
		{
			break;
		}
		case HeroPower.BurnAura:
		{
			_iCanEquip.InitializeAuraBurn(_auraBurnDamageMultPerPowerLevelArr, _auraBurnDuration, _auraRadius);
			_levelControlInGame.HeroCanAuraBurn = true;
			break;
		}
		case HeroPower.ColdSlowAura:
		{
			_iCanEquip.InitializeAuraColdSlow(_auraRadius);
			_levelControlInGame.HeroCanAuraColdSlow = true;
			
			break;
		}
		
		case HeroPower.CollossalMagicBlade:
		{
			_touchInterpreter.HeroCanCMB = true;
			_iCanEquip.InitializeCollossalMagicBlade(_cmbLength, _cmbWidth, _cmbKnockBackPower, _cmbSwingTimeR);
			_levelControlInGame.HeroCanCMB = true;			
			break;
		}
		case HeroPower.EnergyBeam:
		{
			_iCanEquip.InitializeEnergyBeam();
			_levelControlInGame.HeroCanEnergyBeam = true;
						
			break;
		}
		// Hook needs no setup call on the equipper here. Its weapon is handled later through
		// CheckAssignNewWeaponGO, using heroHasHookCD.
		case HeroPower.Hook:
		{
			_touchInterpreter.HeroCanHook = true;
			heroHasHookCD = true;
			_levelControlInGame.HeroCanHook = true;
						
			break;
		}
		case HeroPower.KBImmunity:
		{
			_iCanEquip.GrantKnockBackImmunity();
			_levelControlInGame.HeroCanKnockBackImmunity = true;
						
			break;
		}
		
		case HeroPower.Leap:
		{
			_touchInterpreter.HeroCanLeap = true;
			_levelControlInGame.HeroCanLeap = true;
						
			break;
		}
		
		case HeroPower.LightningAura:
		{
			_iCanEquip.InitializeAuraLightning(_auraRadius, _lightningAuraStrikeDamageMultPerPowerLevelArr, 
				_lightningAuraStrikeMinDelayZ, _lightningAuraStrikeMaxDelayZ, _lightningAuraMinDamageMult, _lightningAuraMaxDamageMult);
			
			_levelControlInGame.HeroCanAuraLightning = true;
			break;
		}
		case HeroPower.MirrorImage:
		{
			_touchInterpreter.HeroCanMirrorImage = true;
			_levelControlInGame.HeroCanMirrorImage = true;
						
			break;
		}
		case HeroPower.Regen:
		{
			_iCanEquip.HasRegen = true;
			_levelControlInGame.HeroCanRegenerate = true;
						
			break;
		}
		
		case HeroPower.TeleportEvade:
		{
			_iCanEquip.InitializeTeleportEvade();
			_levelControlInGame.HeroCanTeleportEvade = true;
						
			break;
		}

		case HeroPower.MeteorStorm:
		{
			_iCanEquip.InitializeMeteorStorm();
			_levelControlInGame.HeroCanMeteorStorm = true;
						
			break;
		}
		
		default:
		{
			Debug.LogWarning("unassigned hero power to confer switch/case called, fix me!");
			break;
		}
		
		}
		
		
		//handle any CD reductions
		_iCanEquip.AlterHookCoolDownReduction(_hookCDReductionMult);
		_iCanEquip.AlterFireWallCoolDownReduction(_fireWallCDReductionMult);
		_iCanEquip.AlterCMBCoolDownReduction(_cmbCDReductionMult);
		_iCanEquip.AlterTeleportEvadeCoolDownReduction(_teleportEvadeCDReductionMult);
		_iCanEquip.AlterMirrorImageCoolDownReduction(_mirrorImageCDReductionMult);
		_iCanEquip.AlterFrostNovaCoolDownReduction(_frostNovaCDReductionMult);
		_iCanEquip.AlterMeteorCoolDownReduction(_meteorCDReductionMult);
		_iCanEquip.AlterMeteorStormCoolDownReduction(_meteorStormCDReductionMult);
		_iCanEquip.AlterGlobalSpellCoolDownReduction(_globalSpellCDReductionMult);
		
		// This runs after the switch, so heroHasHookCD already reflects the conferred power.
		_iCanEquip.CheckAssignNewWeaponGO(_weaponPrefab, heroHasHookCD);
		
		// Costume items pass their three costume flags. Deserialize may have restored these flags
		// from a save.
		if(_itemSlot == ItemSlot.Costume)
		{_iCanEquip.SetCostume(_costume, _costumeChestArmor, _costumeWeapon, _costumeShield);}
		
		//shed the new item since it has already affected the changes it makes
		NGUITools.SetActive(gameObject, false);
	}
	
	//at the time of writing this, new items only setup a base button
	public void SetupRepresentativeButton(GameObject buttonGO, IconController iconController)
	{
		// buttonGO must carry a ButtonPossibleItem component. _representativeButton is set first
		// so that the effect helpers below can find it.
		_representativeButton = buttonGO.GetComponent<ButtonPossibleItem>();
		_representativeButton.Item = this;
		_representativeButton.IconController = iconController;
		
		UISprite itemIconUISprite = _representativeButton.ItemIcon;
		
		itemIconUISprite.atlas = _uiSprite.atlas;
		itemIconUISprite.spriteName = _uiSprite.spriteName;
		itemIconUISprite.MakePixelPerfect();
		
		 
		_representativeButtonGO = buttonGO;
		
		itemIconUISprite.gameObject.name = "ItemIcon " + gameObject.name;
		
		// An item already marked New gets its highlight as soon as the button exists. Other
		// newness states leave the button's default look.
		if(_newness == ItemNewness.New)
		{SetNewItemEffect();}
		
		buttonGO.name = _orderForShopHero + "ButtonPossibleItem";
	}
	
	/// <summary>
	/// Returns false when the change would take the count below zero. In that case the count is
	/// clamped to 0; for example, holding 1 and changing by -3 gives -2, which becomes 0. A
	/// positive change moves a NeverOwned item to New before the count is updated.
	/// </summary>
	public bool ChangeNumPossessed(int changeNum)
	{
		if((changeNum > 0)
			&& (_newness == ItemNewness.NeverOwned))
		{_newness = ItemNewness.New;}
	
		_numPossessed += changeNum;
		
		if(_numPossessed < 0)
		{
			_numPossessed = 0;
			return false;
		}
		else
		{return true;}
	}
	
	/// <summary>
	/// Both setters change only the count and leave newness unchanged.
	/// </summary>
	public void SetNumPossessedToOne()
	{
		_numPossessed = 1;
	}
	
	public void SetNumPossessedToZero()
	{
		_numPossessed = 0;
	}
	
	public void ResetItemNewness()
	{_newness = ItemNewness.NeverOwned;}
	
	/// <summary>
	/// Each effect helper does nothing until SetupRepresentativeButton has run. The status setters
	/// below still update _newness when there is no button.
	/// </summary>
	void SetNewItemEffect()
	{
		if(_representativeButton != null)
		{_representativeButton.SetNewEffect();}
	}

	void SetSeenItemEffect()
	{
		if(_representativeButton != null)
		{_representativeButton.SetSeenEffect();}
	}
	
	void SetJustSoldItemEffect()
	{
		if(_representativeButton != null)
		{_representativeButton.SetJustSoldEffect();}
	}
	
	void SetEquippedItemEffect()
	{
		if(_representativeButton != null)
		{_representativeButton.SetEquippedEffect();}
	}
	
	void SetLockedItemEffect()
	{
		if(_representativeButton != null)
		{_representativeButton.SetLockedEffect();}
	}

	
	
	public void SetStatusToJustBought()
	{
		_newness = ItemNewness.New;
		SetNewItemEffect();
	}
	
	public void SetStatusToJustSold()
	{
		_newness = ItemNewness.JustSold;
		SetJustSoldItemEffect();
	}
	
	public void SetStatusToBoughtBack()
	{
		_newness = ItemNewness.Seen;
		SetSeenItemEffect();
	}

	public void SetStatusToEquipped()
	{
		_newness = ItemNewness.Seen;
		SetEquippedItemEffect();
	}
	
	public void SetStatusToUnEquipped()
	{
		_newness = ItemNewness.Seen;
		SetSeenItemEffect();
	}
	
	public void SetButtonAppearanceToLocked()
	{
		SetLockedItemEffect();
	}

	/// <summary>
	/// The range includes the low bound and excludes the high one. For example, with bounds 0.2 and
	/// 0.35, a roll of 0.2 drops the item and a roll of 0.35 does not, so neighbouring ranges that
	/// share a bound never both match.
	/// </summary>
	public bool CheckForItemDrop(float ranDropNumber)
	{
		if(ranDropNumber >= _dropNumLow && ranDropNumber < _dropNumHigh)
		{return true;}
		else
		{return false;}
	}
	
	/// <summary>
	/// The cost in diamonds adds the gold value converted at the exchange rate, and the weight
	/// falls with the square of that cost. For example, with diamondCost 0, goldValue 100 and a
	/// rate of 50, the cost is 2 and the weight is 1000 / (2 + 4), about 166.7.
	/// </summary>
	float DetermineDropWeight(EconomySettings economySettings)
	{
		float coinsToDiamondsExchangeRate = economySettings.CoinsToDiamondExchangeRate;
		float dropValue = (_diamondCost + (float)_goldValue / coinsToDiamondsExchangeRate);
		_dropWeightItem = 1000 / (dropValue + dropValue * dropValue);
		
		// Cheap items are capped here. A cost of 0.1 gives about 9091, which becomes 5000. A cost
		// of 0 makes the float division infinite, which is also cut to 5000.
		if(_dropWeightItem > 5000)
		{_dropWeightItem = 5000;}
		
		return _dropWeightItem;
	}
	
	
	public Hashtable Serialize()
	{
		
		// Items that were never owned, or that are owned zero times, produce null, so the caller
		// gets no entry for them.
		if(_newness == ItemNewness.NeverOwned)
		{return null;}
		
		
		if(_numPossessed == 0)
		{return null;}
		
		// Every value is stored as a string, and enums are stored as their integer values.
		// Deserialize parses these strings back.
		Hashtable itemHashtable = new Hashtable();
		itemHashtable["NameGO"] = gameObject.name;
		itemHashtable["NumPossessed"] = _numPossessed.ToString();
		itemHashtable["Newness"] = ((int)_newness).ToString();
		itemHashtable["ItemSlot"] = ((int)_itemSlot).ToString();
		// The costume flags are written only for the Costume slot, which matches the condition
		// Deserialize uses to read them.
		if(_itemSlot == ItemSlot.Costume)
		{
			itemHashtable["CostumeChestArmor"] = _costumeChestArmor.ToString();
			itemHashtable["CostumeWeapon"] = _costumeWeapon.ToString();
			itemHashtable["CostumeShield"] = _costumeShield.ToString();
		}
		
		return itemHashtable;
	}
	
	/// <summary>
	/// The hashtable must hold NumPossessed and Newness as strings; a missing key or a badly formed
	/// number throws. NameGO and ItemSlot are not read here, and the slot check uses this item's
	/// own serialized _itemSlot.
	/// </summary>
	public void Deserialize(Hashtable hashtable)
	{
		_numPossessed = int.Parse((string)hashtable["NumPossessed"]);
		_newness = (ItemNewness)int.Parse((string)hashtable["Newness"]);
		if(_itemSlot == ItemSlot.Costume)
		{
			_costumeChestArmor = bool.Parse((string)hashtable["CostumeChestArmor"]);
			_costumeWeapon = bool.Parse((string)hashtable["CostumeWeapon"]);
			_costumeShield = bool.Parse((string)hashtable["CostumeShield"]);
		}
	}
	
}
