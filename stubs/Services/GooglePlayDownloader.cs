// Stand-in for Google's OBB (APK expansion file) downloader plug-in, written for this project from the
// game's calls: FetchOBB is counted in FetchCount and logged; no expansion file ever arrives.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static int FetchCount;

	public static void FetchOBB()
	{
		FetchCount++;
		Debug.Log("GooglePlayDownloader: FetchOBB requested (" + FetchCount + "), no expansion file will arrive");
	}
}
