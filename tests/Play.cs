using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the scenes afresh: the engine and GameContex are static.
public abstract class Play
{
	protected readonly StringWriter log = new StringWriter();

	protected Play()
	{
		Console.SetOut(log);
		Scenes.Register();
		Host.keys.Clear();
		Time.timeScale = 1;
		UnityEngine.Random.InitState(7);
		GameContex.numLifes = 8;
		GameContex.numScore = 0;
		GameContex.numCoin = 0;
		GameContex.curLevel = 1;
		GameContex.nextLevel = 2;
		GameContex.isSupperMario = GameContex.isShooting = GameContex.isShield = false;
	}

	protected MainScene Main(int level = 1)
	{
		GameContex.curLevel = level;
		Host.Load("Main");
		Host.Step(2);
		return MainScene.Instance;
	}

	protected static PlayerController Player { get { return UnityEngine.Object.FindObjectOfType<PlayerController>(); } }

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static EnemyController Enemy(string name) { return Find(name).GetComponent<EnemyController>(); }

	protected static void Do(string command) { Assert.Null(Program.Command(command)); }

	protected static void Put(Component c, float x, float y) { c.transform.position = new Vector3(x, y, 0); }

	protected static void Step(int frames) { Host.Step(frames); }

	// Stands the player on the ground under the brick at x and jumps into it.
	protected static void Bump(float x)
	{
		Put(Player, x, -1.02f);
		Do("button Jump");
	}

	// Game over: level 1, 8 lives, no coins and no score.
	protected static void AssertProgressReset()
	{
		Assert.Equal(8, GameContex.numLifes);
		Assert.Equal(1, GameContex.curLevel);
		Assert.Equal(0, GameContex.numCoin + GameContex.numScore);
	}

	// Steps until the condition holds, at most the given frames.
	protected static bool Until(Func<bool> done, int frames)
	{
		for (int i = 0; i < frames && !done(); i++) Host.Step(1);
		return done();
	}

	// The lowest and highest heights that the transform reaches over the frames.
	protected static float[] Heights(Transform t, int frames)
	{
		var range = new[] { float.MaxValue, float.MinValue };
		for (int i = 0; i < frames; i++)
		{
			Step(1);
			range[0] = System.Math.Min(range[0], t.position.y);
			range[1] = System.Math.Max(range[1], t.position.y);
		}
		return range;
	}

	protected static int Children(Transform t)
	{
		int n = 0;
		try { while (true) { t.GetChild(n); n++; } }
		catch (ArgumentOutOfRangeException) { }
		return n;
	}
}
