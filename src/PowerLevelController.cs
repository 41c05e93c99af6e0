using UnityEngine;

// The power an actor needs to reach each power level (GlobalSettings hands the thresholds over).
public class PowerLevelController : MonoBehaviour
{
	private float[] _powerNeededForLevelArr = new float[0];

	private static PowerLevelController _instance;
	public static PowerLevelController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(PowerLevelController)) as PowerLevelController;
				if (_instance == null)
				{
					GameObject go = new GameObject("_PowerLevelController");
					_instance = go.AddComponent<PowerLevelController>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	// Entry i is the power needed for power level i (ascending; level 0 needs none).
	public void SetPowerNeededForLevelArr(float[] powerNeededForLevelArr)
	{
		_powerNeededForLevelArr = powerNeededForLevelArr != null ? powerNeededForLevelArr : new float[0];
	}

	// The power level an actor with this much power has: the highest one whose power it has reached.
	public int GetPowerLevelForPower(float power)
	{
		int powerLevel = 0;
		// Stops at the last entry, so power past the final threshold stays at the top level, and
		// an empty or one-entry array always gives 0. E.g. {0, 10, 25} with power 12 gives level
		// 1.
		while (powerLevel + 1 < _powerNeededForLevelArr.Length && power >= _powerNeededForLevelArr[powerLevel + 1])
		{
			powerLevel++;
		}
		return powerLevel;
	}
}
