// Stand-in for the social-network plugin (Facebook and Twitter posting). No network: a post is
// printed as the service would receive it.
using UnityEngine;

public static class SocialManager
{
	public static void PostFeedFaceBook(string title, string message, string imageId)
	{
		Debug.Log("[facebook] " + title + ": " + message + " (" + imageId + ")");
	}

	public static void PostFeedTwitter(string message)
	{
		Debug.Log("[twitter] " + message);
	}
}
