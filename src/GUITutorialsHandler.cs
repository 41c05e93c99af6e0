/*
 * Drives one tutorial panel made of a grid of skill help buttons and a set of per-skill picture
 * groups, of which at most one is visible at a time. Initialize runs first: it fills every sprite
 * name from IconController, hides all groups and mode buttons, and moves the button and picture
 * groups under transforms the caller supplies. After that one mode is chosen:
 * ButtonTutSelectionClicked for browsing, InitiateTutorialFromTriggerMode for a single popup, or
 * InitiateNewPowerMode for a newly gained power. The last two first destroy the browsing controls.
 * DestroySelf, called directly or at the end of LerpAndShrinkToBotLeft, takes back the borrowed
 * groups before destroying the object.
 */
using System.Collections;
using UnityEngine;
/*
 * Instantiated by GUIActivateDeactivateInGame (for in-game tutorial popups triggered by being damaged) 
 * 		and by PauseMenuController (to show the entire set of tutorials from the pause menu).
 * Works in conjunction with GUIActivateDeactivateInGame script contained within PFA_FightSceneGUI to
 * 		depict the correct button+help screen combo.
 */
public class GUITutorialsHandler : MonoBehaviour {

	#region Tutorial Groups
	/// <summary>
	/// Picture groups, one per skill. CheckActivateDeactivateAll switches all 22 of them, so
	/// showing one hides the rest. The TapToMove and PowerLevel groups can only be chosen through
	/// InitiateTutorialFromTriggerMode.
	/// </summary>
	[SerializeField] private GameObject _tutorialGroupFireBall;
	[SerializeField] private GameObject _tutorialGroupFireBallHold;
	[SerializeField] private GameObject _tutorialGroupFireWall;
	[SerializeField] private GameObject _tutorialGroupHook;
	[SerializeField] private GameObject _tutorialGroupLeap;
	[SerializeField] private GameObject _tutorialGroupCMB;
	[SerializeField] private GameObject _tutorialGroupMeteor;
	[SerializeField] private GameObject _tutorialGroupFrostNova;
	[SerializeField] private GameObject _tutorialGroupResurrection;
	[SerializeField] private GameObject _tutorialGroupSideStep;
	[SerializeField] private GameObject _tutorialGroupTeleport;
	[SerializeField] private GameObject _tutorialGroupMirrorImage;
	[SerializeField] private GameObject _tutorialGroupTeleportEvade;
	[SerializeField] private GameObject _tutorialGroupEnergyBeam;
	[SerializeField] private GameObject _tutorialGroupRegen;
	[SerializeField] private GameObject _tutorialGroupMeteorStorm;
	[SerializeField] private GameObject _tutorialGroupBurnAura;
	[SerializeField] private GameObject _tutorialGroupColdSlowAura;
	[SerializeField] private GameObject _tutorialGroupLightningAura;
	[SerializeField] private GameObject _tutorialGroupTapToMove;
	[SerializeField] private GameObject _tutorialGroupPowerLevel;
	[SerializeField] private GameObject _tutorialGroupKnockBackImmunity;
	#endregion

	#region Buttons
	//need references to the UISprites of each button, for setting spriteNames
	[SerializeField] private UISprite _spriteButtonFireBall;
	/// <summary>
	/// DestroyHelpButton removes the parent of each sprite here, not the sprite itself, so each
	/// sprite has to sit directly under the object that makes up its grid button.
	/// </summary>
	[SerializeField] private UISprite _spriteButtonFireBallHold;
	[SerializeField] private UISprite _spriteButtonFireWall;
	[SerializeField] private UISprite _spriteButtonHook;
	[SerializeField] private UISprite _spriteButtonLeap;
	[SerializeField] private UISprite _spriteButtonCMB;
	[SerializeField] private UISprite _spriteButtonMeteor;
	[SerializeField] private UISprite _spriteButtonFrostNova;
	[SerializeField] private UISprite _spriteButtonRessurect;
	[SerializeField] private UISprite _spriteButtonSideStep;
	[SerializeField] private UISprite _spriteButtonTeleport;
	[SerializeField] private UISprite _spriteButtonMirrorImage;
	[SerializeField] private UISprite _spriteButtonTeleportEvade;
	[SerializeField] private UISprite _spriteButtonEnergyBeam;
	[SerializeField] private UISprite _spriteButtonRegen;
	[SerializeField] private UISprite _spriteButtonMeteorStorm;
	[SerializeField] private UISprite _spriteButtonAuraBurn;
	[SerializeField] private UISprite _spriteButtonAuraColdSlow;
	[SerializeField] private UISprite _spriteButtonAuraLightning;
	[SerializeField] private UISprite _spriteButtonKnockBackImmunity;
	#endregion

