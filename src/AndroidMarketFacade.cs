using UnityEngine;

/// <summary>
/// Opens a store page of the Android market (or of the Amazon store in that build).
/// </summary>
public class AndroidMarketFacade
{
	public static void OpenAndroidMarket(string url)
	{
		Application.OpenURL(url);
	}
}
