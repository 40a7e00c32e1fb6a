// Stand-in for the game engine (UnityEngine): time, input, scene loading, the log, and events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		// One frame of a 60 frames-a-second run, in scaled time.
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public enum KeyCode { Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

	public static class Input
	{
		public static bool GetKey(KeyCode key)
		{
			return Host.keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keys.Contains(key) && !Host.keysBefore.Contains(key);
		}
	}

	public static class Application
	{
		public static string loadedLevelName;

		// The scene changes at the end of the frame.
		public static void LoadLevel(string name)
		{
			Host.pendingLevel = name;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception e)
		{
			Log(Describe(e));
		}

		// The exception's line: its type, message and the method that threw it.
		internal static string Describe(Exception e)
		{
			var frame = new System.Diagnostics.StackTrace(e).GetFrame(0);
			var m = frame == null ? null : frame.GetMethod();
			return "Exception: " + e.GetType().Name + ": " + e.Message + (m == null ? "" : " (" + m.DeclaringType.Name + "." + m.Name + ")");
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}

		public void Invoke()
		{
			foreach (var call in calls.ToArray()) call();
		}
	}
}
