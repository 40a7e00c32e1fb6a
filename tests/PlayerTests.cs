using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
	/// <summary>
	/// Runs the command, then returns the highest height over the next 90 steps, or the current
	/// height if that is higher.
	/// </summary>
	static float Peak(string command)
	{
		Do(command);
		return System.Math.Max(Y, Heights(Player.transform, 90)[1]);
	}

	static float Y { get { return Player.transform.position.y; } }

	[Fact]
	public void P1_RunsBothWaysAndTheCameraFollowsRightOnly()
	{
		var ms = Main();
		Do("key RightArrow 120");
		Assert.True(Player.transform.position.x > 2);
		Assert.True(Player.transform.localScale.x > 0);
		// While moving right, the camera tracks the player's x to two decimals.
		Assert.Equal(Player.transform.position.x, ms.cameraObj.position.x, 2);
		float camera = ms.cameraObj.position.x;
		Do("button Left 240");
		Assert.True(Player.transform.localScale.x < 0);
		// Moving left never moves the camera. The player stops 3.1 left of it, and further left
		// keys do not pass that edge.
		Assert.Equal(camera, ms.cameraObj.position.x);
		Assert.Equal(camera - 3.1f, Player.transform.position.x, 2);
		Do("key LeftArrow 10");
		Assert.Equal(camera - 3.1f, Player.transform.position.x, 2);
		Do("button Right 60");
		Assert.True(Player.transform.position.x > camera - 2.9f);
		// Right held while Down is pressed and released: the player keeps running right.
		ms.btn_PlayerRight.onDown.Invoke();
		Program.Touch(ms.btn_PlayerDown, 1);
		float x = Player.transform.position.x;
		Step(30);
		// More than one unit in 30 steps shows that Down did not cancel the held Right.
		Assert.True(Player.transform.position.x > x + 1);
	}

	[Fact]
	public void P2_JumpsOnlyFromTheGroundAndHigherWhenHeld()
	{
		Main();
		float ground = Y;
		// A one-step jump rises more than 2 above the ground, and UpArrow must reach the same
		// peak.
		float button = Peak("button Jump 1");
		Assert.True(button > ground + 2);
		float key = Peak("key UpArrow");
		Assert.Equal(button, key, 2);
		// The next press comes 20 steps into this jump. Its peak matching a single jump shows no
		// jump starts in the air.
		Do("key UpArrow");
		Step(20);
		float peak = Peak("key UpArrow");
		Assert.Equal(button, peak, 2);
		// Holding Jump for 30 steps must reach more than 0.2 higher.
		Assert.True(Peak("button Jump 30") > button + 0.2f);
	}

	[Fact]
	public void P3_CoinBlockGivesACoinABumpUntilItIsOut()
	{
		var ms = Main();
		Put(Player, 0, -1.02f);
		// Four presses under the block leave 3 coins and het_item set.
		Do("key UpArrow");
		Assert.True(Until(() => Find("SpriteCoinAdd(Clone)") != null, 30));
		Step(60);
		// Typed again at once, each key is still a new press.
		for (int i = 0; i < 3; i++) Do("key UpArrow 60");
		Assert.Equal(3, GameContex.numCoin);
		Assert.Equal("x 03", ms.textCoin.text);
		Assert.True(Find("BrickCoin").GetComponent<Brick_Item_Controller>().het_item);
	}

	[Fact]
	public void P3_ItemBlockGivesItsPowerUpAndABumpKillsTheEnemyOnTop()
	{
		Main();
		Bump(1.5f);
		Assert.True(Until(() => Find("ItemNam(Clone)") != null, 30));
		Step(30);
		var enemy = Enemy("Enemy1");
		// The enemy stands on the block above the player, so bumping from below must kill it for
		// 100 points.
		Put(enemy, 1.82f, 0.27f);
		Put(Player, 1.82f, -1.02f);
		Step(1);
		int score = GameContex.numScore;
		Do("button Jump");
		Assert.True(Until(() => enemy.enemyDie, 30));
		Assert.Equal(score + 100, GameContex.numScore);
	}

	[Fact]
	public void P3_TwentyCoinsExactlyGiveALife()
	{
		// 19 plus the bumped coin makes 20: lives go to 9, coins wrap to 0 and a 1-Up child
		// appears on the label.
		GameContex.numCoin = 19;
		var ms = Main();
		Bump(0);
		Assert.True(Until(() => GameContex.numLifes == 9, 30));
		Assert.Equal(0, GameContex.numCoin);
		Assert.Equal("x 00", ms.textCoin.text);
		Assert.Equal("S1Up(Clone)", ms.textCoin.transform.GetChild(0).gameObject.name);
		// Going from 19 to 21 in one change skips exactly 20, so no life is given.
		GameContex.numCoin = 19;
		ms.ChangeCoin(2);
		Assert.Equal(9, GameContex.numLifes);
		Assert.Equal("x 21", ms.textCoin.text);
	}

	[Fact]
	public void P4_MushroomAndFlowerPowerUp()
	{
		// The block at 3 is bumped twice. The first pickup gives super for 1000; the second,
		// already super, adds shooting and brings the total to 2000.
		for (int i = 0; i < 2; i++)
		{
			Main();
			Bump(3);
			Step(60);
			Put(Player, 3, 0.3f);
			Step(1);
			Assert.True(GameContex.isSupperMario);
			Assert.Equal(i == 1, GameContex.isShooting);
			Assert.Equal(1000 * (i + 1), GameContex.numScore);
		}
		Main();
		// Super is cleared, so the mushroom from 1.5 must reach the player at 2.3 and grow it
		// within 900 steps.
		GameContex.isSupperMario = false;
		Bump(1.5f);
		Step(30);
		Put(Player, 2.3f, -1.02f);
		Assert.True(Until(() => GameContex.isSupperMario, 900));
		Assert.Equal("player_supper_idle", Player.GetComponent<tk2dSpriteAnimator>().clip);
	}

	[Fact]
	public void P4_StarGivesAShieldThatKillsTouchedEnemies()
	{
		Main();
		Bump(4.5f);
		Step(30);
		Put(Player, 4.5f, 0.3f);
		Assert.True(Until(() => GameContex.isShield, 600));
		Step(30);
		Assert.Equal("star_idle", Player.GetComponent<tk2dSpriteAnimator>().clip);
		var enemy = Enemy("Enemy1");
		Put(enemy, 4.6f, 0.27f);
		Step(1);
		Assert.True(enemy.enemyDie);
		// An enemy bullet on the shielded player must neither kill it nor throw an exception.
		Object.Instantiate(MainScene.Instance.bulletEnemy4, Player.transform.position, Quaternion.identity);
		Step(2);
		Assert.False(Player.playerDie);
		Assert.DoesNotContain("Exception", log.ToString());
		// The shield lasts through 14 * 60 more steps but ends within the next 90.
		Step(14 * 60);
		Assert.True(GameContex.isShield);
		Step(90);
		Assert.False(GameContex.isShield);
	}

	[Fact]
	public void P5_StompKillsAndBounces()
	{
		Main();
		var enemy = Enemy("Enemy1");
		// Dropping from -0.55 onto the enemy at 8 kills it, bounces the player up and scores 100.
		// Enemy3 at 18 adds 300, for 400.
		Put(Player, 8, -0.55f);
		Step(1);
		Assert.True(enemy.enemyDie);
		Assert.True(Player._velocity.y > 0);
		Assert.Equal(100, GameContex.numScore);
		Put(Player, 18, -0.55f);
		Step(1);
		Assert.True(Enemy("Enemy3").enemyDie);
		Assert.Equal(400, GameContex.numScore);
		// A stomped enemy is removed within 70 steps.
		Assert.True(Until(() => enemy == null, 70));
	}

	[Fact]
	public void P6_StompStopsTheShellThenKicksItIntoOthers()
	{
		Main();
		var shell = Enemy("Enemy2");
		// The stomp holds the shell still for 10 steps. Once it revives, it must move past x + 0.3
		// and kill Enemy1 at 15, and only that kill scores 100.
		Put(Player, 14, -0.55f);
		Step(1);
		Assert.True(shell.enemyDie);
		float x = shell.transform.position.x;
		Step(10);
		Assert.Equal(x, shell.transform.position.x);
		Assert.True(Until(() => !shell.enemyDie, 60));
		Put(Enemy("Enemy1"), 15, -1.05f);
		var other = Enemy("Enemy1");
		Assert.True(Until(() => other.enemyDie, 60));
		Assert.True(shell.transform.position.x > x + 0.3f);
		Assert.Equal(100, GameContex.numScore);
	}

	[Fact]
	public void P7_SuperPlayerShrinksAndIsSafeForOneSecond()
	{
		GameContex.isSupperMario = GameContex.isShooting = true;
		Main();
		// Touching an enemy while super drops both powers and shows the shield. The player is
		// alive after 50 steps, and the shield is gone after 65.
		Put(Enemy("Enemy1"), 7.8f, -1.05f);
		Put(Player, 7.8f, -1.02f);
		Step(1);
		Assert.False(GameContex.isSupperMario || GameContex.isShooting);
		Assert.True(Player.shieldObj.activeSelf);
		Step(50);
		Assert.False(Player.playerDie);
		Step(15);
		Assert.False(Player.shieldObj.activeSelf);
		GameContex.isSupperMario = true;
		// An enemy bullet also takes super away.
		Object.Instantiate(MainScene.Instance.bulletEnemy4, Player.transform.position, Quaternion.identity);
		Step(1);
		Assert.False(GameContex.isSupperMario);
	}

	[Fact]
	public void P7_SmallPlayerDiesAndReadyFollows()
	{
		Main();
		Put(Enemy("Enemy1"), 7.8f, -1.05f);
		Put(Player, 7.8f, -1.02f);
		Step(2);
		Assert.True(Player.playerDie);
		// The small player dies, lives go to 7 and the die clip plays. Main stays loaded for 90
		// steps before Ready.
		Assert.Equal(7, GameContex.numLifes);
		Assert.Equal("player_mini_die", Player.GetComponent<tk2dSpriteAnimator>().clip);
		Step(90);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(Until(() => Application.loadedLevelName == "Ready", 10));
	}

	[Fact]
	public void P7_DyingWithNoLivesLeftIsGameOver()
	{
		// With no lives left, dying resets progress and plays the game-over sound.
		GameContex.numLifes = 0;
		GameContex.numScore = 800;
		GameContex.numCoin = 5;
		Main(6);
		Put(Enemy("Enemy1"), 7.8f, -1.05f);
		Put(Player, 7.8f, -1.02f);
		Step(2);
		AssertProgressReset();
		Assert.Contains("Sound: GameOver", log.ToString());
	}

	[Fact]
	public void P8_FallingIntoThePitKills()
	{
		Main();
		// At x 11.5 the player falls, dying below y -2.3 within 60 steps.
		Put(Player, 11.5f, -1.02f);
		Assert.True(Until(() => Player.playerDie, 60));
		Assert.True(Player.transform.position.y < -2.3f);
		Step(1);
		Assert.Equal(7, GameContex.numLifes);
		Assert.True(Until(() => Application.loadedLevelName == "Ready", 100));
	}

	[Fact]
	public void P9_FireballsAreSpacedKillWhatTheyMeetAndGoAtMarkers()
	{
		GameContex.isSupperMario = GameContex.isShooting = true;
		Main();
		var enemy = Enemy("Enemy1");
		Put(enemy, 0, -1.05f);
		// After two quick presses, the fireball found must kill the enemy at x 0 for 100, and no
		// fireball is left afterward.
		Do("button Shoot");
		Do("button Shoot");
		var fire = Find("BulletPlayer(Clone)");
		Assert.NotNull(fire);
		Assert.True(Until(() => enemy.enemyDie, 60));
		Assert.Equal(100, GameContex.numScore);
		Assert.True(fire == null);
		Assert.Null(Find("BulletPlayer(Clone)"));
		// Facing left, a shot starts left of the player and is gone within 60 steps.
		Do("key LeftArrow 5");
		Step(20);
		Do("button Shoot");
		fire = Find("BulletPlayer(Clone)");
		Assert.True(fire.transform.position.x < Player.transform.position.x);
		Assert.True(Until(() => fire == null, 60));
		var ms = Main();
		// At 12.2 facing left, the fireball must vanish within 230 steps.
		Put(Player, 12.2f, -1.02f);
		Do("key LeftArrow");
		Do("button Shoot");
		fire = Find("BulletPlayer(Clone)");
		Assert.True(Until(() => fire == null, 230));
		Assert.True(ms != null);
	}

	[Fact]
	public void P10_FlagPoleWinsTheLevel()
	{
		var ms = Main(3);
		// Reaching the pole at 36.6 stops input, shows the win effect and sets nextLevel to 4. The
		// flag drops below 0.5 in 60 steps, and the popup appears between 60 and 100.
		Put(Player, 36.6f, -1.02f);
		var flag = Find("LaCoLevel3").transform;
		Do("key RightArrow 20");
		Assert.True(ms.isStopClick);
		Assert.True(ms.effectWinObj.activeSelf);
		Assert.Equal(4, GameContex.nextLevel);
		Step(60);
		Assert.True(flag.localPosition.y < 0.5f);
		Assert.False(ms.popupWin.activeSelf);
		Step(40);
		Assert.True(ms.popupWin.activeSelf);
	}

	[Fact]
	public void P11_PipesSlideThePlayerInAndChooseTheNextLevel()
	{
		var ms = Main(2);
		// Down on the level 2 pipe sets nextLevel to 3 and sinks the player below -1.2. In level
		// 9, Right at 33.06 sets 10.
		Put(Player, 30, -0.42f);
		Step(2);
		Do("button Down");
		Assert.True(ms.isStopClick);
		Assert.Equal(3, GameContex.nextLevel);
		Step(60);
		Assert.True(Player.transform.position.y < -1.2f);
		Step(40);
		Assert.True(ms.popupWin.activeSelf);
		ms = Main(9);
		Put(Player, 33.06f, -1.02f);
		Step(2);
		Do("button Right");
		Assert.Equal(10, GameContex.nextLevel);
		Step(60);
		Assert.True(Player.transform.position.x > 33.9f);
	}

	[Fact]
	public void P12_WinPopupNextStartsTheNextLevel()
	{
		// Next takes curLevel from nextLevel 4, and level 4 shows as 1-4 three steps later.
		GameContex.nextLevel = 4;
		var ms = Main(3);
		ms.popupWin.SetActive(true);
		Do("click PopupWin.ButtonNext");
		Assert.Equal(4, GameContex.curLevel);
		Step(3);
		Assert.True(MainScene.Instance.level4.activeSelf);
		Assert.Equal("1-4", MainScene.Instance.TextMap.text);
	}
}
