// The start: does the engine's part for the game's scripts. It builds the scenes (Scenes.cs), loads
// Home, then reads typed commands from standard input and runs the frames that they ask for.
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Host.Load("Home");
		Host.Step(1);
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			string error = Command(line);
			if (error != null) Console.WriteLine("? " + error);
			Console.WriteLine(Status());
		}
	}

	// key NAME [FRAMES] | button NAME [FRAMES] | click TYPE.METHOD | wait [FRAMES]; null when done.
	public static string Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		string count = w[0] == "wait" ? (w.Length > 1 ? w[1] : null) : (w.Length > 2 ? w[2] : null);
		if (count != null && (!int.TryParse(count, out frames) || frames < 0)) return "not a frame count: " + count;
		if (w[0] == "wait" && w.Length <= 2)
		{
			Host.Step(frames);
		}
		else if (w[0] == "key" && w.Length >= 2 && w.Length <= 3)
		{
			KeyCode key;
			if (!Enum.TryParse(w[1], out key)) return "no such key: " + w[1] + " (Escape, UpArrow, DownArrow, LeftArrow, RightArrow)";
			Host.keys.Add(key);
			Host.Step(frames);
			Host.keys.Remove(key);
			// A frame sees the release, so the same key typed again is a new press.
			Host.Step(1);
		}
		else if (w[0] == "button" && w.Length >= 2 && w.Length <= 3)
		{
			var main = UnityEngine.Object.FindObjectOfType<MainScene>();
			var field = typeof(MainScene).GetField("btn_Player" + w[1]);
			if (main == null) return "no on-screen buttons in this scene";
			if (field == null) return "no such button: " + w[1] + " (Left, Right, Jump, Down, Shoot)";
			Touch((ETCButton)field.GetValue(main), frames);
		}
		else if (w[0] == "click" && w.Length == 2)
		{
			return Click(w[1]);
		}
		else
		{
			return "cannot read: " + line;
		}
		return null;
	}

	// A touch: onDown once, onPressed every frame while held, onUp on release.
	public static void Touch(ETCButton button, int frames)
	{
		Guard(button.onDown.Invoke);
		for (int i = 0; i < frames; i++)
		{
			if (button) Guard(button.onPressed.Invoke);
			Host.Step(1);
		}
		if (button) Guard(button.onUp.Invoke);
	}

	// Calls a public method on the active component of that type, as a UI button's wiring does, then
	// runs the frame that the click falls in.
	static string Click(string target)
	{
		int dot = target.LastIndexOf('.');
		var type = dot < 0 ? null : typeof(MainScene).Assembly.GetType(target.Substring(0, dot));
		var method = type == null ? null : type.GetMethod(target.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance);
		if (method == null) return "no such method: " + target;
		var find = typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type);
		var component = find.Invoke(null, null);
		if (component == null) return "no active " + type.Name + " in this scene";
		try { method.Invoke(component, new object[method.GetParameters().Length]); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		Host.Step(1);
		return null;
	}

	static void Guard(Action action)
	{
		try { action(); }
		catch (Exception e) { Debug.LogException(e); }
	}

	public static string Status()
	{
		string s = "[" + Application.loadedLevelName + "] level " + GameContex.curLevel + " lives " + GameContex.numLifes;
		var home = UnityEngine.Object.FindObjectOfType<HomeScene>();
		if (home != null) return s + (home.popupExit.activeSelf ? " popups Exit" : "");
		var main = UnityEngine.Object.FindObjectOfType<MainScene>();
		if (main == null) return s;
		s += " | score " + main.textScore.text + " " + main.textCoin.text + " map " + main.TextMap.text + " time " + main.textTime.text;
		var player = UnityEngine.Object.FindObjectOfType<PlayerController>();
		if (player != null) s += " | player " + player.transform.position + " " + player.GetComponent<tk2dSpriteAnimator>().clip;
		s += " | power" + (GameContex.isSupperMario ? " super" : "") + (GameContex.isShooting ? " shooting" : "") + (GameContex.isShield ? " shield" : "");
		s += " | popups" + (main.popupPause.activeSelf ? " Pause" : "") + (main.popupWin.activeSelf ? " Win" : "") + (main.popupLose.activeSelf ? " Lose" : "");
		return s;
	}
}
