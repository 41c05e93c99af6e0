/*
 * Holds the GUI's colour, size, font, atlas and sprite-name settings as Inspector-serialized
 * fields with hard-coded defaults, and hands them out through read-only properties on one shared
 * instance reached by Instance. Instance finds the scene's IconController or, failing that,
 * creates one on a new GameObject, and OnDisable drops the cached reference.
 * GetIconNameFromHeroPower turns a HeroPower into a sprite name, while GetPopupTextForSpriteName
 * takes a sprite name back to a localized explanation, trying the stat names first and then
 * handing off to GetPopupTextForSpriteNameSpell. GetScreenShotNameForCostume maps a Costume to its
 * screenshot sprite name.
 */
using UnityEngine;

// The GUI's shared look: colours, icon and sprite names, sizes, fonts and atlases, and the texts that
// explain a stat or spell icon.
public class IconController : MonoBehaviour
{
	//colours
	[SerializeField]
	private Color _itemEquippedColor = new Color(0.2f, 1f, 0.2f, 1f);
	/// <summary>
	/// Like every default here, the value below holds for an IconController created by Instance,
	/// while one placed in a scene uses its serialized value.
	/// </summary>
	[SerializeField]
	private Color _itemJustSoldColor = new Color(1f, 0.3f, 0.3f, 1f);
	[SerializeField]
	private Color _itemNewColor = new Color(1f, 0.9f, 0.2f, 1f);
	/// <summary>
	/// Alpha 0 makes the seen-item colour fully transparent, while every other item colour in this
	/// group is opaque.
	/// </summary>
	[SerializeField]
	private Color _itemSeenColor = new Color(1f, 1f, 1f, 0f);
	[SerializeField]
	private Color _itemPossessedColor = Color.white;
	[SerializeField]
	private Color _itemNotPossessedColor = new Color(0.4f, 0.4f, 0.4f, 1f);
	/// <summary>
	/// The five quality colours run poor, uncommon, rare, epic, legendary; nothing in this class
	/// picks one by quality, so callers read the properties directly.
	/// </summary>
	[SerializeField]
	private Color _qualityPoorColor = new Color(0.62f, 0.62f, 0.62f, 1f);
	[SerializeField]
	private Color _qualityUnCommonColor = new Color(0.12f, 1f, 0f, 1f);
	[SerializeField]
	private Color _qualityRareColor = new Color(0f, 0.44f, 0.87f, 1f);
	[SerializeField]
	private Color _qualityEpicColor = new Color(0.64f, 0.21f, 0.93f, 1f);
	[SerializeField]
	private Color _qualityLegendaryColor = new Color(1f, 0.5f, 0f, 1f);
	[SerializeField]
	private Color _stockMoreThanOneColor = new Color(0.2f, 1f, 0.2f, 1f);

	//sizes, fonts, atlases
	[SerializeField]
	private Vector3 _commonIconParentSize = new Vector3(0.5f, 0.5f, 1f);
	[SerializeField]
	private Vector3 _commonIconSize = new Vector3(40f, 40f, 1f);
	[SerializeField]
	private Vector3 _commonFontSizeSmall = new Vector3(18f, 18f, 1f);
	/// <summary>
	/// The font and atlas references have no default, so an IconController created by Instance
	/// returns null from Font, FontInGame, SpellIconAtlas and AtlasInGame.
	/// </summary>
	[SerializeField]
	private UIFont _font;
	[SerializeField]
	private UIFont _fontInGame;
	[SerializeField]
	private UIAtlas _spellIconAtlas;
	[SerializeField]
	private UIAtlas _atlasInGame;

