// The engine's part: builds the Home, Ready and Main scenes in code, as the editor's scene files would.
// There is no art: objects carry no sprites, only the boxes that the scripts' rays and contacts need.
using Prime31;
using UnityEngine;

public static class Scenes
{
	// Layers: ground, bricks, pipes, enemy bodies, plants, enemy heads.
	const int GROUND = 8, BRICK = 9, PIPE = 10, ENEMY = 11, PLANT = 12, HEAD = 14;
	const int SOLID = 1 << GROUND | 1 << BRICK | 1 << PIPE;
	// The ground's top.
	const float G = -1.2f;

	public static void Register()
	{
		Host.scenes["Home"] = BuildHome;
		// The Ready scene's content is not among the sources; it goes on to Main.
		Host.scenes["Ready"] = () => Application.LoadLevel("Main");
		Host.scenes["Main"] = BuildMain;
	}

	static void BuildHome()
	{
		var home = new GameObject("HomeScene").AddComponent<HomeScene>();
		home.popupExit = new GameObject("PopupExit");
		home.popupExit.SetActive(false);
		new GameObject("HomeButton").AddComponent<HomeButton>();
	}

	static void BuildMain()
	{
		var ms = new GameObject("MainScene").AddComponent<MainScene>();
		ms.cameraObj = Make("Camera", null, 0, 0).transform;
		ms.cameraObj.localPosition = new Vector3(0, 0, -10);
		ms.postLeftCamera = Make("PostLeftCamera", ms.cameraObj, -3.2f, -1.8f).transform;
		ms.postRightCamera = Make("PostRightCamera", ms.cameraObj, 3.2f, -1.8f).transform;
		ms.textScore = Label("TextScore", "000000");
		ms.textCoin = Label("TextCoin", "x 00");
		ms.TextMap = Label("TextMap", "1-1");
		ms.textTime = Label("TextTime", "200");
		foreach (var name in new[] { "Left", "Right", "Jump", "Down", "Shoot" })
		{
			typeof(MainScene).GetField("btn_Player" + name).SetValue(ms, new GameObject("Btn" + name).AddComponent<ETCButton>());
		}
		new GameObject("MainButton").AddComponent<MainButton>();
		ms.popupPause = Popup<PopupPause>("PopupPause");
		ms.popupWin = Popup<PopupWin>("PopupWin");
		ms.popupLose = Popup<PopupLose>("PopupLose");
		ms.Ins_Obj_Parent = new GameObject("Ins_Obj_Parent");
		ms.effectWinObj = Make("EffectWin", null, 0, 0);
		ms.effectWinObj.SetActive(false);
		ms.effectAnItem = Prefab(new GameObject("EffectAnItem"));
		ms.s1Up = Prefab(new GameObject("S1Up"));
		var text = new GameObject("TextCoinAdd");
		text.AddComponent<tk2dTextMesh>();
		text.AddComponent<Item_Coin_Controller>().typeItem = TypeItem.text;
		ms.textCoinAdd_obj = Prefab(text);
		var coin = new GameObject("SpriteCoinAdd");
		coin.AddComponent<tk2dSprite>();
		coin.AddComponent<Item_Coin_Controller>().typeItem = TypeItem.coin;
		ms.spriteCoinAdd_obj = Prefab(coin);
		var bullet = Make("BulletEnemy4", null, 0, 0, "BulletEnemy");
		Box(bullet, 0.16f, 0.16f, true);
		var body = bullet.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.velocity = new Vector2(-1.5f, 0);
		ms.bulletEnemy4 = Prefab(bullet);
		ms.mask_HeadTrigger = 1 << BRICK;
		ms.mask_DefaultMap = SOLID;
		ms.layerEnemy = 1 << ENEMY | 1 << HEAD;

		var player = Make("Player", null, -2f, G + 0.18f, "Player");
		var pc = player.AddComponent<PlayerController>();
		Mover(player, 0.28f, 0.36f);
		pc.shieldObj = Make("Shield", player.transform, 0, 0);
		pc.shieldObj.SetActive(false);
		var fire = new GameObject("BulletPlayer");
		fire.AddComponent<BulletPlayer_Controller>().bulletMask = 1 << ENEMY | 1 << PLANT;
		Mover(fire, 0.12f, 0.1f).offset = new Vector2(0, 0.06f);
		pc.bullet_Obj = Prefab(fire);

		var items = new GameObject[3];
		items[0] = Item<Item_Nam_Controller>("ItemNam", "Nam_Phongto");
		items[1] = new GameObject("ItemHoa") { tag = "Hoa" };
		items[1].AddComponent<Item_Hoa_Controller>();
		Box(items[1], 0.26f, 0.08f, true);
		Prefab(items[1]);
		items[2] = Item<Item_Sao_Controller>("ItemSao", "Sao");
		for (int n = 1; n <= 10; n++)
		{
			typeof(MainScene).GetField("level" + n).SetValue(ms, Level(n, items));
		}
	}

