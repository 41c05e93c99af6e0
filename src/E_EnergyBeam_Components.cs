using UnityEngine;

/// <summary>
/// Lets EnergyBeam find its art; EffectsController adds blank children where these are unset.
/// </summary>
public class E_EnergyBeam_Components : MonoBehaviour {

	// The beam art, scaled along its local x by the beam's length.
	[SerializeField]
	private GameObject _beamOffset;

	// The art at the beam's far end; carries an E_Control_ParticleEmitControl.
	[SerializeField]
	private GameObject _beamEnd;

	public GameObject BeamOffset
	{
		get { return _beamOffset; }
		set { _beamOffset = value; }
	}

	public GameObject BeamEnd
	{
		get { return _beamEnd; }
		set { _beamEnd = value; }
	}
}
