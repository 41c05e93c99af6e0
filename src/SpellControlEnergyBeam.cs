/*
 * Wraps one energy beam: the constructor spawns the beam prefab at the pack's cast position facing
 * the caster's rotation, assigns the data pack and initializes it, and TerminateBeam later
 * destroys that same beam.
 */
using UnityEngine;

public class SpellControlEnergyBeam
{
	#region private variables
	private GameObject _energyBeamGO = null;
	private EnergyBeam _energyBeam = null;
	#endregion

	public SpellControlEnergyBeam(DataPackEnergyBeam dataPackEnergyBeam)
	{
		_energyBeamGO = GameObject.Instantiate(dataPackEnergyBeam.EnergyBeamPrefab, dataPackEnergyBeam.CastFromPosition, dataPackEnergyBeam.ICanCastSpells.Transform.rotation) as GameObject;
		_energyBeam = _energyBeamGO.GetComponent<EnergyBeam>();
		_energyBeam.DataPackEnergyBeam = dataPackEnergyBeam;
		_energyBeam.Initialize();
	}
		
	#region public method
	public void TerminateBeam()
	{
		_energyBeam.DestroySelf();
	}
	#endregion

	#region public properties
	public EnergyBeam EnergyBeam
	{
		get{return _energyBeam;}
	}
	#endregion
}
