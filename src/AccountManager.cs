using System;
using UnityEngine;
using System.Linq;
using System.Collections;

/// <summary>
/// Account manager. A PlayerPrefs interface that decides which key/value pairs are saved to and loaded from player prefs.
/// </summary>
public static class AccountManager
{
	// Make sure to update this version every time any PlayerPrefs key is removed or altered! DO NOT REUSE KEYS!
	static float CURRENT_VERSION = 0.04f;

	static Hashtable _bufferHT = new Hashtable();

	/// <summary>
	/// Initializes this instance. Checks to see if the game is setup with the proper values
	/// and resets values if not. Otherwise, carries on.
	/// </summary>
	public static void Initialize(bool force)
	{
		float version = GetKeyFloatNoBuffer( "Version", -1 );

		// CAREFUL! Reinitialize if something has gone wrong, or if a key is renamed/removed!!!
		if (force || (version != -1 && version < CURRENT_VERSION))
		{
			if (force)
			{
				Debug.Log("Initialize forced, remove all data (local and cloud)");
			}
			else
			{
	            Debug.Log("Initialize version mismatch, remove all data (local and cloud)");
	        }

			AccountManager.SavePurchases();

        	// delete local cache
	        PlayerPrefs.DeleteAll();

        	// delete cloud cache
            GooglePlayGameServicesHandler googlePlayGameServicesHandler = GooglePlayGameServicesHandler.Instance;
			if (googlePlayGameServicesHandler != null)
			{
				googlePlayGameServicesHandler.ResetCloudData();
			}

        	// clear buffer
			_bufferHT.Clear();

			AccountManager.LoadPurchases();

			Debug.Log("saving version: " + CURRENT_VERSION.ToString());
			SetKeyFloat("Version", CURRENT_VERSION);
		}
		else if (version == -1)
		{
			// a fresh install: nothing to reset, its version is saved
			SetKeyFloat("Version", CURRENT_VERSION);
		}

		Debug.Log("retrieved version: " + version.ToString());
		Debug.Log("currentVersion: " + CURRENT_VERSION.ToString());
	}

	//
	// Strings
	//

	public static string GetKeyStringPlayerPrefs( string key, string defaultString )
	{
		return PlayerPrefs.GetString( key, defaultString );
	}

	public static string GetKeyString( string key, string defaultString )
	{
		return PlayerPrefs.GetString( key, defaultString );
	}

	public static void SetKeyString( string key, string valueString )
	{
		PlayerPrefs.SetString( key, valueString );
	}

	public static int GetKeyInt( string key, int defaultInt )
	{
		return PlayerPrefs.GetInt( key, defaultInt );
	}

	public static void SetKeyInt( string key, int valueInt )
	{
		PlayerPrefs.SetInt( key, valueInt );
	}

    // overloaded, no localOnly flag implies synchronizable (default false)
    public static float GetKeyFloat(string key, float defaultFloat)
    {
        return GetKeyFloat(key, defaultFloat, false);
    }

	public static float GetKeyFloat( string key, float defaultFloat, bool localOnly)
	{
		return PlayerPrefs.GetFloat(key, defaultFloat);
	}

    private static float GetKeyFloatNoBuffer( string key, float defaultFloat )
    {
        return PlayerPrefs.GetFloat( key, defaultFloat );
    }

    // overloaded, no localOnly flag implies synchronizable (default false)
    public static void SetKeyFloat(string key, float valueFloat)
    {
        SetKeyFloat(key, valueFloat, false);
    }

    public static void SetKeyFloat(string key, float valueFloat, bool localOnly)
	{
		PlayerPrefs.SetFloat( key, valueFloat );
	}

	public static void SavePurchases()
	{
		
	}

	public static void LoadPurchases()
	{
		
	}

	public static CloudChoice GetCloudChoice()
	{
        return (CloudChoice)PlayerPrefs.GetInt("CloudChoice", 0);
    }

	public static void SetCloudChoice(CloudChoice cloudChoice)
	{
        PlayerPrefs.SetInt("CloudChoice", Convert.ToInt32(cloudChoice));
	}

    private static bool UsingCloud()
    {
		if (GetCloudChoice() == CloudChoice.Yes)
		{
	        return true;
		}
		return false;
	}
}
