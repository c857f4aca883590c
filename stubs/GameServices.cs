// Stands in for the phones' game services (one on Android, one on iPhone): it signs a local
// player in and tells the host what it is sent.
using UnityEngine;

public class GameService
{
	private string kind;

	public GameService(string kind)
	{
		this.kind = kind;
		Engine.Events.Add(kind + " session started");
	}

	public void SignIn()
	{
		Engine.Events.Add(kind + ": local player signed in");
	}

	public void ReportLevel(int stage, int stars)
	{
		Engine.Events.Add("level reported: stage " + stage + ", " + stars + " stars");
	}

	public void ReportAchievement(string name)
	{
		Engine.Events.Add("achievement reported: " + name);
	}

	public void ShowAchievements()
	{
		Engine.Events.Add("achievements shown");
	}
}