	// Every level has the same plan: ground with a pit, the bricks, one enemy of each type, a plant in
	// a pipe, a vertical and a horizontal pipe (to levels up to 10), the flag pole, turn markers at the
	// ends and before the pit.
	static GameObject Level(int n, GameObject[] items)
	{
		var level = new GameObject("Level" + n);
		var t = level.transform;
		Solid("GroundA", t, 3.5f, G - 0.2f, 15, 0.4f, GROUND);
		Solid("GroundB", t, 26f, G - 0.2f, 28, 0.4f, GROUND);
		Box(Make("DoiHuong", t, -3.4f, 0, "DoiHuong"), 0.1f, 3, true);
		Box(Make("DoiHuong", t, 39.6f, 0, "DoiHuong"), 0.1f, 3, true);
		Box(Make("DoiHuong", t, 10.5f, 0, "DoiHuong"), 0.1f, 3, true);
		Brick(t, "BrickCoin", 0, 3, null);
		Brick(t, "BrickNam", 1.5f, 1, items[0]);
		Brick(t, "BrickHoa", 3f, 1, items[1]);
		Brick(t, "BrickSao", 4.5f, 1, items[2]);
		Brick(t, "Brick", 1.82f, 0, null);
		Enemy(t, TypeEnemy.Enemy1, 8f, G + 0.15f);
		Enemy(t, TypeEnemy.Enemy2, 14f, G + 0.15f);
		Enemy(t, TypeEnemy.Enemy3, 18f, G + 0.15f);
		Enemy(t, TypeEnemy.Enemy4, 22f, -0.6f);
		Solid("Pipe", t, 26f, G + 0.3f, 0.6f, 0.6f, PIPE);
		var plant = Make("Plant", t, 26f, G + 0.3f, "HoaAnThit", PLANT);
		plant.AddComponent<EnemyHoaController>();
		Box(plant, 0.3f, 0.3f, true);
		Solid("PipeDoc", t, 30f, G + 0.3f, 0.6f, 0.6f, PIPE);
		Pipe(t, "MatCongDoc", 30f, G + 0.75f, 0.4f, 0.3f, TypeMatCong.Doc, System.Math.Min(n + 1, 10));
		Solid("PipeNgang", t, 33.5f, G + 0.3f, 0.6f, 0.6f, PIPE);
		Pipe(t, "MatCongNgang", 33.05f, G + 0.25f, 0.3f, 0.5f, TypeMatCong.Ngang, System.Math.Min(n + 2, 10));
		var pole = Make("CotCo", t, 37f, G + 1.5f, "CotCo");
		Box(pole, 0.1f, 3, true);
		Make("LaCoLevel" + n, pole.transform, 0, 1f).AddComponent<CotCoControler>();
		level.SetActive(false);
		return level;
	}

	#region Parts

	static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged", int layer = 0)
	{
		var go = new GameObject(name) { tag = tag, layer = layer };
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Solid(string name, Transform parent, float x, float y, float w, float h, int layer, string tag = "Untagged")
	{
		var go = Make(name, parent, x, y, tag, layer);
		Box(go, w, h, false);
		return go;
	}

	// What a CharacterController2D moves: its trigger box and a kinematic body.
	static BoxCollider2D Mover(GameObject go, float w, float h)
	{
		go.AddComponent<CharacterController2D>().platformMask = SOLID;
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		go.AddComponent<tk2dSpriteAnimator>();
		go.AddComponent<tk2dSprite>();
		return Box(go, w, h, true);
	}

	static GameObject Prefab(GameObject go)
	{
		Host.MakePrefab(go);
		return go;
	}

	static GameObject Item<T>(string name, string tag) where T : Component, new()
	{
		var go = new GameObject(name) { tag = tag };
		go.AddComponent<T>();
		// Low enough that the bumping head, carried up with the block, does not reach it, and that the
		// star, 0.2 above the block's centre when it starts to move, stands on the block's top.
		Mover(go, 0.26f, 0.08f);
		return Prefab(go);
	}

	static UILabel Label(string name, string text)
	{
		var label = new GameObject(name).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static GameObject Popup<T>(string name) where T : Component, new()
	{
		var go = new GameObject(name);
		go.AddComponent<T>();
		go.SetActive(false);
		return go;
	}

	static void Brick(Transform level, string name, float x, int numItem, GameObject itemObj)
	{
		var brick = Solid(name, level, x, G + 1.16f, 0.32f, 0.32f, BRICK, "Brick");
		var controller = brick.AddComponent<Brick_Item_Controller>();
		controller.numItem = numItem;
		controller.itemObj = itemObj;
	}

	static void Enemy(Transform level, TypeEnemy type, float x, float y)
	{
		var enemy = Make(type.ToString(), level, x, y, type == TypeEnemy.Enemy2 ? "Enemy2" : "Enemy", ENEMY);
		Box(Make("Head", enemy.transform, 0, 0.18f, "head_enemy", HEAD), 0.3f, 0.06f, true);
		var controller = enemy.AddComponent<EnemyController>();
		controller.typeEnemy = type;
		controller.enemyCanDoiHuong = type == TypeEnemy.Enemy1 || type == TypeEnemy.Enemy2;
		controller.groundMask = SOLID;
		controller.groundMaskBrick = 1 << BRICK | 1 << PIPE;
		controller.posEnemy3FlyMax = 4;
		controller.posEnemy4Min = -0.6f;
		controller.posEnemy4Max = 0.4f;
		controller.posEnemyShootMin = -0.4f;
		controller.posEnemyShootMax = 0.2f;
		Mover(enemy, 0.3f, 0.3f);
	}

	static void Pipe(Transform level, string name, float x, float y, float w, float h, TypeMatCong type, int numLevelNext)
	{
		var go = Make(name, level, x, y);
		Box(go, w, h, true);
		var pipe = go.AddComponent<MatCongController>();
		pipe.typeMatCong = type;
		pipe.numLevelNext = numLevelNext;
	}

	#endregion
}
