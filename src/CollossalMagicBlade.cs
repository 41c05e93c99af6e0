/*
 * A spell that swings a box-collider blade through a 90 degree arc, knocking back and damaging
 * what it touches. Initialize copies the settings from the data pack and parents the blade under a
 * new pivot object at the cast location, facing the cast direction. It then sizes the collider and
 * calls SwingBlade. Update waits out an initial delay, then rotates the pivot about its local x
 * axis at a constant rate. After the swing time it calls ResetBlade, which disables the collider
 * and leaves the blade dormant until SwingBlade runs again. DestroySelf destroys the pivot and the
 * blade parented to it.
 */
using UnityEngine;
using System.Collections;

public class CollossalMagicBlade : SpellGeneric
{
	private DataPackCollossalMagicBlade _dataPackCollossalMagicBlade;
	private float _length;
	private float _width;
	private float _knockBackPower;
	private float _swingTime;
	private bool _hasKnockBack;
	private bool _swingStarted;
	private GameObject parentGO;
	private float _swingTimeTracker;
	private float _totalRotation = 90;
	private float _anglePerSecond;
	private EffectsController _effectsController;
	private float _swingSoundDelay = 1.1f;
	private float _initialSwingDelay = 1.15f;
	private float _hitSoundDelay = 1.2f;
	bool _dormant;
	
	public DataPackCollossalMagicBlade DataPackCollossalMagicBlade
	{
		set
		{
			_dataPackCollossalMagicBlade = value;
		}
	}
	
	public override void Initialize()
	{
		_dataPackGeneric = _dataPackCollossalMagicBlade;
		_length = _dataPackCollossalMagicBlade.Length;
		_width = _dataPackCollossalMagicBlade.Width;
		_knockBackPower = _dataPackCollossalMagicBlade.KnockBackPower;
		_swingTime = _dataPackCollossalMagicBlade.SwingTime;
		_hasKnockBack = _dataPackCollossalMagicBlade.HasKnockBack;
		
		base.Initialize();
		
		// The pivot sits at the cast location; rotating the pivot rather than the blade sweeps the
		// blade around that point.
		parentGO = new GameObject("parentGO");
		parentGO.transform.position = _dataPackCollossalMagicBlade.Location;
		this.transform.position = _dataPackCollossalMagicBlade.Location;
		
		this.transform.parent = parentGO.transform;
		parentGO.transform.LookAt(_dataPackCollossalMagicBlade.Location + _dataPackCollossalMagicBlade.Direction, Vector3.up);
		this.transform.LookAt(_dataPackCollossalMagicBlade.Location + _dataPackCollossalMagicBlade.Direction, Vector3.up);
		
		Vector3 tempSize = Vector3.one;
		tempSize.y = _length;
		tempSize.x = _width;
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		if (boxCollider != null)
		{
			boxCollider.size = tempSize;
			Vector3 tempCenter = boxCollider.center;
			// Shifting the centre by half the length makes the box extend outward from the pivot
			// along local y; for example, a length of 6 moves the centre up 3, so the box spans 0
			// to 6 from the old centre.
			tempCenter.y += _length /2;
			boxCollider.center = tempCenter;
		}
		
		// Spreads the arc over the swing time; for example, a 0.5 s swing gives 180 degrees per
		// second, which covers 90 degrees in that time.
		_anglePerSecond = _totalRotation/_swingTime;
		_effectsController = EffectsController.Instance;
		_soundsController = SoundsController.Instance;
		SwingBlade();
	}
	private IEnumerator DelayThenSwingSound()
	{
		yield return new WaitForSeconds(_swingSoundDelay);
		if (this == null)
		{
			yield break;
		}
		_soundsController.CreateSoundCMBSwing(this.transform.position);
	}
	private IEnumerator DelayThenHitSound()
	{
		yield return new WaitForSeconds(_hitSoundDelay);
		if (this == null)
		{
			yield break;
		}
		_soundsController.CreateSoundCMBHit(this.transform.position);
	}
	
	private void Update()
	{
		if (_dormant)
		{
			return;
		}
		_swingTimeTracker += Time.deltaTime;
		// Rotation begins only after the initial delay. _swingStarted also gates OnTriggerEnter,
		// so nothing is hit before the blade moves.
		if (_swingTimeTracker > _initialSwingDelay)
		{
			_swingStarted = true;
			parentGO.transform.Rotate(new Vector3(_anglePerSecond * Time.deltaTime, 0, 0));
			
		}
		// Frame steps can carry the rotation slightly past 90 degrees; ResetBlade's LookAt returns
		// the pivot to its starting orientation.
		if (_swingTimeTracker >= _swingTime + _initialSwingDelay)
		{
			ResetBlade();
		}

	}
	
	public void DestroySelf()
	{
		Destroy(parentGO);
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if (!_swingStarted)
		{
			return;
		}
		ColliderInfo colliderInfo = new ColliderInfo(collider);
		
		// Ignores friendly actors, corpses and the caster itself.
		if ((colliderInfo.Actor != null && IsFriendlyActorOrCorpse(colliderInfo.Actor)) || colliderInfo.Actor == _iCanCastSpells)
		{
			return;
		}
		if (colliderInfo.IKnockBackable != null && _hasKnockBack)
		{
			Vector3 blockSource = this.transform.position;
			// The knockback origin takes the target's feet height rather than the blade's, while
			// keeping the blade's horizontal position.
			blockSource.y = colliderInfo.IKnockBackable.GetFeetPosition().y;
			colliderInfo.IKnockBackable.GetKnockedBack(blockSource, _knockBackPower, 2, null);
		}
		if (colliderInfo.ITakeDamage != null)
		{
			colliderInfo.ITakeDamage.TakeDamage(_iCanGainLosePower, _totalDamage, _damageType, _iCanGetAScore, parentGO.transform.position);
		}
	}
	
	public void ResetBlade()
	{
		_swingTimeTracker = 0.0f;
		parentGO.transform.LookAt(_dataPackCollossalMagicBlade.Location + _dataPackCollossalMagicBlade.Direction, Vector3.up);
		this.collider.enabled = false;
		_dormant = true;
	}
	public void SwingBlade()
	{
		
		GameObject effect = _effectsController.CreateEffectCollossalMagicBlade();
		effect.transform.position = this.transform.position + new Vector3(0, 1, 0);
		effect.transform.rotation = this.transform.rotation;
		_swingStarted = false;
		StartCoroutine(DelayThenSwingSound());
		StartCoroutine(DelayThenHitSound());
		this.collider.enabled = true;
		_dormant = false;
	}
}
