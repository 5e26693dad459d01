// The start: does the engine's part and no more. It builds the scenes "Loading" and "Runner_1" out of the
// game's own scripts, wired as they look each other up, runs frames, and turns typed lines into touches
// and keys. Art is a blank placeholder: empty objects, nothing is drawn.
using System;
using PathologicalGames;
using UnityEngine;

public static class Game {

	/// <summary>
	/// Length of every frame that Do and Wait run; Wait turns seconds into whole frames of this
	/// length.
	/// </summary>
	public const float FrameTime = 1f / 30f;
	/// <summary>
	/// Height of the player's lane; PortalB sits at -Lane, 2.5, on the opposite side.
	/// </summary>
	const float Lane = -2.5f;
	// The first run: the tutorial, then pickups; the level blocks come after these.
	const int FirstBlocks = 4;

	/// <summary>
	/// Set by the LoadScene callback and cleared by Wait, which then runs one more frame.
	/// </summary>
	static bool loaded;
	/// <summary>
	/// One empty object under the inactive Prefabs, handed to every effect field in the scene.
	/// </summary>
	static Transform effect;
	/// <summary>
	/// Template that each turret cannon is given; it lives under Prefabs, so it stays inactive.
	/// </summary>
	static GameObject turretMissile;

	/// <summary>
	/// Boot runs before the callback is set, and Loading is built directly, so loaded stays false
	/// for it; later scenes arrive through LoadScene after a frame has cleared the old one.
	/// </summary>
	public static void Start() {
		EngineHost.Boot();
		EngineHost.LoadScene = level => { loaded = true; Build(level); };
		Build("Loading");
	}

	/// <summary>
	/// A name other than Loading or Runner_1 builds nothing and leaves the scene empty.
	/// </summary>
	static void Build(string level) {
		if (level == "Loading") {
			new GameObject("Loading").AddComponent<Loading>();
		} else if (level == "Runner_1") {
			BuildRunner();
		}
	}

	// One typed line: tap, tap NAME, swipe, wait SECONDS, back.
	public static void Do(string line) {
		// Count 2 keeps the rest of the line as one word, so "tap Bomb_T1" gives two words; a
		// blank line gives none and runs no frame.
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		if (words[0] == "tap" || words[0] == "swipe") {
			// A plain tap or swipe picks nothing; a named one picks the object found by that name.
			EasyTouch.FingerDown(new Vector3(0f, 0f, 0f), words.Length > 1 ? GameObject.Find(words[1]) : null);
			// EasyTouch swipes past 30 points, so an up point at x 200 gives a swipe and one at 0
			// a tap, then TouchUp follows.
			EasyTouch.FingerUp(new Vector3(words[0] == "swipe" ? 200f : 0f, 0f, 0f));
			// One frame lets the scripts answer the gesture before the status line is read.
			Wait(FrameTime);
		} else if (words[0] == "wait" && words.Length > 1) {
			// Invariant culture, so "0.5" parses with a dot in any locale.
			Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
		} else if (words[0] == "back") {
			// The key is only queued; it reads as down during the next frame, which Wait runs.
			EngineHost.PressKey(KeyCode.Escape);
			Wait(FrameTime);
		} else {
			// Unknown lines, and a wait without seconds, run no frame.
			Console.WriteLine("unknown line: " + line);
		}
	}

	public static void Wait(float seconds) {
		// The 0.001 keeps float error from adding a frame: 1 second gives 30 frames, 0.05 gives
		// ceil(1.499) = 2, and 0 gives none.
		int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
		// Stops early once Application.Quit sets Quitting.
		for (int i = 0; i < frames && !EngineHost.Quitting; i++) EngineHost.Frame(FrameTime);
		// A scene loaded in the last frame shows its first frame before anything is typed.
		if (loaded && !EngineHost.Quitting) {
			loaded = false;
			EngineHost.Frame(FrameTime);
		}
	}

