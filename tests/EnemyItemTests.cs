using UnityEngine;
using Xunit;

public class EnemyItemTests : Play
{
	[Fact]
	public void E1_EnemiesWaitWalkTurnAndStopOutOfView()
	{
		Main();
		var enemy = Enemy("Enemy2");
		Step(60);
		// With the player out of view, the enemy is still at its start x of 14 after 60 steps.
		Assert.Equal(14f, enemy.transform.position.x);
		// Once the player is placed near, 60 steps must carry the enemy left of 13.7.
		Put(Player, 9.5f, -1.02f);
		Step(60);
		Assert.True(enemy.transform.position.x < 13.7f);
		Assert.True(Until(() => enemy.normalizedHorizontalSpeed > 0, 180));
		Assert.True(enemy.transform.position.x > 11.9f);
		// Placed at 25.2, the enemy must turn left within 60 steps and stay below 25.56.
		Put(enemy, 25.2f, -1.05f);
		Assert.True(Until(() => enemy.normalizedHorizontalSpeed < 0, 60));
		Assert.True(enemy.transform.position.x < 25.56f);
		// With the player far off at x 39, enemyDie must be set within 220 steps.
		Put(Player, 39, -1.02f);
		Assert.True(Until(() => enemy.enemyDie, 220));
	}

	[Fact]
	public void E2_Enemy3HopsAndEnemy4FliesAndShoots()
	{
		Main();
		var hopper = Enemy("Enemy3").transform;
		var flyer = Enemy("Enemy4").transform;
		var flight = Heights(flyer, 200);
		// Heights are compared to one decimal: the flyer's two values are -0.6 and 0.4, one unit
		// apart.
		Assert.Equal(-0.6f, flight[0], 1);
		Assert.Equal(0.4f, flight[1], 1);
		// No enemy bullet exists before the player comes near.
		Assert.Null(Find("BulletEnemy4(Clone)"));
		Put(Player, 20.5f, -1.02f);
		Assert.True(Until(() => hopper.position.y > -0.5f, 60));
		Assert.True(Until(() => Find("BulletEnemy4(Clone)") != null, 240));
		float x = Find("BulletEnemy4(Clone)").transform.position.x;
		Assert.True(x < flyer.position.x);
		Step(10);
		Assert.True(Find("BulletEnemy4(Clone)").transform.position.x < x);
		Put(Player, 39, -1.02f);
		Assert.True(Until(() => flyer.GetComponent<EnemyController>().enemyDie, 300));
		// After the flyer dies, the count of spawned objects must not grow over 300 more steps.
		int shots = Children(MainScene.Instance.Ins_Obj_Parent.transform);
		Step(300);
		Assert.Equal(shots, Children(MainScene.Instance.Ins_Obj_Parent.transform));
	}

	[Fact]
	public void E3_PlantRisesWaitsSinksRestsAndTheShieldKillsIt()
	{
		Main();
		var plant = Find("Plant").transform;
		// The plant rises to 0.07 within 400 steps and holds for 100. It sinks to -0.9 within 240,
		// rests 140, then rises again within 60.
		Assert.True(Until(() => plant.position.y >= 0.07f, 400));
		Step(100);
		Assert.True(plant.position.y >= 0.07f);
		Assert.True(Until(() => plant.position.y <= -0.9f, 240));
		Step(140);
		Assert.True(plant.position.y <= -0.9f);
		Assert.True(Until(() => plant.position.y > -0.8f, 60));
		// With the shield on, touching the plant destroys it and leaves the score at exactly 300.
		GameContex.isShield = true;
		Put(Player, 26, -0.42f);
		Assert.True(Until(() => plant == null, 200));
		Assert.Equal(300, GameContex.numScore);
	}

	[Fact]
	public void E4_ItemsRiseThenWalkBounceOrStay()
	{
		Main();
		// Bumping the block at x 1.5 releases the mushroom, which first rises straight up without
		// powering the player.
		Bump(1.5f);
		Assert.True(Until(() => Find("ItemNam(Clone)") != null, 30));
		var nam = Find("ItemNam(Clone)").GetComponent<Item_Nam_Controller>();
		Assert.True(Until(() => nam.transform.position.y > 0.5f, 60));
		Assert.False(GameContex.isSupperMario);
		Assert.Equal(1.5f, nam.transform.position.x);
		Put(Player, 1.82f, -1.02f);
		Assert.True(Until(() => nam.transform.position.x > 1.6f, 400));
		// A jump under the mushroom must turn it to walk left within 20 steps.
		Do("button Jump");
		Assert.True(Until(() => nam.normalizedHorizontalSpeed < 0, 20));
		// Placed at 10.75, the mushroom must turn right within 30 steps.
		Put(nam, 10.75f, -1.15f);
		Assert.True(Until(() => nam.normalizedHorizontalSpeed > 0, 30));

		Main();
		Bump(4.5f);
		Assert.True(Until(() => Find("ItemSao(Clone)") != null, 30));
		var star = Find("ItemSao(Clone)").transform;
		Step(150);
		Assert.True(star.position.y > 0.1f);
		Put(Player, 39, -1.02f);
		Step(100);
		// A spread of more than 0.3 between the two heights over 60 steps shows the star is
		// bouncing.
		var bounce = Heights(star, 60);
		Assert.True(bounce[1] - bounce[0] > 0.3f);
		Assert.True(star.position.x > 5);

		Main();
		Bump(3);
		Assert.True(Until(() => Find("ItemHoa(Clone)") != null, 30));
		var flower = Find("ItemHoa(Clone)").transform;
		// The flower holds at 0.30 at two checks 60 steps apart.
		Step(60);
		Assert.Equal(0.30f, flower.position.y, 2);
		Step(60);
		Assert.Equal(0.30f, flower.position.y, 2);
	}
}