	#region Tutorial Parent Grids
	/// <summary>
	/// Initialize moves both groups under the caller's transforms, and DestroySelf moves them back
	/// under this object.
	/// </summary>
	[SerializeField] private GameObject _tutorialButtonsGroup;
	[SerializeField] private GameObject _tutorialPicsGroup;
	//we have to delete this and its child children upon game resume, otherwise the HUD buttons will be non-interactable
	[SerializeField] private GameObject _buttonsGroup;
	//same as above
	[SerializeField] private GameObject _clippingInterceptorsGroup;
	#endregion
	//delete this upon resuming the game, as it is used for interceptions the onPress/onTouch state of the HUD buttons
	[SerializeField] private GameObject _backGroundButton;

	/// <summary>
	/// Read-only access to objects that HideButtonGUI may destroy; after that, Unity's overloaded
	/// equality makes the returned reference compare equal to null.
	/// </summary>
	public GameObject BackGroundButton
	{
		get { return _backGroundButton; }
	}

	public GameObject ClippingInterceptorsGroup
	{
		get {
			return _clippingInterceptorsGroup;
		}
	}

	public GameObject ButtonsGroup 
	{
		get {
			return _buttonsGroup;
		}
	}

	//"New Power" mode needs these two, as it acts as a tutorial that appears upon the player levelling up, and also adds the
	//	new buttons into the tutorial that were not normally visible
	[SerializeField] private GameObject _newPowerOKButtonGO;
	/// <summary>
	/// These new-power objects are switched on only by InitiateNewPowerMode; Initialize and
	/// InitiateTutorialFromTriggerMode switch them off.
	/// </summary>
	[SerializeField] private GameObject _newPowerLabelGO;
	//this box is for greying out the screen upon new power popping up
	[SerializeField] private GameObject _newPowerGreyOutBoxGO;

	//for activating the new button in the newPower mode
	[SerializeField] private GameObject _tutorialFromTriggerOKButtonGO;

	//grid to reposition after removing buttons
	[SerializeField] private UIGrid _gridButtons;

	//need references to the UISprites of the spells in the Pic screen, for setting spriteNames
	[SerializeField] private UISprite _spriteTutPicAuraLightningSprite;
	/// <summary>
	/// Initialize gives each of these picture sprites the same icon name as its matching button
	/// sprite.
	/// </summary>
	[SerializeField] private UISprite _spriteTutPicAuraBurnSprite;
	[SerializeField] private UISprite _spriteTutPicAuraColdSlowSprite;
	[SerializeField] private UISprite _spriteTutPicRegenSprite;
	[SerializeField] private UISprite _spriteTutPicTeleportEvadeSprite;
	[SerializeField] private UISprite _spriteTutPicKBImmunitySprite;

	//shown if tutorialTriggerMode is pause menu
	[SerializeField] private GameObject _pauseMenuControllerHelpGUIOKButton;

	//scrolls through the spells
	[SerializeField] private UIScrollBar _scrollBar;

	/// <summary>
	/// Fetched from IconController.Instance on the first Initialize call and reused after that.
	/// </summary>
	private IconController _iconController = null;

