using UnityEngine;

// The start menu's link to Google Play Game Services (through PlayGameServices); may be absent from a scene.
public class GooglePlayGameServicesHandler : MonoBehaviour
{
	/// <summary>
	/// Found lazily and kept; null when no handler is in the scene, so callers must check.
	/// </summary>
	private static GooglePlayGameServicesHandler _instance;
	public static GooglePlayGameServicesHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GooglePlayGameServicesHandler)) as GooglePlayGameServicesHandler;
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		// Cleared so that the next scene's lookup finds its own handler instead of a destroyed
		// one.
		_instance = null;
	}

	public bool IsAuthenticated()
	{
		return PlayGameServices.isSignedIn();
	}

	public void SignOut()
	{
		PlayGameServices.signOut();
	}

	// The game keeps its data in PlayerPrefs only (AccountManager): no cloud copy is ever written, so there is
	// nothing in the cloud to delete.
	public void ResetCloudData()
	{
		Debug.Log("GooglePlayGameServicesHandler: ResetCloudData, " + (IsAuthenticated() ? "no cloud data kept" : "not signed in") + ": nothing to delete");
	}
}
