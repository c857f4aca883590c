// Launches the game afresh inside this process and drives it: frames, pointer, keys, alert answers,
// and the lines that tell what the game shows. Program.cs and the tests both use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

namespace Host
{
	public static class Game
	{
		public const float FrameTime = 1f / 60f;

		static Dictionary<FieldInfo, object> initialStatics;
		static readonly string[] MainStates = { "SPLASH_STATE", "MAIN_STATE", "WORLDS_STATE", "STAGES_STATE", "INGAME_STATE", "OPTIONS_STATE", "STORE_STATE", "PAUSE_STATE", "GAMEOVER_STATE", "STAGECLEAR_STATE" };
		static readonly string[] SubStates = { "ENTER_STATE", "UPDATE_STATE", "EXIT_STATE" };

		public static bool Phone
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		public static bool Quit
		{
			get { return Application.quitRequested; }
		}

		// As a new process: the engine and every static of the game and the plug-in stand-ins as
		// they start, a new scene, the prefs file read.
		public static void Launch(string platform = "WindowsPlayer", int width = 640, int height = 960, string prefsFile = "game.prefs", bool offline = false)
		{
			Engine.Reset();
			ResetStatics();
			Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform);
			Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			Screen.width = width;
			Screen.height = height;
			Resources.Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			PlayerPrefs.FilePath = Path.GetFullPath(prefsFile);
			Engine.BeginScene();
			Scene.Build();
			Engine.EndScene();
		}

		// The game's statics (and the stand-ins' outside the engine) back to their first values;
		// arrays and lists are copied, so what the last launch wrote into them is gone.
		static void ResetStatics()
		{
			if (initialStatics == null)
			{
				initialStatics = new Dictionary<FieldInfo, object>();
				foreach (FieldInfo f in StaticFields())
					initialStatics[f] = f.GetValue(null);
			}
			foreach (KeyValuePair<FieldInfo, object> s in initialStatics)
				s.Key.SetValue(null, Copy(s.Value));
		}

		static IEnumerable<FieldInfo> StaticFields()
		{
			Assembly[] assemblies = { typeof(LoopHandler).Assembly, typeof(Engine).Assembly };
			foreach (Assembly a in assemblies)
				foreach (Type t in a.GetTypes())
				{
					if (t.Namespace == "UnityEngine" || t.IsGenericTypeDefinition || t.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) yield return f;
				}
		}

		static object Copy(object value)
		{
			if (value is Array) return ((Array)value).Clone();
			if (value is IList && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) copy.Add(item);
				return copy;
			}
			return value;
		}

		public static void Frame()
		{
			Engine.Step(FrameTime);
		}

		// Frames of 1/60 s for that long; it stops when the game has quit.
		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !Quit; i++) Frame();
		}

		// The named object's spot on screen.
		public static Vector3 ScreenPoint(string name)
		{
			GameObject go;
			if (!Scene.Objects.TryGetValue(name, out go)) throw new ArgumentException("no object named " + name);
			Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
			return new Vector3(p.x, p.y, 0);
		}

		public static void Click(string name)
		{
			Vector3 p = ScreenPoint(name);
			Click(p.x, p.y);
		}

		// Pressed for 2 frames (the menu reacts on held frames), then released.
		public static void Click(float x, float y)
		{
			Press(new Vector3(x, y, 0), 2);
		}

		public static void Hold(float x, float y, float seconds)
		{
			Press(new Vector3(x, y, 0), Math.Max(2, (int)Math.Round(seconds / FrameTime)));
		}

		static void Press(Vector3 p, int frames)
		{
			for (int i = 0; i < frames && !Quit; i++)
			{
				if (Phone) Input.SetTouches(new[] { new Touch(new Vector2(p.x, p.y), i == 0 ? TouchPhase.Began : TouchPhase.Stationary) });
				else Input.SetPointer(p, true);
				Frame();
			}
			if (Phone) Input.SetTouches(new[] { new Touch(new Vector2(p.x, p.y), TouchPhase.Ended) });
			else Input.SetPointer(p, false);
			if (!Quit) Frame();
			if (Phone) Input.SetTouches(new Touch[0]);
		}

		public static void Key(string name)
		{
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
			Frame();
		}

		public static void Answer(string button)
		{
			EtceteraAndroid.AnswerAlert(button);
		}

		public static string State()
		{
			return StateName(MainStates, LoopHandler.loopMainState) + "/" + StateName(SubStates, LoopHandler.loopSubState);
		}

		static string StateName(string[] names, int value)
		{
			foreach (string n in names)
				if ((int)typeof(LoopHandler).GetField(n).GetValue(null) == value) return n.Substring(0, n.Length - "_STATE".Length);
			return "" + value;
		}

		// Every text that can be seen now: screen texts that are on, and text meshes in the camera's view.
		public static List<string> VisibleTexts()
		{
			List<string> lines = new List<string>();
			foreach (Component c in Scene.Texts)
			{
				if (c == null || !c.gameObject.active) continue;
				string text;
				if (c is GUIText)
				{
					GUIText g = (GUIText)c;
					if (!g.enabled) continue;
					text = g.text;
				}
				else
				{
					TextMesh m = (TextMesh)c;
					if (!m.renderer.enabled || !m.renderer.isVisible) continue;
					text = m.text;
				}
				if (!string.IsNullOrEmpty(text)) lines.Add(c.gameObject.name + ": " + text);
			}
			return lines;
		}

		// The hint picture on screen (a how-to pause), or null.
		public static string Hint()
		{
			Renderer hint = Scene.Objects["howTo"].GetComponent<Renderer>();
			return hint.enabled && hint.material.mainTexture != null ? hint.material.mainTexture.name : null;
		}

		public static string Show()
		{
			StringBuilder b = new StringBuilder();
			if (Hint() != null) b.Append("  hint: ").Append(Hint()).Append('\n');
			foreach (string line in VisibleTexts()) b.Append("  ").Append(line).Append('\n');
			return b.ToString();
		}

		// State, camera, world, stage, score/target, shots left, and what happened since the last line.
		public static string Status()
		{
			Vector3 cam = Camera.main.transform.position;
			string line = string.Format(CultureInfo.InvariantCulture, "{0} camera ({1:0.##}, {2:0.##}, {3:0.##}) world {4} stage {5} score {6}/{7} shots {8}",
				State(), cam.x, cam.y, cam.z, StageHandler.currentWorld, StageHandler.currentStage, ScoreHandler.totalScore, ScoreHandler.scoreToReach,
				CannonHandler.maxCometsOnScreen - CannonHandler.currentCometsOnScreen);
			if (Engine.Events.Count > 0) line += " | " + string.Join("; ", Engine.Events);
			Engine.Events.Clear();
			return line;
		}

		// One command as typed (see README); returns what to print, the status line last.
		public static string Run(string command)
		{
			string[] w = command.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return null;
			string output = "";
			try
			{
				switch (w[0] + "/" + w.Length)
				{
					case "wait/2": Wait(Number(w[1])); break;
					case "click/2": Click(w[1]); break;
					case "click/3": Click(Number(w[1]), Number(w[2])); break;
					case "hold/4": Hold(Number(w[1]), Number(w[2]), Number(w[3])); break;
					case "key/2": Key(w[1]); break;
					case "answer/2": Answer(w[1]); break;
					case "show/1": output = Show(); break;
					default: return "unknown command: " + command.Trim() + " (wait S, click NAME, click X Y, hold X Y S, key NAME, answer BUTTON, show)";
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException)
			{
				output = "error: " + e.Message + "\n";
			}
			return output + Status();
		}

		static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
	}
}
