/*
 * Holds one active heal: the constructor stores healer, target and buffs controller, then has the
 * controller apply a heal buff and keeps it, so EndHealing can later destroy that buff.
 */
using UnityEngine;

public class SpellControlHeal
{
	#region private variables
	private ICanHeal _healer = null;
	private IHealable _iHealable = null;
	private BuffsController _buffsController = null;
	private BuffHeal _buffHeal = null;
	#endregion

	public SpellControlHeal(ICanHeal healer, IHealable iHealable, BuffsController buffsController)
	{
		_healer = healer;
		_iHealable = iHealable;
		_buffsController = buffsController;
		Initialize();
	}
	
	private void Initialize()
	{
		_buffHeal = _buffsController.ApplyHealBuff(_healer, _iHealable);
	}
	
	#region public methods
	public void EndHealing()
	{
		_buffHeal.DestroySelf();
	}
	#endregion

	#region public properties
	public ICanHeal Healer
	{
		get{return _healer;}
	}
	#endregion
}