	//stat icons
	[SerializeField]
	private string _iconDamage = "IconDamage";
	/// <summary>
	/// The strings in these icon groups are sprite names matched by exact value in the popup
	/// lookups below, so editing one in the Inspector changes which sprite name gets that
	/// explanation.
	/// </summary>
	[SerializeField]
	private string _iconArmor = "IconArmor";
	[SerializeField]
	private string _iconDamageReduction = "IconDamageReduction";
	[SerializeField]
	private string _iconMoveSpeed = "IconMoveSpeed";
	[SerializeField]
	private string _iconBonusLifeName = "IconBonusLife";
	[SerializeField]
	private string _iconBonusResPetNumName = "IconBonusResPetNum";
	[SerializeField]
	private string _iconExtraPowerGain = "IconExtraPowerGain";
	/// <summary>
	/// The cooldown clock name, like IconStatusColdInGame below, matches no branch of either popup
	/// lookup, so its popup text comes back empty.
	/// </summary>
	[SerializeField]
	private string _iconCoolDownClock = "IconCoolDownClock";
	[SerializeField]
	private string _iconHookCDReductionMult = "IconHookCDReductionMult";
	[SerializeField]
	private string _iconFireWallCDReductionMult = "IconFireWallCDReductionMult";
	[SerializeField]
	private string _iconCMBCDReductionMult = "IconCMBCDReductionMult";
	[SerializeField]
	private string _iconTeleportEvadeCDReductionMult = "IconTeleportEvadeCDReductionMult";
	[SerializeField]
	private string _iconMirrorImageCDReductionMult = "IconMirrorImageCDReductionMult";
	[SerializeField]
	private string _iconFrostNovaCDReductionMult = "IconFrostNovaCDReductionMult";
	[SerializeField]
	private string _iconMeteorCDReductionMult = "IconMeteorCDReductionMult";
	[SerializeField]
	private string _iconMeteorStormCDReductionMult = "IconMeteorStormCDReductionMult";
	[SerializeField]
	private string _iconGlobalSpellCDReductionMult = "IconGlobalSpellCDReductionMult";
	[SerializeField]
	private string _iconStatusColdInGame = "IconStatusColdInGame";

	//power icons
	[SerializeField]
	private string _iconKBImmunity = "IconKBImmunity";
	/// <summary>
	/// The four power icons double as HeroPower icons: GetIconNameFromHeroPower returns them for
	/// KBImmunity and the three auras instead of a spell icon.
	/// </summary>
	[SerializeField]
	private string _iconLightningAura = "IconLightningAura";
	[SerializeField]
	private string _iconBurnAura = "IconBurnAura";
	[SerializeField]
	private string _iconColdSlowAura = "IconColdSlowAura";

	//spell icons
	[SerializeField]
	private string _spellIconFireBallName = "SpellIconFireBall";
	/// <summary>
	/// FireBall, SideStep and Teleport have no HeroPower case, so their names leave this class only
	/// through their properties or a popup lookup.
	/// </summary>
	[SerializeField]
	private string _spellIconFireWallName = "SpellIconFireWall";
	[SerializeField]
	private string _spellIconHookName = "SpellIconHook";
	[SerializeField]
	private string _spellIconLeapName = "SpellIconLeap";
	[SerializeField]
	private string _spellIconCMBName = "SpellIconCMB";
	[SerializeField]
	private string _spellIconMeteorName = "SpellIconMeteor";
	[SerializeField]
	private string _spellIconMeteorStormName = "SpellIconMeteorStorm";
	[SerializeField]
	private string _spellIconFrostNovaName = "SpellIconFrostNova";
	[SerializeField]
	private string _spellIconRessurectName = "SpellIconRessurect";
	[SerializeField]
	private string _spellIconSideStepName = "SpellIconSideStep";
	[SerializeField]
	private string _spellIconTeleportName = "SpellIconTeleport";
	[SerializeField]
	private string _spellIconMirrorImageName = "SpellIconMirrorImage";
	[SerializeField]
	private string _spellIconTeleportEvadeName = "SpellIconTeleportEvade";
	[SerializeField]
	private string _spellIconEnergyBeamName = "SpellIconEnergyBeam";
	[SerializeField]
	private string _spellIconRegenName = "SpellIconRegen";
	/// <summary>
	/// ShieldBash has no public property; its name leaves this class only through
	/// GetIconNameFromHeroPower, and the spell popup lookup recognizes it.
	/// </summary>
	[SerializeField]
	private string _spellIconShieldBashName = "SpellIconShieldBash";

	//tutorial finger
	[SerializeField]
	private string _fingerPressed = "FingerPressed";
	/// <summary>
	/// The finger sprite names match no popup lookup and are read only through FingerPressed and
	/// FingerNotPressed.
	/// </summary>
	[SerializeField]
	private string _fingerNotPressed = "FingerNotPressed";

