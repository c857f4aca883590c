// Stands in for the Twitter and Facebook sign-in plug-ins: LogIn signs the user in at once, and a
// post is sent (told to the host) only for a signed-in user while the device is online.
using UnityEngine;

public class SocialNetworks
{
	public const int TWITTER = 0;
	public const int FACEBOOK = 1;

	private static bool[] loggedIn = new bool[2];

	// A fresh start of the app has nobody signed in.
	public static void InitSocialNetwork(int network)
	{
		loggedIn[network] = false;
	}

	public static void LogIn(int network)
	{
		loggedIn[network] = true;
		Engine.Events.Add((network == TWITTER ? "twitter" : "facebook") + " login");
	}

	public static bool IsUserLoggedIn(int network)
	{
		return loggedIn[network];
	}

	public static bool PostTwitterMessage(string text)
	{
		if (!CanPost(TWITTER))
			return false;
		Engine.Events.Add("twitter post: " + text);
		return true;
	}

	public static bool PostFacebookMessage(string link, string caption, string picture, string description)
	{
		if (!CanPost(FACEBOOK))
			return false;
		Engine.Events.Add("facebook post: " + description + " " + caption + " " + link);
		return true;
	}

	private static bool CanPost(int network)
	{
		return loggedIn[network] && Application.internetReachability != NetworkReachability.NotReachable;
	}
}
