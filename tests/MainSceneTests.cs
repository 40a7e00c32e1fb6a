using UnityEngine;
using Xunit;

public class MainSceneTests : Play
{
	[Fact]
	public void M1_LevelStartsWithItsLabelsAndOnlyItsLevelActive()
	{
		// A score of 5 shows padded to six digits, and coins show as two digits.
		GameContex.numScore = 5;
		var ms = Main(3);
		Assert.Equal("000005", ms.textScore.text);
		Assert.Equal("x 00", ms.textCoin.text);
		Assert.Equal("1-3", ms.TextMap.text);
		Assert.True(ms.level3.activeSelf);
		Assert.False(ms.level1.activeSelf || ms.level2.activeSelf || ms.level4.activeSelf);
		Assert.Contains("Admob: RequestShowBigBanner", log.ToString());
		// 60 steps take one second off: 200 becomes 199.
		Step(60);
		Assert.Equal("199", ms.textTime.text);
	}

	[Fact]
	public void M2_TimerTurnsRedUnder10AndAtZeroCostsALife()
	{
		GameContex.isSupperMario = true;
		var ms = Main();
		// From 11, one second gives 10, still white. The next gives 9, red and scaled to 1.56.
		ms.numTime = 11;
		Step(60);
		Assert.Equal("10", ms.textTime.text);
		Assert.Equal(Color.white, ms.textTime.color);
		Step(60);
		Assert.Equal("9", ms.textTime.text);
		Assert.Equal(Color.red, ms.textTime.color);
		Assert.Equal(1.56f, ms.textTime.transform.localScale.x);
		// A time-out loads Ready, leaves 7 lives and drops the super state.
		ms.numTime = 1;
		Assert.True(Until(() => Application.loadedLevelName == "Ready", 60));
		Assert.Equal(7, GameContex.numLifes);
		Assert.False(GameContex.isSupperMario);
	}

	[Fact]
	public void M2_TimeOutBelowZeroLivesIsGameOver()
	{
		// With no lives left, a time-out resets progress instead and shows the big banner.
		GameContex.numLifes = 0;
		GameContex.numCoin = 7;
		GameContex.numScore = 300;
		var ms = Main(4);
		ms.numTime = 1;
		Step(60);
		AssertProgressReset();
		Assert.Contains("Admob: ShowBigBanner", log.ToString());
	}

	[Fact]
	public void M3_ScorePopUpRisesFallsBackAndGoes()
	{
		var ms = Main();
		ms.InstanceTextScore(300, new Vector3(1, 0, 0));
		Assert.Equal("000300", ms.textScore.text);
		var text = Find("TextCoinAdd(Clone)");
		Assert.Equal("300", text.GetComponent<tk2dTextMesh>().text);
		Step(20);
		Assert.True(text.transform.position.y > 0.5f);
		Assert.True(Until(() => text == null, 120));
	}

	[Fact]
	public void M3_ScoreLabelPadsToSixDigits()
	{
		var ms = Main();
		// ChangeScore adds: 42, then 42 + 9958 = 10000, then + 90000 = 100000, still six digits.
		ms.ChangeScore(42);
		Assert.Equal("000042", ms.textScore.text);
		ms.ChangeScore(9958);
		Assert.Equal("010000", ms.textScore.text);
		ms.ChangeScore(90000);
		Assert.Equal("100000", ms.textScore.text);
	}

	[Fact]
	public void M4_PauseFreezesTimeAndBlocksButtonsUntilResume()
	{
		var ms = Main();
		Put(Player, 30, -0.42f);
		Step(2);
		// Both the pause button and Escape must freeze time. Holding Down for 60 steps then
		// changes neither the timer nor the player's height.
		foreach (var pause in new[] { "click MainButton.ButtonPause", "key Escape" })
		{
			Do(pause);
			Assert.True(ms.popupPause.activeSelf);
			Assert.Equal(0, Time.timeScale);
			string time = ms.textTime.text;
			Do("button Down 60");
			Assert.Equal(time, ms.textTime.text);
			Do("click PopupPause.ButtonResume");
			Assert.False(ms.popupPause.activeSelf);
			Step(60);
			// After resume the player still stands at -0.42, the height before the pause.
			Assert.Equal(-0.42f, Player.transform.position.y, 2);
		}
		Do("button Right 30");
		Assert.True(Player.transform.position.x > 30.5f);
	}

	[Fact]
	public void M5_RestartPutsCoinsAndScoreBackToTheLevelStart()
	{
		GameContex.numCoin = 4;
		GameContex.numScore = 1200;
		var ms = Main();
		// Restart drops the 3 coins and 500 points gained in the level, leaving 4 and 1200.
		ms.ChangeCoin(3);
		ms.ChangeScore(500);
		Do("click MainButton.ButtonPause");
		Do("click PopupPause.ButtonRestart");
		Assert.Equal(4, GameContex.numCoin);
		Assert.Equal(1200, GameContex.numScore);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.False(MainScene.Instance.popupPause.activeSelf);
	}

	[Fact]
	public void M6_NewGameResetsProgress()
	{
		GameContex.numLifes = 3;
		GameContex.numScore = 900;
		GameContex.numCoin = 9;
		GameContex.nextLevel = 6;
		Main(5);
		Do("click MainButton.ButtonPause");
		Do("click PopupPause.ButtonNewGame");
		AssertProgressReset();
		// After a new game nextLevel is 2, and level 1 is active two steps later.
		Assert.Equal(2, GameContex.nextLevel);
		Step(2);
		Assert.True(MainScene.Instance.level1.activeSelf);
	}

	[Fact]
	public void M7_HomeFromPauseClearsPowerUpsAndKeepsProgress()
	{
		GameContex.isShooting = GameContex.isSupperMario = true;
		GameContex.numScore = 700;
		Main(2);
		Do("click MainButton.ButtonPause");
		Do("click PopupPause.ButtonHome");
		Assert.Equal("Ready", Application.loadedLevelName);
		Assert.False(GameContex.isShooting || GameContex.isSupperMario);
		Assert.Equal(700, GameContex.numScore);
		// curLevel keeps 2, the level that was left.
		Assert.Equal(2, GameContex.curLevel);
	}

	[Fact]
	public void M8_ResetReloadsMain()
	{
		Main();
		Do("button Right 40");
		var before = Player;
		Do("click MainButton.Btn_Reset");
		Step(2);
		Assert.True(before == null);
		// The old player object is gone, and the new one starts at x -2.
		Assert.Equal(-2f, Player.transform.position.x);
	}

	[Fact]
	public void M9_WinEffectShowsOneThenTenMore()
	{
		var ms = Main();
		// One effect child appears at once, one more after 30 steps, and eleven in all after 600
		// more.
		Do("click MainScene.StartEffectWin");
		Assert.Equal(1, Children(ms.transform));
		Step(30);
		Assert.Equal(2, Children(ms.transform));
		Step(600);
		Assert.Equal(11, Children(ms.transform));
	}
}
