// Stand-in for the Unity player: it makes a 480x600 screen, creates the scene's one component,
// CyberspaceDefenderBehaviour, and runs Unity's loop (Start once, then Update on every live
// MonoBehaviour each frame) while it reads host commands from standard input, one a line:
// wait S, tap X Y, down X Y, move X Y, up X Y, key K, screen, quit. Points are stage coordinates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
	public static class Player
	{
		public const float FRAME_SECONDS = 1f / 60f;
		public const string START_COMPONENT = "CyberspaceDefenderBehaviour";

		private static Vector2 _lastTouch;

		public static void Main(string[] args)
		{
			Boot(false);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit") break;
				Console.Write(Command(line));
			}
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Starts the game as a new run would: the last run's scene is forgotten and the preferences
		/// are read again from their file, or emptied when freshPreferences is set.
		/// </summary>
		public static void Boot(bool freshPreferences = true)
		{
			MonoBehaviour.live.Clear();
			Futile.Reset();
			Go.Reset();
			Input.frameTouches.Clear();
			Input.frameKeys.Clear();
			AudioListener.volume = 1f;
			Time.deltaTime = FRAME_SECONDS;
			if (freshPreferences) PlayerPrefs.Clear(); else PlayerPrefs.Reload();

			// The scene's one component, named as the scene names it.
			MonoBehaviour behaviour = (MonoBehaviour)Activator.CreateInstance(typeof(Player).Assembly.GetType(START_COMPONENT));
			Call(behaviour, "Start");
			behaviour.started = true;
		}

		/// <summary>Quits (saving the preferences) and starts again, as a second run would.</summary>
		public static void Restart()
		{
			PlayerPrefs.Save();
			Boot(false);
		}

		private static void Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try
			{
				m.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>One frame of 1/60 s, then the frame's touches and keys are cleared.</summary>
		public static void Frame()
		{
			Time.deltaTime = FRAME_SECONDS;
			foreach (MonoBehaviour behaviour in MonoBehaviour.live.ToArray())
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in MonoBehaviour.live.ToArray())
			{
				if (MonoBehaviour.live.Contains(behaviour)) Call(behaviour, "Update");
			}
			Input.frameTouches.Clear();
			Input.frameKeys.Clear();
		}

		public static void Wait(float seconds)
		{
			int frames = (int)Math.Round(seconds / FRAME_SECONDS);
			for (int i = 0; i < frames; i++) Frame();
		}

		private static void TouchFrame(float x, float y, TouchPhase phase)
		{
			Touch touch = new Touch();
			touch.position = new Vector2(x, y) + new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			touch.deltaPosition = phase == TouchPhase.Began ? new Vector2(0, 0) : new Vector2(x, y) - _lastTouch;
			touch.deltaTime = FRAME_SECONDS;
			touch.tapCount = 1;
			touch.phase = phase;
			_lastTouch = new Vector2(x, y);
			Input.frameTouches.Add(touch);
			Frame();
		}

		public static void Down(float x, float y) { TouchFrame(x, y, TouchPhase.Began); }
		public static void Move(float x, float y) { TouchFrame(x, y, TouchPhase.Moved); }
		public static void Up(float x, float y) { TouchFrame(x, y, TouchPhase.Ended); }

		public static void Tap(float x, float y)
		{
			Down(x, y);
			Up(x, y);
		}

		public static void Key(KeyCode key)
		{
			Input.frameKeys.Add(key);
			Frame();
		}

		/// <summary>Every visible label's text and sprite's element name, with stage position, in draw order.</summary>
		public static string ScreenText()
		{
			StringBuilder text = new StringBuilder();
			foreach (FNode node in Futile.stage.NodesInDrawOrder())
			{
				bool visible = true;
				for (FNode n = node; n != null; n = n.container) visible &= n.isVisible;
				if (!visible) continue;
				Vector2 p = node.LocalToGlobal(new Vector2(0, 0));
				string where = " (" + p.x.ToString("0", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0", CultureInfo.InvariantCulture) + ")";
				if (node is FLabel)
				{
					text.Append("label \"" + ((FLabel)node).text.Replace("\n", "\\n") + "\"" + where + "\n");
				}
				else if (node is FSprite)
				{
					text.Append("sprite " + ((FSprite)node).element.name + where + "\n");
				}
			}
			return text.ToString();
		}

		/// <summary>Runs one host command; returns what it prints.</summary>
		public static string Command(string line)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return "";
			Func<int, float> num = i => float.Parse(w[i], CultureInfo.InvariantCulture);
			switch (w[0])
			{
				case "wait": Wait(num(1)); return "";
				case "tap": Tap(num(1), num(2)); return "";
				case "down": Down(num(1), num(2)); return "";
				case "move": Move(num(1), num(2)); return "";
				case "up": Up(num(1), num(2)); return "";
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); return "";
				case "screen": return ScreenText() + "--\n";
				default: return "unknown command: " + line + "\n";
			}
		}

		/// <summary>Runs host commands, one a line; returns what they print.</summary>
		public static string Run(string commands)
		{
			StringBuilder output = new StringBuilder();
			foreach (string line in commands.Split('\n'))
			{
				output.Append(Command(line));
			}
			return output.ToString();
		}
	}
}
