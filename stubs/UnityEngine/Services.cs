// Stand-in for the Unity engine (not the engine itself): time, application, input, settings, random
// numbers, logging, sound and the social platform, with the device and the screen left out.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }

		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
		public static void Quit() { Engine.quit = true; }
		// Loads the level at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class Input
	{
		static bool escapeUp;
		public static Touch[] touches { get; private set; } = new Touch[0];

		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && escapeUp; }

		// Stand-in only: the host sets the input of the next frame.
		public static void Set(bool escape, params Touch[] touches)
		{
			escapeUp = escape;
			Input.touches = touches;
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random();

		// max included.
		public static float Range(float min, float max) { return min + (max - min) * generator.Next(1000001) / 1000000f; }
		// max excluded.
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound: " + clip.name); }
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}

	namespace SocialPlatforms
	{
		public interface ISocialPlatform
		{
			ILocalUser localUser { get; }
			void ReportScore(long score, string board, Action<bool> callback);
		}

		public interface ILocalUser
		{
			bool authenticated { get; }
		}
	}
}
