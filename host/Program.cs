// The start: options, then one command a line on standard input, a status line after each.
using System;
using System.Globalization;

namespace Host
{
	/// <summary>
	/// Parses the options, and on any unknown option, missing value, unreadable size (for example
	/// "640" without "x") or platform outside the four listed, prints the usage and returns 2.
	/// Otherwise it launches the game once with them and hands each line read from standard input
	/// to Game.Run. It stops when input ends or the game quits, and then returns 0. Blank lines
	/// give null from Run, so nothing is printed for them.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string platform = "WindowsPlayer";
			int width = 640, height = 960;
			string prefs = "game.prefs";
			bool offline = false;
			try
			{
				for (int i = 0; i < args.Length; i++)
				{
					switch (args[i])
					{
						case "--platform": platform = args[++i]; break;
						case "--prefs": prefs = args[++i]; break;
						case "--offline": offline = true; break;
						case "--screen":
							string[] size = args[++i].Split('x');
							width = int.Parse(size[0], CultureInfo.InvariantCulture);
							height = int.Parse(size[1], CultureInfo.InvariantCulture);
							break;
						default: throw new ArgumentException(args[i]);
					}
				}
				if (Array.IndexOf(new[] { "WindowsPlayer", "OSXPlayer", "Android", "IPhonePlayer" }, platform) < 0) throw new ArgumentException(platform);
			}
			catch (Exception)
			{
				Console.Error.WriteLine("usage: dotnet run --project host -- [--platform WindowsPlayer|OSXPlayer|Android|IPhonePlayer] [--screen WxH] [--prefs FILE] [--offline]");
				return 2;
			}

			Game.Launch(platform, width, height, prefs, offline);
			string line;
			while (!Game.Quit && (line = Console.ReadLine()) != null)
			{
				string output = Game.Run(line);
				if (output != null) Console.WriteLine(output);
			}
			return 0;
		}
	}
}
