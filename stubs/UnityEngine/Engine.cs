// Stand-in for the parts of the Unity engine the game calls: MonoBehaviour (driven by Player), Time,
// Debug, Random, Screen, Input with its Touch, KeyCode and TouchPhase, Resources with TextAsset and
// AudioClip, and the audio device (AudioSource, AudioListener), which writes a line per sound played.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>A component: Player calls its Start once and then its Update every frame.</summary>
	public class MonoBehaviour
	{
		internal static List<MonoBehaviour> live = new List<MonoBehaviour>();
		internal bool started;

		public MonoBehaviour()
		{
			live.Add(this);
		}

		public static void Destroy(MonoBehaviour behaviour)
		{
			live.Remove(behaviour);
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Random
	{
		internal static System.Random source = new System.Random();

		/// <summary>min inclusive, max exclusive.</summary>
		public static int Range(int min, int max)
		{
			return max > min ? source.Next(min, max) : min;
		}

		/// <summary>min and max both inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)source.NextDouble() * (max - min);
		}
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 600;
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public enum KeyCode { S, U, N, D }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	/// <summary>The touches (screen pixels, origin bottom left) and keys of the current frame.</summary>
	public static class Input
	{
		internal static List<Touch> frameTouches = new List<Touch>();
		internal static List<KeyCode> frameKeys = new List<KeyCode>();

		public static Touch[] touches { get { return frameTouches.ToArray(); } }

		public static bool GetKeyDown(KeyCode key)
		{
			return frameKeys.Contains(key);
		}
	}

	public class TextAsset
	{
		public string text;
	}

	public class AudioClip
	{
		public string name;
	}

	public static class Resources
	{
		internal static string Find(string path)
		{
			foreach (string root in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				string full = Path.Combine(root, "Resources", path);
				if (File.Exists(full))
				{
					return full;
				}
			}
			return null;
		}

		/// <summary>A TextAsset from Resources/path.txt, an AudioClip when Resources/path.wav exists; else null.</summary>
		public static T Load<T>(string path) where T : class
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string file = Find(path + ".txt");
				return file == null ? null : new TextAsset { text = File.ReadAllText(file) } as T;
			}
			if (typeof(T) == typeof(AudioClip))
			{
				return Find(path + ".wav") == null ? null : new AudioClip { name = Path.GetFileName(path) } as T;
			}
			return null;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>The audio device: each clip played is one line on standard error.</summary>
	public class AudioSource
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Console.Error.WriteLine("sound " + clip.name + " volume " + (volume * AudioListener.volume).ToString("0.00"));
		}
	}
}
