using UnityEngine;

/// <summary>
/// Per power level.
/// - holds many floats in an array
///   - index correspoqnds to PowerLevel e.g. index 7 == powerLevel 7
/// - monsters have one of theses to base their MaxHp, MaxFieldOfView, etc. 
/// </summary>
[System.Serializable]
public class PerPowerLevel
{
	//----------
	// FIELDS
	//----------
	[SerializeField]
	private float[] _floatArr;

	//----------
	// INIT
	//----------
	public PerPowerLevel ()
	{
		_floatArr = new float[0];
	}
	
	//------------------
	// PUBLIC PROPERTIES
	//------------------
	public float[] FloatArr
	{
		set { _floatArr = value;}
		get 
		{
			// Serialized data or the setter can leave this null, so an empty array is substituted
			// and callers never get null.
			if (_floatArr == null)
			{
				_floatArr =  new float[0];
			}
			return _floatArr;
		}
	}
}