	#region Methods
	//GUIActivateDeactivateInGame needs this reference for minimising tuts from triggers
	TutorialPopup _popupLastShowing;
	/// <summary>
	/// Maps 15 popup kinds to their groups. ShieldBash returns the side-step group, and any popup
	/// not listed, such as TapToMove or PowerLevel, returns null.
	/// </summary>
	public GameObject GetTutorialGroup( TutorialPopup tutorialPopup) {
		switch( tutorialPopup) {
		case TutorialPopup.FireBallTap:
			return _tutorialGroupFireBall;
		case TutorialPopup.FireBallHold:
			return _tutorialGroupFireBallHold;
		case TutorialPopup.FireWall:
			return _tutorialGroupFireWall;
		case TutorialPopup.Hook:
			return _tutorialGroupHook;
		case TutorialPopup.Leap:
			return _tutorialGroupLeap;
		case TutorialPopup.CollossalMagicBlade:
			return _tutorialGroupCMB;
		case TutorialPopup.Meteor:
			return _tutorialGroupMeteor;
		case TutorialPopup.FrostNova:
			return _tutorialGroupFrostNova;
		case TutorialPopup.Ressurect:
			return _tutorialGroupResurrection;
		case TutorialPopup.ShieldBash:
			return _tutorialGroupSideStep;
		case TutorialPopup.Teleport:
			return _tutorialGroupTeleport;
		case TutorialPopup.MirrorImage:
			return _tutorialGroupMirrorImage;
		case TutorialPopup.TeleportEvade:
			return _tutorialGroupTeleportEvade;
		case TutorialPopup.EnergyBeam:
			return _tutorialGroupEnergyBeam;
		case TutorialPopup.Regen:
			return _tutorialGroupRegen;
		default:
			return null;
		}
	}

	/// <summary>
	/// The button object is detached from its parent before Destroy, because Destroy only takes
	/// effect at the end of the frame. A later UIGrid.Reposition in the same frame would otherwise
	/// still lay the button out. The null check skips unassigned fields and sprites destroyed in an
	/// earlier frame.
	/// </summary>
	void DestroyHelpButton( UISprite uiSprite)
	{
		if (uiSprite != null) {
			uiSprite.transform.parent.transform.parent = null;
			Destroy(uiSprite.transform.parent.gameObject);
		}
	}

	/// <summary>
	/// Reads the hero's skill flags from LevelControlInGame and removes the help buttons of skills
	/// the hero does not have. Some skills the hero does have also remove an older button: CMB
	/// removes FireWall, EnergyBeam removes both fire-ball buttons, Leap removes SideStep, and
	/// MeteorStorm removes Meteor. A single button can therefore be targeted by several branches.
	/// </summary>
	public void HideButtonsForUnknownSkills()
	{
		LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
		if( levelControlInGame.HeroCanAuraBurn == false)
		{
			DestroyHelpButton( _spriteButtonAuraBurn);
		}
		if( levelControlInGame.HeroCanAuraColdSlow == false)
		{
			DestroyHelpButton( _spriteButtonAuraColdSlow);
		}
		if( levelControlInGame.HeroCanAuraLightning == false)
		{
			DestroyHelpButton( _spriteButtonAuraLightning);
		}
		// Example: HeroCanCMB true and HeroCanFireWall true still removes the fire-wall button
		// through this else branch, although the FireWall check further down keeps it.
		if( levelControlInGame.HeroCanCMB == false)
		{
			DestroyHelpButton( _spriteButtonCMB);
		}
		else
		{
			DestroyHelpButton( _spriteButtonFireWall);
		}
		if( levelControlInGame.HeroCanEnergyBeam == false)
		{
			DestroyHelpButton( _spriteButtonEnergyBeam);
		}
		else
		{
			DestroyHelpButton( _spriteButtonFireBall);
			DestroyHelpButton( _spriteButtonFireBallHold);
		}
		if( levelControlInGame.HeroCanFireWall == false)
		{
			DestroyHelpButton( _spriteButtonFireWall);
		}
		if( levelControlInGame.HeroCanFrostNova == false)
		{
			DestroyHelpButton( _spriteButtonFrostNova);
		}
		if( levelControlInGame.HeroCanHook == false)
		{
			DestroyHelpButton( _spriteButtonHook);
		}
		if( levelControlInGame.HeroCanKnockBackImmunity == false)
		{
			DestroyHelpButton( _spriteButtonKnockBackImmunity);
		}
		// With Leap known, the side-step button goes even if HeroCanShieldBash is true.
		if( levelControlInGame.HeroCanLeap == false)
		{
			DestroyHelpButton( _spriteButtonLeap);
		}
		else
		{
			DestroyHelpButton( _spriteButtonSideStep);
		}
		if( levelControlInGame.HeroCanMeteor == false)
		{
			DestroyHelpButton( _spriteButtonMeteor);
		}
		if( levelControlInGame.HeroCanMeteorStorm == false)
		{
			DestroyHelpButton( _spriteButtonMeteorStorm);
		}
		else
		{
			DestroyHelpButton( _spriteButtonMeteor);
		}
		if( levelControlInGame.HeroCanMirrorImage == false)
		{
			DestroyHelpButton( _spriteButtonMirrorImage);
		}
		if( levelControlInGame.HeroCanRegenerate == false)
		{
			DestroyHelpButton( _spriteButtonRegen);
		}
		if( levelControlInGame.HeroCanResurrect == false)
		{
			DestroyHelpButton( _spriteButtonRessurect);
		}
		if( levelControlInGame.HeroCanShieldBash == false)
		{
			DestroyHelpButton( _spriteButtonSideStep);
		}
		if( levelControlInGame.HeroCanTeleport == false)
		{
			DestroyHelpButton( _spriteButtonTeleport);
		}
		if( levelControlInGame.HeroCanTeleportEvade == false)
		{
			DestroyHelpButton( _spriteButtonTeleportEvade);
		}
		if( levelControlInGame.HeroCanKnockBackImmunity == false)
		{
			DestroyHelpButton( _spriteButtonKnockBackImmunity);
		}
		// Runs after all removals so the buttons left in the grid close up the gaps.
		_gridButtons.Reposition();
	}

