// Stand-in for Apple's Game Center, written for this project from the game's calls (through GameCenterHandler).
// No player is signed in: showAchievements is recorded in GameCenter.Requests and shows nothing.
using System.Collections.Generic;
using UnityEngine;

public static class GameCenter
{
	public static readonly List<string> Requests = new List<string>();

	public static void showAchievements()
	{
		Requests.Add("showAchievements");
		Debug.Log("GameCenter: showAchievements asked, no player signed in: nothing shown");
	}
}
