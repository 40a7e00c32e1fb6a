using UnityEngine;
using Xunit;

public class HomeTests : Play
{
	[Fact]
	public void H1_HomeOpensWithMusicAndClearsPowerUps()
	{
		// All three power-ups are set first, so the check below proves that loading Home clears
		// each one.
		GameContex.isSupperMario = GameContex.isShooting = GameContex.isShield = true;
		Host.Load("Home");
		Step(1);
		Assert.Contains("Sound: PlayHomeBG", log.ToString());
		Assert.False(GameContex.isSupperMario || GameContex.isShooting || GameContex.isShield);
	}

	[Fact]
	public void H2_PlayGoesThroughReadyToMainAtLevel1()
	{
		Host.Load("Home");
		Do("click HomeButton.ButtonPlay");
		// Ready loads at once, and Main follows two steps later.
		Assert.Equal("Ready", Application.loadedLevelName);
		Step(2);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Contains("Sound: PlayClickButton", log.ToString());
		Assert.True(MainScene.Instance.level1.activeSelf);
	}

	[Fact]
	public void H3_RateOpensTheStoreAddress()
	{
		Host.Load("Home");
		Do("click HomeButton.ButtonRate");
		Assert.Contains("OpenURL market://details?id=com.example.game", log.ToString());
	}

	[Fact]
	public void H4_QuitAndEscapeOpenTheExitPopup()
	{
		Host.Load("Home");
		Do("click HomeButton.ButtonQuit");
		Assert.True(HomeScene.Instance.popupExit.activeSelf);
		// Reloading Home shuts the popup again, so Escape alone must reopen it.
		Host.Load("Home");
		Step(1);
		Assert.False(HomeScene.Instance.popupExit.activeSelf);
		Do("key Escape");
		Assert.True(HomeScene.Instance.popupExit.activeSelf);
	}
}