	/// <summary>
	/// Every serialized field and IconController.Instance are dereferenced here without checks, so
	/// all must be set before this call. The order is: sprites are renamed, then every group and
	/// mode button is hidden, then the two groups are reparented.
	/// </summary>
	public void Initialize( Transform buttonsParentTrans, Transform picsParentTrans)
	{
		if (_iconController == null) {
			_iconController = IconController.Instance;
		}

		//reallocate sprites in all grids
		_spriteButtonFireBall.spriteName = _iconController.SpellIconFireBallName;
		// The hold variant has no icon of its own and reuses the tap fire-ball icon.
		_spriteButtonFireBallHold.spriteName = _iconController.SpellIconFireBallName;
		_spriteButtonFireWall.spriteName = _iconController.SpellIconFireWallName;
		_spriteButtonHook.spriteName = _iconController.SpellIconHookName;
		_spriteButtonLeap.spriteName = _iconController.SpellIconLeapName;
		_spriteButtonCMB.spriteName = _iconController.SpellIconCMBName;
		_spriteButtonMeteor.spriteName = _iconController.SpellIconMeteorName;
		_spriteButtonFrostNova.spriteName = _iconController.SpellIconFrostNovaName;
		_spriteButtonRessurect.spriteName = _iconController.SpellIconRessurectName;
		_spriteButtonSideStep.spriteName = _iconController.SpellIconSideStepName;
		_spriteButtonTeleport.spriteName = _iconController.SpellIconTeleportName;
		_spriteButtonMirrorImage.spriteName = _iconController.SpellIconMirrorImageName;
		_spriteButtonTeleportEvade.spriteName = _iconController.SpellIconTeleportEvadeName;
		_spriteButtonEnergyBeam.spriteName = _iconController.SpellIconEnergyBeamName;
		_spriteButtonRegen.spriteName = _iconController.SpellIconRegenName;
		_spriteButtonMeteorStorm.spriteName = _iconController.SpellIconMeteorStormName;
		// Some button sprites are assigned again below, together with their picture-screen twin.
		// The second assignment writes the same value.
		_spriteButtonKnockBackImmunity.spriteName = _iconController.IconKBImmunity;
		_spriteButtonAuraLightning.spriteName = _iconController.IconLightningAura;
		_spriteTutPicAuraLightningSprite.spriteName = _iconController.IconLightningAura;
		_spriteButtonAuraBurn.spriteName = _iconController.IconBurnAura;
		_spriteTutPicAuraBurnSprite.spriteName = _iconController.IconBurnAura;
		_spriteButtonAuraColdSlow.spriteName = _iconController.IconColdSlowAura;
		_spriteTutPicAuraColdSlowSprite.spriteName = _iconController.IconColdSlowAura;
		_spriteButtonRegen.spriteName = _iconController.SpellIconRegenName;
		_spriteTutPicRegenSprite.spriteName = _iconController.SpellIconRegenName;
		_spriteButtonTeleportEvade.spriteName = _iconController.SpellIconTeleportEvadeName;
		_spriteTutPicTeleportEvadeSprite.spriteName = _iconController.SpellIconTeleportEvadeName;
		_spriteButtonKnockBackImmunity.spriteName = _iconController.IconKBImmunity;
		_spriteTutPicKBImmunitySprite.spriteName = _iconController.IconKBImmunity;

		// Null matches no assigned group, so every group is deactivated and none is shown until a
		// mode method picks one.
		CheckActivateDeactivateAll( null);
		NGUITools.SetActive( _newPowerOKButtonGO, false);
		NGUITools.SetActive( _newPowerGreyOutBoxGO, false);
		NGUITools.SetActive( _tutorialFromTriggerOKButtonGO, false);
		NGUITools.SetActive( _newPowerLabelGO, false);
		NGUITools.SetActive( _pauseMenuControllerHelpGUIOKButton, false);
		// Local scale and position are reset after reparenting, so the group takes on the new
		// parent's space and not any leftover offset or scale.
		_tutorialButtonsGroup.transform.parent = buttonsParentTrans;
		_tutorialButtonsGroup.transform.localScale = Vector3.one;
		_tutorialButtonsGroup.transform.localPosition = Vector3.zero;
		_tutorialPicsGroup.transform.parent = picsParentTrans;
		// The picture group sits at 0.9 scale. LerpAndShrinkToBotLeftCR reads this as its starting
		// scale and shrinks it to zero.
		_tutorialPicsGroup.transform.localScale = new Vector3(9.0f / 10.0f, 9.0f / 10.0f, 9.0f / 10.0f);
		_tutorialPicsGroup.transform.localPosition = Vector3.zero;
		// The grey-out box follows the pictures' parent so it covers the same area. DestroySelf
		// pulls it back as well.
		_newPowerGreyOutBoxGO.transform.parent = picsParentTrans;
		_newPowerGreyOutBoxGO.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Shows or hides the OK button used when the panel is opened from the pause menu. Initialize
	/// and InitiateTutorialFromTriggerMode hide it.
	/// </summary>
	public void SetActivePauseMenuControllerOKButton(bool active)
	{
		NGUITools.SetActive( _pauseMenuControllerHelpGUIOKButton, active);
	}

	// this method exists as the parent Grid GameObjects are necessary for parenting the correct tutorial groups as they
	// are loaded as necessary (HUD buttons + tut, full pic group screen) in either the pause menu or in in-game triggers
	public void DestroySelf()
	{
		// Unity destroys children along with their parent. Moving the three borrowed objects back
		// first means Destroy(gameObject) removes them too. Without this they would stay behind
		// under the caller's transforms.
		_tutorialButtonsGroup.transform.parent = transform;
		_tutorialPicsGroup.transform.parent = transform;
		_newPowerGreyOutBoxGO.transform.parent = transform;
		Destroy( gameObject);
	}

	/// <summary>
	/// Browsing mode: maps the tapped skill to its group and shows only that group. An action with
	/// no case leaves goToActivate null, which hides every group.
	/// </summary>
	public void ButtonTutSelectionClicked(HeroAction heroAction)
	{
		GameObject goToActivate = null;
		switch( heroAction)
		{
		case HeroAction.FireBall:
			goToActivate = _tutorialGroupFireBall;
			break;
		case HeroAction.FireBallHold:
			goToActivate = _tutorialGroupFireBallHold;
			break;
		case HeroAction.FireWall:
			goToActivate = _tutorialGroupFireWall;
			break;
		case HeroAction.Hook:
			goToActivate = _tutorialGroupHook;
			break;
		case HeroAction.Leap:
			goToActivate = _tutorialGroupLeap;
			break;
		case HeroAction.CollossalMagicBlade:
			goToActivate = _tutorialGroupCMB;
			break;
		case HeroAction.Meteor:
			goToActivate = _tutorialGroupMeteor;
			break;
		case HeroAction.FrostNova:
			goToActivate = _tutorialGroupFrostNova;
			break;
		case HeroAction.Resurrection:
			goToActivate = _tutorialGroupResurrection;
			break;
		case HeroAction.SideStep:
			goToActivate = _tutorialGroupSideStep;
			break;
		case HeroAction.Teleport:
			goToActivate = _tutorialGroupTeleport;
			break;
		case HeroAction.MirrorImage:
			goToActivate = _tutorialGroupMirrorImage;
			break;
		case HeroAction.TeleportEvade:
			goToActivate = _tutorialGroupTeleportEvade;
			break;
		case HeroAction.EnergyBeam:
			goToActivate = _tutorialGroupEnergyBeam;
			break;
		case HeroAction.Regen:
			goToActivate = _tutorialGroupRegen;
			break;
		case HeroAction.MeteorStorm:
			goToActivate = _tutorialGroupMeteorStorm;
			break;
		case HeroAction.FireAura:
			goToActivate = _tutorialGroupBurnAura;
			break;
		case HeroAction.ColdAura:
			goToActivate = _tutorialGroupColdSlowAura;
			break;
		case HeroAction.LightningAura:
			goToActivate = _tutorialGroupLightningAura;
			break;
		case HeroAction.KnockBackImmunity:
			goToActivate = _tutorialGroupKnockBackImmunity;
			break;
		default:
			break;
		}
		CheckActivateDeactivateAll( goToActivate);
	}

	//pass in the GO reference [_tutorialGroupFireBall] to show the info for/activate this particular group of HUD buttons
	private void CheckActivateDeactivateAll( GameObject goToActivate)
	{
		// Every group is compared against the same target, so after this call the matching group
		// is the only one active.
		CheckActivateDeactivate( _tutorialGroupFireBall, goToActivate);
		CheckActivateDeactivate( _tutorialGroupFireBallHold, goToActivate);
		CheckActivateDeactivate( _tutorialGroupFireWall, goToActivate);
		CheckActivateDeactivate( _tutorialGroupHook, goToActivate);
		CheckActivateDeactivate( _tutorialGroupLeap, goToActivate);
		CheckActivateDeactivate( _tutorialGroupCMB, goToActivate);
		CheckActivateDeactivate( _tutorialGroupMeteor, goToActivate);
		CheckActivateDeactivate( _tutorialGroupFrostNova, goToActivate);
		CheckActivateDeactivate( _tutorialGroupResurrection, goToActivate);
		CheckActivateDeactivate( _tutorialGroupSideStep, goToActivate);
		CheckActivateDeactivate( _tutorialGroupTeleport, goToActivate);
		CheckActivateDeactivate( _tutorialGroupMirrorImage, goToActivate);
		CheckActivateDeactivate( _tutorialGroupTeleportEvade, goToActivate);
		CheckActivateDeactivate( _tutorialGroupEnergyBeam, goToActivate);
		CheckActivateDeactivate( _tutorialGroupRegen, goToActivate);
		CheckActivateDeactivate( _tutorialGroupMeteorStorm, goToActivate);
		CheckActivateDeactivate( _tutorialGroupBurnAura, goToActivate);
		CheckActivateDeactivate( _tutorialGroupColdSlowAura, goToActivate);
		CheckActivateDeactivate( _tutorialGroupLightningAura, goToActivate);
		CheckActivateDeactivate( _tutorialGroupTapToMove, goToActivate);
		CheckActivateDeactivate( _tutorialGroupPowerLevel, goToActivate);
		CheckActivateDeactivate(_tutorialGroupKnockBackImmunity, goToActivate);
	}

	private void CheckActivateDeactivate( GameObject goToCheck, GameObject goToCheckAgainst)
	{
		// Unity's reference equality: a group is active only if it is the very object passed in.
		if( goToCheck == goToCheckAgainst)
		{
			NGUITools.SetActive( goToCheck, true);
		}
		else
		{
			NGUITools.SetActive( goToCheck, false);
		}
	}

	//upon triggers, we need to hide the non-essential HUD buttons & grids
	void HideButtonGUI()
	{
		// Destroy is permanent. Once a trigger or new-power mode has run, this instance cannot
		// return to browsing. The null checks make a repeated call harmless once the earlier
		// Destroy has taken effect.
		if( _clippingInterceptorsGroup != null) {
			Destroy( _clippingInterceptorsGroup);
		}
		if( _buttonsGroup != null) {
			Destroy( _buttonsGroup);
		}
		if( _backGroundButton != null) {
			Destroy( _backGroundButton);
		}
		if( _scrollBar != null)
		{
			Destroy( _scrollBar.gameObject);
		}
	}

	/// <summary>
	/// Single-popup mode. The popup is recorded before the switch so that LerpAndShrinkToBotLeftCR
	/// can later hand it to GUIActivateDeactivateInGame. An unmapped popup logs a warning and
	/// leaves every group hidden. Only the trigger OK button is left visible among the mode
	/// controls.
	/// </summary>
	public void InitiateTutorialFromTriggerMode( TutorialPopup tutorialPopup) {
		HideButtonGUI();
		GameObject goToActivate = null;
		_popupLastShowing = tutorialPopup;
		switch( tutorialPopup) {
		case TutorialPopup.FireBallTap:
			goToActivate = _tutorialGroupFireBall;
			break;
		case TutorialPopup.FireBallHold:
			goToActivate = _tutorialGroupFireBallHold;
			break;
		case TutorialPopup.FireWall:
			goToActivate = _tutorialGroupFireWall;
			break;
		case TutorialPopup.Hook:
			goToActivate = _tutorialGroupHook;
			break;
		case TutorialPopup.Leap:
			goToActivate = _tutorialGroupLeap;
			break;
		case TutorialPopup.CollossalMagicBlade:
			goToActivate = _tutorialGroupCMB;
			break;
		case TutorialPopup.FrostNova:
			goToActivate = _tutorialGroupFrostNova;
			break;
		case TutorialPopup.Ressurect:
			goToActivate = _tutorialGroupResurrection;
			break;
		case TutorialPopup.ShieldBash:
			goToActivate = _tutorialGroupSideStep;
			break;
		case TutorialPopup.MirrorImage:
			goToActivate = _tutorialGroupMirrorImage;
			break;
		case TutorialPopup.TeleportEvade:
			goToActivate = _tutorialGroupTeleportEvade;
			break;
		case TutorialPopup.EnergyBeam:
			goToActivate = _tutorialGroupEnergyBeam;
			break;
		case TutorialPopup.Regen:
			goToActivate = _tutorialGroupRegen;
			break;
		case TutorialPopup.Meteor:
			goToActivate = _tutorialGroupMeteor;
			break;
		case TutorialPopup.Teleport:
			goToActivate = _tutorialGroupTeleport;
			break;
		case TutorialPopup.TapToMove:
			goToActivate = _tutorialGroupTapToMove;
			break;
		case TutorialPopup.PowerLevel:
			goToActivate = _tutorialGroupPowerLevel;
			break;
		default:
			Debug.LogWarning( "default tutorialPopup switch/case called, fix me!");
			break;
		}

		CheckActivateDeactivateAll( goToActivate);
		NGUITools.SetActive( _newPowerGreyOutBoxGO, false);
		NGUITools.SetActive( _newPowerOKButtonGO, false);
		NGUITools.SetActive( _tutorialFromTriggerOKButtonGO, true);
		NGUITools.SetActive( _newPowerLabelGO, false);
		NGUITools.SetActive( _pauseMenuControllerHelpGUIOKButton, false);
	}

	/// <summary>
	/// New-power mode: maps the gained power to its group, then turns on the grey-out box, the
	/// label and the new-power OK button, and hides the trigger OK button. There is no default
	/// case, so an unlisted power hides every group. PauseMenuController.Instance must exist,
	/// because its grey-out box is switched on too.
	/// </summary>
	public void InitiateNewPowerMode( HeroPower power) {
		HideButtonGUI();
		GameObject goToActivate = null;
		switch( power) {
		case HeroPower.FireWall:
			goToActivate = _tutorialGroupFireWall;
			break;
		case HeroPower.Hook:
			goToActivate = _tutorialGroupHook;
			break;
		case HeroPower.Leap:
			goToActivate = _tutorialGroupLeap;
			break;
		case HeroPower.CollossalMagicBlade:
			goToActivate = _tutorialGroupCMB;
			break;
		case HeroPower.FrostNova:
			goToActivate = _tutorialGroupFrostNova;
			break;
		case HeroPower.Resurrect:
			goToActivate = _tutorialGroupResurrection;
			break;
		case HeroPower.ShieldBash:
			goToActivate = _tutorialGroupSideStep;
			break;
		case HeroPower.MirrorImage:
			goToActivate = _tutorialGroupMirrorImage;
			break;
		case HeroPower.EnergyBeam:
			goToActivate = _tutorialGroupEnergyBeam;
			break;
		case HeroPower.MeteorStorm:
			goToActivate = _tutorialGroupMeteorStorm;
			break;
		case HeroPower.Regen:
			goToActivate = _tutorialGroupRegen;
			break;
		case HeroPower.TeleportEvade:
			goToActivate = _tutorialGroupTeleportEvade;
			break;
		case HeroPower.BurnAura:
			goToActivate = _tutorialGroupBurnAura;
			break;
		case HeroPower.ColdSlowAura:
			goToActivate = _tutorialGroupColdSlowAura;
			break;
		case HeroPower.LightningAura:
			goToActivate = _tutorialGroupLightningAura;
			break;
		case HeroPower.KBImmunity:
			goToActivate = _tutorialGroupKnockBackImmunity;
			break;
		}

		CheckActivateDeactivateAll( goToActivate);
		NGUITools.SetActive( _newPowerGreyOutBoxGO, true);
		NGUITools.SetActive( _tutorialFromTriggerOKButtonGO, false);
		NGUITools.SetActive( _newPowerOKButtonGO, true);
		NGUITools.SetActive( _newPowerLabelGO, true);
		PauseMenuController.Instance.SetActiveGreyOutBox( true);
	}

	/*end tutorial - also used for Minimise tutorial from triggers */
	public void LerpAndShrinkToBotLeft()
	{
		// The coroutine runs on this component and stops when this object is destroyed.
		StartCoroutine( LerpAndShrinkToBotLeftCR());
	}

	/// <summary>
	/// Moves the picture group in world space toward the minimise button's world position while
	/// scaling it to zero. With lerpSpeed 3 it takes about a third of a second. At 60 fps,
	/// deltaTime ≈ 0.0167 adds 0.05 a frame, so t reaches 1.0 after 20 frames. Vector3.Lerp clamps
	/// t to 1, so a last step that overshoots lands exactly on the target.
	/// </summary>
	IEnumerator LerpAndShrinkToBotLeftCR()
	{
		GUIActivateDeactivateInGame guiActivateDeactivateInGame = GUIActivateDeactivateInGame.Instance;
		// World position is used because the target comes from another object's hierarchy. Scale
		// is local because it shrinks toward zero relative to the group's parent.
		Vector3 initialPosition = _tutorialPicsGroup.transform.position;
		Vector3 lerpToPosition = guiActivateDeactivateInGame.HelpMinimizeButtonPosition;
		Vector3 initialScale = _tutorialPicsGroup.transform.localScale;
		float lerpSpeed = 3.0f;
		float cumulativeFloat = 0.0f;
		// The OK button is hidden before the first step, so it is not shown while the group
		// shrinks.
		NGUITools.SetActive( _tutorialFromTriggerOKButtonGO, false);
		while( this != null)
		{
			cumulativeFloat += Time.deltaTime * lerpSpeed;
			_tutorialPicsGroup.transform.position = Vector3.Lerp( initialPosition, lerpToPosition, cumulativeFloat);
			_tutorialPicsGroup.transform.localScale = Vector3.Lerp( initialScale, Vector3.zero, cumulativeFloat);
			// The break comes after the frame's position and scale are applied, so the final frame
			// shows the group fully at the target at zero scale.
			if( cumulativeFloat >= 1.0f)	break;
			yield return null;
			// The object may be destroyed while the coroutine is suspended. Unity's overloaded
			// null check ends the coroutine before anything further is touched.
			if( this == null)	yield break;
		}
		//upon finishing lerp + scale down, pass the reference to the tutorial back, and show the button as minimised
		guiActivateDeactivateInGame.BringUpButtonHelpMinimized( _popupLastShowing);
		// Comes last, because it destroys this object and the coroutine with it.
		DestroySelf();
	}
	#endregion
}
