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

	// Entry i is the power at which power level i becomes power level i + 1 (ascending).
	public void SetPowerNeededForLevelArr(float[] powerNeededForLevelArr)
	{
		_powerNeededForLevelArr = powerNeededForLevelArr != null ? powerNeededForLevelArr : new float[0];
	}

	// The power level an actor with this much power has: the number of thresholds it has reached.
	public int GetPowerLevelForPower(float power)
	{
		int powerLevel = 0;
		while (powerLevel < _powerNeededForLevelArr.Length && power >= _powerNeededForLevelArr[powerLevel])
		{
			powerLevel++;
		}
		return powerLevel;
	}
}
