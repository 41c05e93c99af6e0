// Stand-in for the Facebook and Twitter sharing plug-ins (a status message, or a picture with a message), written
// for this project from the game's calls (through SNSHandler). Nobody is signed in to either network: each post is
// recorded in the network's Requests (message, picture path) and answered as a signed-out service does: false,
// nothing posted.
using System.Collections.Generic;
using UnityEngine;

public class SocialPostRequest
{
	public string message;
	public string picturePath;
}

public static class Facebook
{
	public static readonly List<SocialPostRequest> Requests = new List<SocialPostRequest>();

	public static bool post(string message, string picturePath = null)
	{
		return SocialStandIn.Post("Facebook", Requests, message, picturePath);
	}
}

public static class Twitter
{
	public static readonly List<SocialPostRequest> Requests = new List<SocialPostRequest>();

	public static bool post(string message, string picturePath = null)
	{
		return SocialStandIn.Post("Twitter", Requests, message, picturePath);
	}
}

static class SocialStandIn
{
	internal static bool Post(string network, List<SocialPostRequest> requests, string message, string picturePath)
	{
		requests.Add(new SocialPostRequest { message = message, picturePath = picturePath });
		Debug.Log(network + ": post asked (" + message + (picturePath != null ? ", " + picturePath : "") + "), not signed in: not posted");
		return false;
	}
}
