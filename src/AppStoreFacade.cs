using UnityEngine;

/// <summary>
/// Opens a page of the iPhone App Store.
/// </summary>
public class AppStoreFacade
{
	public static void OpenAppStore(string url)
	{
		Application.OpenURL(url);
	}
}
