using UnityEngine;

// Reads the player's touches as the hero's actions: how far a drag must go across the screen to be a
// fire wall, and which gestures the hero's items have made available.
public class TouchInterpreter : MonoBehaviour
{
	private float _fireWallScreenThreshold = 500f;

	private static TouchInterpreter _instance;
	public static TouchInterpreter Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TouchInterpreter)) as TouchInterpreter;
				if (_instance == null)
				{
					GameObject go = new GameObject("_TouchInterpreter");
					_instance = go.AddComponent<TouchInterpreter>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	public float FireWallScreenThreshold
	{
		get { return _fireWallScreenThreshold; }
		set { _fireWallScreenThreshold = value; }
	}

	public bool HeroCanCMB { get; set; }
	public bool HeroCanHook { get; set; }
	public bool HeroCanLeap { get; set; }
	public bool HeroCanMirrorImage { get; set; }
}
