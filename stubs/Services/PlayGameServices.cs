// Stand-in for Prime31's Google Play Game Services plug-in (PlayGameServices, GPGManager), written for
// this project from the game's calls. Offline: authenticate() fails with "offline", nobody is signed in,
// and the show* calls are only recorded in PlayGameServices.Requests. Only a test's own call,
// PlayGameServices.SignInForTest(name), signs a player in.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GPGPlayerInfo
{
	public string name;
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void RaiseAuthenticationSucceeded(string playerId) { authenticationSucceededEvent?.Invoke(playerId); }
	internal static void RaiseAuthenticationFailed(string error) { authenticationFailedEvent?.Invoke(error); }
}

public static class PlayGameServices
{
	public static readonly List<string> Requests = new List<string>();
	static string _playerName;
	static bool _debugLog;

	public static void enableDebugLog(bool shouldEnable) { _debugLog = shouldEnable; }

	public static void authenticate()
	{
		Requests.Add("authenticate");
		if (_debugLog) Debug.Log("PlayGameServices: authenticate (offline)");
		GPGManager.RaiseAuthenticationFailed("offline");
	}

	public static bool isSignedIn() { return _playerName != null; }

	public static GPGPlayerInfo getLocalPlayerInfo() { return new GPGPlayerInfo { name = _playerName ?? "" }; }

	public static void showAchievements() { Requests.Add("showAchievements"); }
	public static void showLeaderboards() { Requests.Add("showLeaderboards"); }

	public static void signOut() { Requests.Add("signOut"); _playerName = null; }

	// The test's part: signs playerName in and raises authenticationSucceededEvent with it.
	public static void SignInForTest(string playerName)
	{
		_playerName = playerName ?? "";
		GPGManager.RaiseAuthenticationSucceeded(_playerName);
	}
}
