/*
 * Shows one of three alert panels under a given parent. The first is a localized message that
 * waits and then fades out on its own. The second is a not-enough-money message. The third is a
 * buy-power-boosts panel whose diamond option is greyed out when funds fall short. Each Initiate
 * method reparents and resets the transform through Initialize, turns its own group on and turns
 * the other two off. When the game is paused, the fading path runs time at 0.01 so the fade can
 * play, and marks this alert as holding that pause; on finishing or on OK, time returns to 0 only
 * once no alert still holds it.
 */
using UnityEngine;
using System.Collections;

public class GenericAlertGroup : MonoBehaviour {
		
		/******DATA MEMBERS (ALPHABETICAL)******/
		
		[SerializeField]
		private UILabel _labelGeneric;
		[SerializeField]
		private UILocalize _labelGenericLocalize;
		[SerializeField]
		private UILabel _labelNotEnoughMoney;
		[SerializeField]
		private UISlicedSprite _greyOutBox;
		[SerializeField]
		private UISprite _backPanel;
		[SerializeField]
		private GameObject _notEnoughMoneyGroup;
		[SerializeField]
		private GameObject _genericGroup;
		[SerializeField]
		private GameObject _buyPowerBoostsGroup;
		[SerializeField]
		private ColliderOffGreyOut _buyPowerBoostsWithDiamondsColliderOffGreyOut;
		
		
		/// <summary>
		/// Captured in Awake so each fade frame lerps from the box's starting alpha instead of
		/// compounding on the previous frame's value.
		/// </summary>
		private Color _originalGreyOutBoxColor;
		private ItemHandler _itemHandler;
		private bool _holdsPause; //fading in a paused game, at the time scale of 0.01

		[SerializeField]
		private float _delayBeforeFade = 1.0f;
		[SerializeField]
		private float _fadeOutSpeed = 2.0f;
		
		
		/******METHODS******/
	
		private void Awake(){
				_originalGreyOutBoxColor = _greyOutBox.color;
		}//Awake
	
		public void InitiateGenericAlertGroup(string labelText, Transform parent){
				Initialize(parent);
				// Replaces the z of -15 that Initialize just set.
				transform.localPosition = new Vector3(0,0,-80);
						
				_labelGeneric.text = labelText;
				// The text doubles as the localization key, and Localize runs before
				// ResizeBackGroundPanel so the backdrop is sized from the localized label.
				_labelGenericLocalize.key = labelText;
				_labelGenericLocalize.Localize();
				ResizeBackGroundPanel(_labelGeneric);
				
				NGUITools.SetActive(_genericGroup, true);
				NGUITools.SetActive(_notEnoughMoneyGroup, false);
				NGUITools.SetActive(_buyPowerBoostsGroup, false);
				
				StartCoroutine(DelayThenFadeOutCR());
		}//InitiateGenericAlertGroup
		
		private void ResizeBackGroundPanel(UILabel label){
				// Example: relativeSize (4,1) at scale 20 gives 80+50=130 and 20+60=80, doubled to
				// a back panel scale of (260,160,0).
				float newWidth = label.relativeSize.x * label.transform.localScale.x;
				newWidth += 50; //add padding
				float newHeight = label.relativeSize.y * label.transform.localScale.y;
				newHeight += 60; //add padding
				
				newWidth *= 2; //extra widening
				newHeight *= 2; //extra heightening
				
				_backPanel.transform.localScale = new Vector3(newWidth, newHeight, 0);
		}//ResizeBackGroundPanel

		public void InitiateNotEnoughMoneyAlertGroup(string labelText, Transform parent){
				Initialize(parent);
				transform.localPosition = new Vector3(0,0,-80);
				_labelNotEnoughMoney.text = labelText;
				NGUITools.SetActive(_notEnoughMoneyGroup, true);
				NGUITools.SetActive(_genericGroup, false);
				NGUITools.SetActive(_buyPowerBoostsGroup, false);
		}//InitiateNotEnoughMoneyAlert
		
