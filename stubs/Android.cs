// Stands in for the Android alert/review plug-in and the Android ad plug-in: an alert waits for
// the host to answer it, a review prompt is recorded, the banner keeps its state. No ad is fetched.
using System;
using UnityEngine;

public class EtceteraAndroid
{
	// The open alert as "title [positive/negative]", null when none is open; tests read it.
	public static string openAlert;
	static string[] alertButtons;
	// The last review prompt's title, null before any.
	public static string reviewPrompt;

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		openAlert = title + " [" + positiveButton + "/" + negativeButton + "]";
		alertButtons = new[] { positiveButton, negativeButton };
		Engine.Events.Add("alert: " + openAlert);
	}

	// Host-facing: the player presses a button of the open alert; with none open, or with a name
	// that is not one of its buttons, there is nothing to press.
	public static void AnswerAlert(string button)
	{
		if (openAlert == null || Array.IndexOf(alertButtons, button) < 0)
			return;
		openAlert = null;
		Engine.Events.Add("alert answered: " + button);
		EtceteraAndroidManager.RaiseAlertButtonClicked(button);
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, string appId)
	{
		reviewPrompt = title;
		Engine.Events.Add("review prompt: " + title);
	}
}

public class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	// Only the declaring class may raise an event, so AnswerAlert comes through here.
	internal static void RaiseAlertButtonClicked(string button)
	{
		if (alertButtonClickedEvent != null)
			alertButtonClickedEvent(button);
	}
}

public enum AdMobAndroidAd { phone_320x50 }

public class AdMobAndroid
{
	// The banner: null before createBanner, then "created", "shown" or "hidden"; tests read it.
	public static string bannerState;

	// A new ad session has no banner yet.
	public static void init(string publisherId)
	{
		bannerState = null;
	}

	// A high-density phone, the kind the game's banner offsets were worked out for.
	public static float getScreenDensity()
	{
		return 1.5f;
	}

	public static void createBanner(AdMobAndroidAd type, float xPos, float yPos)
	{
		bannerState = "created";
		Engine.Events.Add("banner created at " + xPos + ", " + yPos);
	}

	public static void hideBanner(bool shouldHide)
	{
		string newState = shouldHide ? "hidden" : "shown";
		if (newState == bannerState)
			return;
		bannerState = newState;
		Engine.Events.Add("banner " + newState);
	}
}