	//costume screenshots
	[SerializeField]
	private string _screenShotCostumeNormal = "ScreenShotCostumeNormal";
	/// <summary>
	/// The costume screenshot names have no properties and are reached only through
	/// GetScreenShotNameForCostume.
	/// </summary>
	[SerializeField]
	private string _screenShotCostumeReaper = "ScreenShotCostumeReaper";
	[SerializeField]
	private string _screenShotCostumeJuggernaut = "ScreenShotCostumeJuggernaut";
	[SerializeField]
	private string _screenShotCostumeDragon = "ScreenShotCostumeDragon";

	/// <summary>
	/// Cached shared instance; null until Instance is first read, and null again after OnDisable.
	/// </summary>
	private static IconController _instance;
	/// <summary>
	/// Each read while the cache is null searches with FindObjectOfType, which skips inactive
	/// objects, before making a new controller.
	/// </summary>
	public static IconController Instance
	{
		get
		{
			if (_instance == null)
			{
				// With several active controllers in the scene, whichever one FindObjectOfType
				// returns becomes the shared one.
				_instance = FindObjectOfType(typeof(IconController)) as IconController;
				if (_instance == null)
				{
					// A created controller carries only the field defaults, with no font or atlas,
					// and it is a plain scene object that is not kept across scene loads.
					GameObject go = new GameObject("_IconController");
					_instance = go.AddComponent<IconController>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		// Clearing the cache makes the next Instance read search the scene again instead of
		// returning this component.
		_instance = null;
	}

	#region properties
	/// <summary>
	/// Read-only views of the serialized fields; nothing outside the Inspector can change the look
	/// at run time through them.
	/// </summary>
	public Color ItemEquippedColor { get { return _itemEquippedColor; } }
	public Color ItemJustSoldColor { get { return _itemJustSoldColor; } }
	public Color ItemNewColor { get { return _itemNewColor; } }
	public Color ItemSeenColor { get { return _itemSeenColor; } }
	public Color ItemPossessedColor { get { return _itemPossessedColor; } }
	public Color ItemNotPossessedColor { get { return _itemNotPossessedColor; } }
	public Color QualityPoorColor { get { return _qualityPoorColor; } }
	public Color QualityUnCommonColor { get { return _qualityUnCommonColor; } }
	public Color QualityRareColor { get { return _qualityRareColor; } }
	public Color QualityEpicColor { get { return _qualityEpicColor; } }
	public Color QualityLegendaryColor { get { return _qualityLegendaryColor; } }
	public Color StockMoreThanOneColor { get { return _stockMoreThanOneColor; } }

	public Vector3 CommonIconParentSize { get { return _commonIconParentSize; } }
	public Vector3 CommonIconSize { get { return _commonIconSize; } }
	public Vector3 CommonFontSizeSmall { get { return _commonFontSizeSmall; } }
	public UIFont Font { get { return _font; } }
	public UIFont FontInGame { get { return _fontInGame; } }
	public UIAtlas SpellIconAtlas { get { return _spellIconAtlas; } }
	public UIAtlas AtlasInGame { get { return _atlasInGame; } }

	public string IconDamage { get { return _iconDamage; } }
	public string IconArmor { get { return _iconArmor; } }
	public string IconDamageReduction { get { return _iconDamageReduction; } }
	public string IconMoveSpeed { get { return _iconMoveSpeed; } }
	public string IconBonusLifeName { get { return _iconBonusLifeName; } }
	public string IconBonusResPetNumName { get { return _iconBonusResPetNumName; } }
	public string IconExtraPowerGain { get { return _iconExtraPowerGain; } }
	public string IconCoolDownClock { get { return _iconCoolDownClock; } }
	public string IconHookCDReductionMult { get { return _iconHookCDReductionMult; } }
	public string IconFireWallCDReductionMult { get { return _iconFireWallCDReductionMult; } }
	public string IconCMBCDReductionMult { get { return _iconCMBCDReductionMult; } }
	public string IconTeleportEvadeCDReductionMult { get { return _iconTeleportEvadeCDReductionMult; } }
	public string IconMirrorImageCDReductionMult { get { return _iconMirrorImageCDReductionMult; } }
	public string IconFrostNovaCDReductionMult { get { return _iconFrostNovaCDReductionMult; } }
	public string IconMeteorCDReductionMult { get { return _iconMeteorCDReductionMult; } }
	public string IconMeteorStormCDReductionMult { get { return _iconMeteorStormCDReductionMult; } }
	public string IconGlobalSpellCDReductionMult { get { return _iconGlobalSpellCDReductionMult; } }
	public string IconStatusColdInGame { get { return _iconStatusColdInGame; } }

	public string IconKBImmunity { get { return _iconKBImmunity; } }
	public string IconLightningAura { get { return _iconLightningAura; } }
	public string IconBurnAura { get { return _iconBurnAura; } }
	public string IconColdSlowAura { get { return _iconColdSlowAura; } }

	public string SpellIconFireBallName { get { return _spellIconFireBallName; } }
	public string SpellIconFireWallName { get { return _spellIconFireWallName; } }
	public string SpellIconHookName { get { return _spellIconHookName; } }
	public string SpellIconLeapName { get { return _spellIconLeapName; } }
	public string SpellIconCMBName { get { return _spellIconCMBName; } }
	public string SpellIconMeteorName { get { return _spellIconMeteorName; } }
	public string SpellIconMeteorStormName { get { return _spellIconMeteorStormName; } }
	public string SpellIconFrostNovaName { get { return _spellIconFrostNovaName; } }
	public string SpellIconRessurectName { get { return _spellIconRessurectName; } }
	public string SpellIconSideStepName { get { return _spellIconSideStepName; } }
	public string SpellIconTeleportName { get { return _spellIconTeleportName; } }
	public string SpellIconMirrorImageName { get { return _spellIconMirrorImageName; } }
	public string SpellIconTeleportEvadeName { get { return _spellIconTeleportEvadeName; } }
	public string SpellIconEnergyBeamName { get { return _spellIconEnergyBeamName; } }
	public string SpellIconRegenName { get { return _spellIconRegenName; } }

	public string FingerPressed { get { return _fingerPressed; } }
	public string FingerNotPressed { get { return _fingerNotPressed; } }
	#endregion

	/// <summary>
	/// Maps a HeroPower to its icon's sprite name; with the defaults HeroPower.Hook gives
	/// SpellIconHook and HeroPower.BurnAura gives IconBurnAura.
	/// </summary>
	public string GetIconNameFromHeroPower(HeroPower heroPower)
	{
		switch (heroPower)
		{
		case HeroPower.Resurrect: return _spellIconRessurectName;
		case HeroPower.Hook: return _spellIconHookName;
		case HeroPower.FireWall: return _spellIconFireWallName;
		case HeroPower.CollossalMagicBlade: return _spellIconCMBName;
		case HeroPower.ShieldBash: return _spellIconShieldBashName;
		case HeroPower.Leap: return _spellIconLeapName;
		case HeroPower.TeleportEvade: return _spellIconTeleportEvadeName;
		case HeroPower.MirrorImage: return _spellIconMirrorImageName;
		case HeroPower.Regen: return _spellIconRegenName;
		case HeroPower.KBImmunity: return _iconKBImmunity;
		case HeroPower.FrostNova: return _spellIconFrostNovaName;
		case HeroPower.ColdSlowAura: return _iconColdSlowAura;
		case HeroPower.BurnAura: return _iconBurnAura;
		case HeroPower.LightningAura: return _iconLightningAura;
		case HeroPower.EnergyBeam: return _spellIconEnergyBeamName;
		case HeroPower.MeteorStorm: return _spellIconMeteorStormName;
		case HeroPower.Meteor: return _spellIconMeteorName;
		// Any power without a case, including a value added to HeroPower later, gives
		// string.Empty, the only sign that no icon matched.
		default: return string.Empty;
		}
	}

	//the explanation of a stat icon of the stat grids
	public string GetPopupTextForSpriteName(string spriteName)
	{
		// Each branch compares by value and the first equal field wins, so two fields set to the
		// same name always resolve to the earlier branch.
		string key = string.Empty;
		// The English sentence is itself the key passed to Localization.instance.Get, so changing
		// its wording changes the lookup key.
		if (spriteName == _iconDamage) key = "Damage: added to the damage of your attacks";
		else if (spriteName == _iconArmor) key = "Armor: reduces the damage you take";
		else if (spriteName == _iconDamageReduction) key = "Damage Reduction: taken off every hit you take";
		else if (spriteName == _iconMoveSpeed) key = "Move Speed: how fast you run";
		else if (spriteName == _iconBonusLifeName) key = "Bonus Lives: extra lives each level";
		else if (spriteName == _iconBonusResPetNumName) key = "Resurrected Pets: how many fallen enemies you can raise";
		else if (spriteName == _iconExtraPowerGain) key = "Power Gain: extra power from each kill";
		else if (spriteName == _iconHookCDReductionMult) key = "Hook cooldown reduction";
		else if (spriteName == _iconFireWallCDReductionMult) key = "Fire Wall cooldown reduction";
		else if (spriteName == _iconCMBCDReductionMult) key = "Collossal Blade cooldown reduction";
		else if (spriteName == _iconTeleportEvadeCDReductionMult) key = "Evasive Teleport cooldown reduction";
		else if (spriteName == _iconMirrorImageCDReductionMult) key = "Mirror Image cooldown reduction";
		else if (spriteName == _iconFrostNovaCDReductionMult) key = "Frost Nova cooldown reduction";
		else if (spriteName == _iconMeteorCDReductionMult) key = "Meteor cooldown reduction";
		else if (spriteName == _iconMeteorStormCDReductionMult) key = "Meteor Storm cooldown reduction";
		else if (spriteName == _iconGlobalSpellCDReductionMult) key = "Cooldown reduction of all spells";
		else
		{
			// A name matching no stat icon falls through to the spell lookup, so one call covers
			// stat, spell and power icons; IconKBImmunity, for example, reaches the KnockBack
			// Immunity text.
			return GetPopupTextForSpriteNameSpell(spriteName);
		}
		// Only a matched stat name gets here, so this method never asks Localization for an empty
		// key.
		return Localization.instance.Get(key);
	}

	//the explanation of a spell or power icon (the icon names GetIconNameFromHeroPower gives)
	public string GetPopupTextForSpriteNameSpell(string spriteName)
	{
		// As in the stat lookup, the matched sentence is the localization key and the first equal
		// field wins.
		string key = string.Empty;
		if (spriteName == _spellIconFireBallName) key = "Fire Ball: tap to hurl a fire ball";
		else if (spriteName == _spellIconFireWallName) key = "Fire Wall: swipe to raise a wall of flame";
		else if (spriteName == _spellIconHookName) key = "Hook: pull an enemy to you";
		else if (spriteName == _spellIconLeapName) key = "Leap: jump into the fray";
		else if (spriteName == _spellIconCMBName) key = "Collossal Blade: a giant sword sweeps your enemies away";
		else if (spriteName == _spellIconMeteorName) key = "Meteor: call a meteor down";
		else if (spriteName == _spellIconMeteorStormName) key = "Meteor Storm: meteors rain on your enemies";
		else if (spriteName == _spellIconFrostNovaName) key = "Frost Nova: freeze the enemies around you";
		else if (spriteName == _spellIconRessurectName) key = "Resurrection: fallen enemies fight for you";
		else if (spriteName == _spellIconSideStepName) key = "Side Step: dodge aside";
		else if (spriteName == _spellIconTeleportName) key = "Teleport: blink to where you tap";
		else if (spriteName == _spellIconMirrorImageName) key = "Mirror Image: copies of you fight beside you";
		else if (spriteName == _spellIconTeleportEvadeName) key = "Evasive Teleport: you blink away from harm";
		else if (spriteName == _spellIconEnergyBeamName) key = "Arcane Beam: a beam burns through your enemies";
		else if (spriteName == _spellIconRegenName) key = "Regeneration: your health comes back over time";
		else if (spriteName == _spellIconShieldBashName) key = "Shield Bash: knock your enemies back";
		else if (spriteName == _iconKBImmunity) key = "KnockBack Immunity: nothing knocks you back";
		else if (spriteName == _iconLightningAura) key = "Lightning Aura: lightning strikes the enemies near you";
		else if (spriteName == _iconBurnAura) key = "Fire Aura: the enemies near you burn";
		else if (spriteName == _iconColdSlowAura) key = "Cold Aura: the enemies near you slow down";
		else
		{
			// An unmatched name returns empty at once, without any localization call.
			return string.Empty;
		}
		return Localization.instance.Get(key);
	}

	//the costume's screenshot sprite for the item display; empty when it has none
	public string GetScreenShotNameForCostume(Costume costume)
	{
		// Only four costumes have screenshots; any other Costume value gives string.Empty.
		switch (costume)
		{
		case Costume.Normal: return _screenShotCostumeNormal;
		case Costume.Reaper: return _screenShotCostumeReaper;
		case Costume.Juggernaut: return _screenShotCostumeJuggernaut;
		case Costume.Dragon: return _screenShotCostumeDragon;
		default: return string.Empty;
		}
	}
}