	// One line read from the real objects.
	public static string Status() {
		// Master exists only in Runner_1, so in the Loading scene the line is just "loading".
		GameObject m = GameObject.Find("Master");
		if (!m) return "loading";
		Master_Runner master = m.GetComponent<Master_Runner>();
		// Found by name; BuildRunner makes Player along with Master.
		Runner_Player player = GameObject.Find("Player").GetComponent<Runner_Player>();
		return "coins " + master.coinsText.text + " | time " + master.timeText.text + " | missiles " + master.missilesText.text
			+ " | speed " + master.GetSpeed().ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)
			+ " | " + (master.IsPause() ? "paused" : "running")
			+ " | gravity " + (player.rigidbody.constantForce.force.y > 0f ? "up" : "down")
			+ " | shield " + (player.shieldObj.activeSelf ? "on" : "off")
			+ " | zeppelin " + (player.transform.FindChild("Zeppelin") ? "on" : "off");
	}

	/// <summary>
	/// Every scene object is made here; a null parent makes a root, and z is always 0.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y) {
		GameObject go = new GameObject(name);
		// Parent first, so x and y are relative to it.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	// An object with a collider box.
	static GameObject Item(string name, Transform parent, float x, float y) {
		// The default box is 1 by 1 by 1; EngineHost meets two boxes when their centres are closer
		// than half their summed sizes on every axis.
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<Collider>();
		return go;
	}

	/// <summary>
	/// The child a pickup hides when used, at the item's own origin.
	/// </summary>
	static Transform Mesh(GameObject item) {
		return Obj("Mesh", item.transform, 0f, 0f).transform;
	}

	static tk2dTextMesh Text(string name, Transform parent) {
		return Obj(name, parent, 0f, 0f).AddComponent<tk2dTextMesh>();
	}

	// A HUD counter under a parent that carries the label's animation.
	static tk2dTextMesh Counter(string name, Transform hud) {
		// The holder is named, for example, "CoinsLabel" and the text under it "Coins".
		GameObject holder = Obj(name + "Label", hud, 0f, 0f);
		holder.AddComponent<Animation>();
		return Text(name, holder.transform);
	}

	static void BuildRunner() {
		// The pools are static and outlive Clear, so they are emptied before this run makes its
		// own.
		PoolManager.Pools.Clear();
		Transform prefabs = Obj("Prefabs", null, 0f, 0f).transform;
		// Everything under Prefabs is inactive, so the triggers and bodies of the templates are
		// skipped.
		prefabs.gameObject.SetActive(false);
		effect = Obj("Effect", prefabs, 0f, 0f).transform;
		turretMissile = Missile("TurretMissile", prefabs, true);

		// Made first, so that its overlaps are handled first.
		GameObject cube = Item("Cube_L", null, -10f, 0f);
		// 40 tall at x -10, so it meets anything at that x in either lane.
		cube.GetComponent<Collider>().size = new Vector3(1f, 40f, 1f);
		cube.AddComponent<Cube_L>();

		// Master before Player, so its pairs also come first in Triggers.
		Master_Runner master = BuildMaster(prefabs);
		BuildPlayer(prefabs);

		Transform wheels = Obj("Wheels", null, -5f, -3f).transform;
		for (int i = 0; i < 2; i++) {
			// i - 0.5 puts the wheels at x -0.5 and 0.5 in Wheels.
			Rotate_Wheels_CS wheel = Obj("Wheel" + (i + 1), wheels, i - 0.5f, 0f).AddComponent<Rotate_Wheels_CS>();
			wheel.wheelRotation = new Vector3(0f, 0f, -90f);
			wheel.direction = 1f;
		}
		Obj("Planet", null, 0f, -30f).AddComponent<Rotate_Planet_CS>().planetRotation = new Vector3(0f, 0f, 5f);
		Obj("Gear", null, 8f, 4f).AddComponent<Rotate_CS>();

		// layer_1: the home block with its HomeFirst on Cube_L, then the first blocks with the tutorial.
		Transform layer = master.layer_1;
		// Home at x -10 puts HomeFirst at (-10, -2.5), inside Cube_L's box.
		HomeBlock(layer, -10f);
		// Root objects kept inactive; the tutorial scripts get them as Transforms.
		GameObject panel_1 = Obj("TutorialPanel_1", null, 0f, 0f);
		GameObject panel_2 = Obj("TutorialPanel_2", null, 0f, 0f);
		panel_1.SetActive(false);
		panel_2.SetActive(false);
		for (int i = 1; i <= FirstBlocks; i++) {
			// Blocks start at x 5, 20, 35 and 50, 15 apart, so each End at local 15 sits where the
			// next block starts.
			GameObject block = Block("First" + i, layer, 5f + 15f * (i - 1));
			// These first blocks end with Last_Obj_Destroy; pooled blocks end with Last_Obj and
			// their pool name.
			Item("End", block.transform, 15f, Lane).AddComponent<Last_Obj_Destroy>();
			if (i == 1) {
				// On the player when the level opens.
				Item("Tutorial_1", block.transform, -10f, Lane).AddComponent<Tutorial_1>().tutorial_1 = panel_1.transform;
				// The bombs sit at local x 3 and 4.5, y 10; the player's box reaches y 4 at most
				// (|dy| under 6.5 from -2.5), so the lane never meets them.
				Transform bombs = Obj("TutorialBombs", block.transform, 3f, 10f).transform;
				for (int b = 1; b <= 2; b++) {
					GameObject bomb = Item("Bomb_T" + b, bombs, 1.5f * (b - 1), 0f);
					bomb.tag = "Tappable";
					bomb.AddComponent<Bombs_Tutorial>().destr_effect = effect;
				}
				Item("Tutorial_1End", block.transform, 8f, Lane).AddComponent<Tutorial_1End>().tutorial_1 = panel_1.transform;
				Item("Tutorial_2", block.transform, 12f, Lane).AddComponent<Tutorial_2>().tutorial_2 = panel_2.transform;
			} else {
				// Blocks 2 to 4: coins at x 3 to 5, then a pickup at 10, the zeppelin in block 3
				// and a shield in blocks 2 and 4.
				Transform[] coins = Coins(block.transform, 4f);
				Transform pickup = i == 3 ? Zeppelin(block.transform, 10f) : Shield(block.transform, 10f);
				block.GetComponent<Runner_Obj>().stuff = new Transform[] { coins[0], coins[1], coins[2], pickup };
			}
			// Only First4, the last of them, carries the LastObj tag.
			if (i == FirstBlocks) block.tag = "LastObj";
		}

		// Last, because Touch looks up Player by name.
		Touch(master);
	}

	static Master_Runner BuildMaster(Transform prefabs) {
		Master_Runner master = new GameObject("Master").AddComponent<Master_Runner>();
		master.layer_1 = Obj("layer_1", null, 0f, 0f).transform;

		// A root Home copy, inactive, that master holds apart from layer_1.
		master.blockHome = HomeBlock(null, 0f).transform;
		master.blockHome.gameObject.SetActive(false);
		master.blocksAssetLev_2 = Obj("BlocksLev_2", null, 0f, 0f).transform;
		master.blocksAssetZeppelinLev_1 = Obj("BlocksZeppelinLev_1", null, 0f, 0f).transform;

		// Four level blocks Block1..Block4, two zeppelin blocks ZBlock1..ZBlock2 and two pause
		// blocks PBlock1..PBlock2, which stay empty since no fill is given.
		master.blocksAsset_1 = Pool("Blocks", "Block", 4, prefabs, LevelBlock);
		master.blocksAssetZeppelin_1 = Pool("ZeppelinBlocks", "ZBlock", 2, prefabs, ZeppelinBlock);
		master.blocksAssetPause_1 = Pool("PauseBlocks", "PBlock", 2, prefabs, null);

		Transform hud = Obj("HUD", null, 0f, 0f).transform;
		master.coinsText = Counter("Coins", hud);
		master.timeText = Counter("Time", hud);
		master.missilesText = Counter("Missiles", hud);
		master.logger = Text("Logger", hud);
		master.playGui = Obj("PlayGui", null, 0f, 0f).transform;
		master.labelsGoodEffect = effect;

		Transform menu = Obj("Menu", null, 0f, 0f).transform;
		foreach (string label in new string[] { "Label_MoreGames", "Label_Facebook", "Label_Rate", "Label_Submit" }) {
			Obj(label, menu, 0f, 0f);
		}
		// Found by name right after the loop made it.
		Transform submit = GameObject.Find("Label_Submit").transform;
		master.submitUp = Text("SubmitUp", submit);
		master.submitDown = Text("SubmitDown", submit);
		return master;
	}

	static void BuildPlayer(Transform prefabs) {
		// At x -5 in the lane; its 12-tall box meets items at Lane (dy 0) and at -Lane (dy 5),
		// since 5 * 2 < 12 + 1.
		GameObject go = Item("Player", null, -5f, Lane);
		// Tall enough to meet the lane from the floor and from the ceiling.
		go.GetComponent<Collider>().size = new Vector3(1f, 12f, 1f);
		go.AddComponent<Rigidbody>();
		go.AddComponent<ConstantForce>();
		go.AddComponent<AudioSource>();
		Transform tank = Obj("Tank", go.transform, 0f, 0f).transform;
		Transform subTank = Obj("SubTank", tank, 0f, 0f).transform;
		Obj("TankSmoke", subTank, -0.5f, 0f).AddComponent<ParticleSystem>();
		Obj("CannonStart", subTank, 0.5f, 0f);
		Obj("AntiG_Part", go.transform, 0f, 0f).AddComponent<ParticleSystem>();

		Runner_Player player = go.AddComponent<Runner_Player>();
		GameObject shield = Obj("ShieldEffect", go.transform, 0f, 0f);
		Obj("Sphere_1", shield.transform, 0f, 0f);
		Obj("Sphere_2", shield.transform, 0f, 0f);
		shield.AddComponent<Shield_Effect>();
		// Shield and zeppelin both start inactive; Status reads the shield's activeSelf.
		shield.SetActive(false);
		player.shieldObj = shield;

		GameObject zeppelin = Obj("ZeppelinHolder", go.transform, 0f, 0f);
		Obj("Zeppelin", zeppelin.transform, 0f, 0f);
		zeppelin.SetActive(false);
		player.zeppelin = zeppelin.transform;

		// The player's template, not an enemy missile, kept under Prefabs.
		player.missile = Missile("Missile", prefabs, false);
		player.explosionEffect = effect;
		player.zeppelinTransformationEffect = effect;
	}

	static GameObject Missile(string name, Transform prefabs, bool enemy) {
		GameObject missile = Item(name, prefabs, 0f, 0f);
		missile.AddComponent<Runner_Missile>().enemy = enemy;
		return missile;
	}

	// The touch object with the leaderboard and Facebook scripts.
	static void Touch(Master_Runner master) {
		// All four scripts sit on one object and share the HUD's Logger text.
		GameObject go = new GameObject("Touch");
		GoogleLeaderboardCS leaderboard = go.AddComponent<GoogleLeaderboardCS>();
		leaderboard.logTxt = master.logger;
		FacebookCS facebook = go.AddComponent<FacebookCS>();
		facebook.logTxt = master.logger;
		EasyTouch_Runner touch = go.AddComponent<EasyTouch_Runner>();
		touch.runnerPlayer = GameObject.Find("Player").GetComponent<Runner_Player>();
		touch.master = master;
		touch.googleLeaderboard = leaderboard;
		touch.facebookCs = facebook;
	}

	// A pool of blocks named name1..nameN, and the info that names them.
	static BlocksAsset_Info Pool(string poolName, string name, int num, Transform prefabs, Func<Transform, string, float, GameObject> fill) {
		// Registered by pool name; the indexer replaces a pool of the same name.
		SpawnPool pool = new SpawnPool();
		PoolManager.Pools[poolName] = pool;
		for (int i = 1; i <= num; i++) {
			// Without a fill the block is left empty, as for the pause pool.
			GameObject block = fill != null ? fill(prefabs, name + i, 0f) : Block(name + i, prefabs, 0f);
			Item("End", block.transform, 15f, Lane).AddComponent<Last_Obj>().poolName = poolName;
			// The prefab key is the same name+i the info describes, for i from 1 to num.
			pool.prefabs[name + i] = block.transform;
		}
		// The info object is a root and stays active, unlike the templates.
		BlocksAsset_Info info = new GameObject(poolName + "_Info").AddComponent<BlocksAsset_Info>();
		info.poolName = poolName;
		info.name = name;
		info.num = num;
		return info;
	}

	static GameObject Block(string name, Transform parent, float x) {
		// Every block is a body at y 0 that Frame moves by its velocity unless kinematic; stuff
		// starts as an empty array, not null.
		GameObject block = Obj(name, parent, x, 0f);
		block.AddComponent<Rigidbody>();
		block.AddComponent<Runner_Obj>().stuff = new Transform[0];
		return block;
	}

	/// <summary>
	/// Named "Home" wherever it is made, with HomeFirst at local 0 and HomeLast at 15 in the lane.
	/// </summary>
	static GameObject HomeBlock(Transform parent, float x) {
		GameObject home = Block("Home", parent, x);
		home.AddComponent<Runner_Home_Obj>();
		Item("HomeFirst", home.transform, 0f, Lane).AddComponent<First_Home_Obj>();
		Item("HomeLast", home.transform, 15f, Lane).AddComponent<Last_Home_Obj>();
		return home;
	}

	// Every pickup and hazard in the player's lane, in the order the player meets them.
	static GameObject LevelBlock(Transform parent, string name, float x) {
		GameObject block = Block(name, parent, x);
		Transform t = block.transform;
		// At y 6, 8.5 above the lane, out of the player's reach.
		Item("SubObj", t, 0f, 6f).AddComponent<Runner_SubObj>();
		// Coins at x 1 to 3; then FireBlock 4, shield 5.5, bomb 7, moving bomb 8.5, laser wall 10,
		// turret 11.5, weight 12.5, reducer 13.3 and portals 14, before End at 15.
		Transform[] coins = Coins(t, 2f);

		Item("FireBlock", t, 4f, Lane).AddComponent<Runner_Stuff_FireBlock>().destr_effect = effect;
		Transform shield = Shield(t, 5.5f);

		Transform bomb = Bomb(t, 7f);
		Transform move = Pickup<Runner_Stuff_Bomb_Move>("BombMove", t, 8.5f, (item, mesh) => { item.destr_effect = effect; item.bomb = mesh; });
		move.tag = "Tappable";

		Item("LaserWall", t, 10f, Lane).AddComponent<Runner_Stuff_LaserWall>();

		// The holder has no box; body and collider both sit at its origin, and the collider script
		// is given the holder.
		Transform turret = Obj("Turret", t, 11.5f, Lane).transform;
		Item("TurretBody", turret, 0f, 0f).AddComponent<Turrets>().destr_effect = effect;
		Runner_TurretsCollider turretCollider = Item("TurretCollider", turret, 0f, 0f).AddComponent<Runner_TurretsCollider>();
		turretCollider.destr_effect = effect;
		turretCollider.turret = turret;
		Obj("TurretCannon", turret, 0f, 0f).AddComponent<TurretsCannon>().missile = turretMissile;

		Transform weight = Pickup<Runner_Stuff_Weight>("Weight", t, 12.5f, (item, mesh) => { item.destr_effect = effect; item.weight = mesh; });

		Item("Reducer", t, 13.3f, Lane).AddComponent<Runner_Stuff_Reducer>();

		GameObject portalA = Item("PortalA", t, 14f, Lane);
		// Each portal is given the other as its otherPortal.
		GameObject portalB = Item("PortalB", t, 14f, -Lane);
		portalA.AddComponent<Runner_Stuff_Portal>().otherPortal = portalB.transform;
		portalB.AddComponent<Runner_Stuff_Portal>().otherPortal = portalA.transform;

		// Only coins, pickups, bombs and the turret collider go into stuff; FireBlock, LaserWall,
		// Reducer, the portals and SubObj do not.
		block.GetComponent<Runner_Obj>().stuff = new Transform[] { coins[0], coins[1], coins[2], shield, bomb, move, turretCollider.transform, weight };
		return block;
	}

	// Coins and a bomb, for the zeppelin.
	static GameObject ZeppelinBlock(Transform parent, string name, float x) {
		GameObject block = Block(name, parent, x);
		// Coins at x 2 to 4, the bomb at 9.
		Transform[] coins = Coins(block.transform, 3f);
		block.GetComponent<Runner_Obj>().stuff = new Transform[] { coins[0], coins[1], coins[2], Bomb(block.transform, 9f) };
		return block;
	}

	// A group of three coins around x.
	static Transform[] Coins(Transform block, float x) {
		Transform group = Obj("Coins", block, x, Lane).transform;
		Transform[] coins = new Transform[3];
		for (int i = 0; i < 3; i++) {
			// i - 1 spreads them at -1, 0 and 1, so a group at x 4 puts coins at 3, 4 and 5;
			// neighbouring boxes do not overlap, since 1 * 2 is not below 2.
			GameObject item = Item("Coin", group, i - 1f, 0f);
			Runner_Stuff_Coin coin = item.AddComponent<Runner_Stuff_Coin>();
			coin.destr_effect = effect;
			coin.perfectEffect = effect;
			coin.coin = Mesh(item);
			coins[i] = item.transform;
		}
		return coins;
	}

	// A pickup or hazard in the lane, wired to the effect and to the mesh that it hides when used.
	static Transform Pickup<T>(string name, Transform block, float x, Action<T, Transform> wire) where T : Component, new() {
		// The new() constraint matches AddComponent<T>; wire gets the component and its Mesh
		// child.
		GameObject item = Item(name, block, x, Lane);
		wire(item.AddComponent<T>(), Mesh(item));
		return item.transform;
	}

	static Transform Bomb(Transform block, float x) {
		// Tagged Tappable, like the moving bomb and the tutorial bombs.
		Transform bomb = Pickup<Runner_Stuff_Bomb>("Bomb", block, x, (item, mesh) => { item.destr_effect = effect; item.bomb = mesh; });
		bomb.tag = "Tappable";
		return bomb;
	}

	static Transform Zeppelin(Transform block, float x) {
		return Pickup<Runner_Stuff_Zeppelin>("ZeppelinPickup", block, x, (item, mesh) => { item.destr_effect = effect; item.zeppelin = mesh; });
	}

	static Transform Shield(Transform block, float x) {
		return Pickup<Runner_Stuff_Shield>("ShieldPickup", block, x, (item, mesh) => { item.destr_effect = effect; item.shield = mesh; });
	}
}