		/// <summary>
		/// Starts no fade coroutine, so unlike the generic alert this panel has no timed removal.
		/// </summary>
		public void InitiateBuyPowerBoostsAlertGroup(Transform parent){
				Initialize(parent);
				NGUITools.SetActive(_buyPowerBoostsGroup, true);
				NGUITools.SetActive(_genericGroup, false);
				NGUITools.SetActive(_notEnoughMoneyGroup, false);
				
				if(_itemHandler == null){
					_itemHandler = ItemHandler.Instance;
				}//if
				
				if(!_itemHandler.CheckEnoughFundsToBuyPowerBoosts()){
					_buyPowerBoostsWithDiamondsColliderOffGreyOut.ColliderOffGrey();
				}//if
				else{
					_buyPowerBoostsWithDiamondsColliderOffGreyOut.ColliderOnColor();
				}//else
				
		}//InitiateBuyPowerBoostsAlertGroup
		
		private void Initialize(Transform parent){
				transform.parent = parent;
				
				transform.localScale = Vector3.one;
				transform.localPosition = new Vector3(0,0,-15);
		}//Initialize
	
		private IEnumerator DelayThenFadeOutCR(){
				float cumulativeFraction = 0.0f;
				
				// WaitForSeconds runs on scaled time, so at 0.01 a wait of _delayBeforeFade/100
				// lasts about _delayBeforeFade real seconds: the default 1.0 waits 0.01 scaled
				// seconds, about 1 real second.
				if(Time.timeScale == 0.0f || Time.timeScale == 0.01f){ //paused, or another alert fades in a paused game
					_holdsPause = true;
					Time.timeScale = 0.01f;
					yield return new WaitForSeconds(_delayBeforeFade/100);
					// Unity's overloaded equality makes a destroyed component compare equal to
					// null, which ends the coroutine before it touches destroyed widgets.
					if(this == null){ //NGUITools.Destroy may be called before delay finishes
						yield break;
					}//if
				}//if
				else{
					while(cumulativeFraction < _delayBeforeFade){
							cumulativeFraction += Time.deltaTime;
							
							yield return null;
							if(this == null){ //NGUITools.Destroy may be called before delay finishes
								yield break;
							}//if
					}//while  
				}//else
				
				cumulativeFraction = 0.0f;
				while(cumulativeFraction < 1f){
						
						// The factor of 100 offsets the 0.01 time scale, so in both branches the
						// fade lasts about 1/_fadeOutSpeed real seconds, 0.5 s at the default of
						// 2; the scale is re-checked every frame.
						if(Time.timeScale == 0.01f){
							cumulativeFraction += Time.deltaTime * _fadeOutSpeed * 100;
						}//if
						else{
							cumulativeFraction += Time.deltaTime * _fadeOutSpeed;
						}//else
						
						// Lerp clamps its parameter, so overshooting 1 on the last frame still
						// gives alpha 0.
						float lerpFloat = Mathf.Lerp(1,0,cumulativeFraction);
						
						Color currentColor = _labelGeneric.color;
						currentColor.a = lerpFloat;
						_labelGeneric.color = currentColor;
						
						// The back panel takes the label's RGB as well as the faded alpha.
						_backPanel.color = currentColor;
						
						lerpFloat = Mathf.Lerp(_originalGreyOutBoxColor.a,0,cumulativeFraction);
						
						currentColor = _originalGreyOutBoxColor;
						currentColor.a = lerpFloat;
						_greyOutBox.color = currentColor;
						
						yield return null;
						if(this == null){ //NGUITools.Destroy may be called before fade finishes
							yield break;
						}//if
				}//while
				
				// Cleared before the check so NoAlertHoldsPause does not count this alert itself.
				_holdsPause = false;
				// Only a scale still at 0.01 is returned to 0; any other scale set meanwhile is
				// left as it is.
				if(Time.timeScale == 0.01f && NoAlertHoldsPause()){
					Time.timeScale = 0.0f;
				}//if
				
				Destroy(gameObject);
				
		}//DelayThenFadeOutCR
		
		public void OKClicked(){
				_holdsPause = false;
				if(Time.timeScale == 0.01f && NoAlertHoldsPause()){ //closed before its fade ended: the paused game stays paused
					Time.timeScale = 0.0f;
				}//if
				Destroy(gameObject);
		}//OKClicked
		
		/// <summary>
		/// True when no active GenericAlertGroup has _holdsPause set, including when none exists.
		/// </summary>
		private bool NoAlertHoldsPause(){
				foreach(GenericAlertGroup alert in FindObjectsOfType(typeof(GenericAlertGroup))){
						if(alert._holdsPause){
							return false;
						}//if
				}//foreach
				return true;
		}//NoAlertHoldsPause
	
}//class GenericAlertGroup
