/*
 * Exercises each feature of the game once, from loading to sharing, through the helpers inherited
 * from Play: Open or Run start the game from a fresh preferences file, Next asks Master for a
 * block and returns its last component of a type, Meet sets an item on the player, and Do, Frame
 * and Game.Wait drive typed input and time. Assertions read the UI texts, the player's gravity and
 * position, and private state through reflection where needed. Tests share the game's static state
 * and the PlayerPrefs.txt file, so they rely on Play disabling parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// One short test a job of the game.
public class JobTests : Play {

	[Fact]
	public void Loading_loads_Runner_1_after_10_seconds() {
		// Master must appear between 9.9 and 10.1 seconds after start, which bounds the loading
		// time.
		Game.Start();
		Game.Wait(9.9f);
		Assert.Null(GameObject.Find("Master"));
		Game.Wait(0.2f);
		Assert.NotNull(GameObject.Find("Master"));
	}

	[Fact]
	public void Home_opens_paused_showing_the_saved_bests() {
		// Preferences are key=value lines written to PlayerPrefs.txt before the game starts.
		Open("bestCoins=7\nbestTime=42\n");
		Assert.True(master.IsPause());
		Assert.Equal(0f, master.GetSpeed());
		Assert.Equal("7", master.coinsText.text);
		Assert.Equal("42", master.timeText.text);
		Assert.Equal("5", master.missilesText.text);
	}

	[Fact]
	public void A_tap_starts_a_run() {
		Run("bestCoins=7\nbestTime=42\n");
		Assert.False(master.IsPause());
		Assert.Equal(-3.5f, master.GetSpeed());
		Assert.Equal("0", master.coinsText.text);
		Transform wheel = GameObject.Find("Wheel1").transform;
		float angle = wheel.localEulerAngles.z;
		Game.Wait(1f);
		Assert.NotEqual(angle, wheel.localEulerAngles.z);
	}

	[Fact]
	public void Blocks_keep_coming_and_go_back_to_their_pools() {
		Run();
		player.Shield(1000f);
		Transform first = GameObject.Find("First2").transform;
		float x = first.position.x;
		Game.Wait(1f);
		// At speed -3.5, one second moves the block 3.5 to the left, checked to one decimal.
		Assert.Equal(x - 3.5f, first.position.x, 1);

		List<string> spawned = new List<string>();
		HashSet<Runner_Obj> active = new HashSet<Runner_Obj>(), instances = new HashSet<Runner_Obj>();
		for (int i = 0; i < 120 * 30; i++) {
			player.Shield(1f);
			Frame();
			// Inactive objects are skipped here, so a block returned to its pool drops out and
			// counts as newly spawned when it reappears.
			HashSet<Runner_Obj> now = new HashSet<Runner_Obj>(master.layer_1.GetComponentsInChildren<Runner_Obj>());
			foreach (Runner_Obj block in now) {
				if (!active.Contains(block) && block.name.EndsWith("(Clone)")) spawned.Add(block.name);
				if (block.name.EndsWith("(Clone)")) instances.Add(block);
			}
			active = now;
		}
		// More than 12 spawns, no name twice in a row, and fewer distinct clones than spawns,
		// which shows that instances are reused.
		Assert.True(spawned.Count > 12);
		for (int i = 1; i < spawned.Count; i++) Assert.NotEqual(spawned[i - 1], spawned[i]);
		Assert.True(instances.Count < spawned.Count);
		Assert.Null(GameObject.Find("First1"));
	}

	[Fact]
	public void Time_scores_ten_a_second_and_the_speed_ramps() {
		Run();
		player.Shield(1000f);
		Game.Wait(1f);
		// Ten points a second; the range allows for where the last frame falls.
		Assert.InRange(int.Parse(master.timeText.text), 9, 10);
		Game.Wait(14.1f);
		// 15.1 seconds in, one ramp step: -3.5 times 1.1 = -3.85.
		Assert.Equal(-3.85f, master.GetSpeed(), 3);
		Assert.True(master.timeText.transform.parent.animation.isPlaying);
		Assert.Equal(2, master.timeText.transform.parent.childCount);
	}

	[Fact]
	public void A_tap_flips_gravity() {
		Run();
		Transform tank = player.transform.FindChild("Tank");
		ParticleSystem antiG = player.transform.FindChild("AntiG_Part").GetComponent<ParticleSystem>();
		Assert.Equal(40f, Gravity);
		Do("tap");
		Assert.Equal(-40f, Gravity);
		// With gravity at -40 the tank's localRotation y is 0 and the AntiG particles are stopped;
		// back at 40 it is 180 and they play.
		Assert.Equal(0f, tank.localRotation.y);
		Assert.True(antiG.isStopped);
		Do("tap");
		Assert.Equal(40f, Gravity);
		Assert.Equal(180f, tank.localRotation.y);
		Assert.False(antiG.isStopped);
	}

	[Fact]
	public void A_swiped_missile_destroys_the_bomb_ahead() {
		Run();
		Runner_Stuff_Bomb bomb = Next<Runner_Stuff_Bomb>();
		// Four units ahead, the bomb must be hit within 0.5 seconds, and the missile itself must
		// be gone by then.
		bomb.transform.position = player.transform.position + new Vector3(4f, 0f, 0f);
		Do("swipe");
		Assert.Equal("4", master.missilesText.text);
		Game.Wait(0.5f);
		Assert.False(bomb.bomb.gameObject.activeSelf);
		Assert.Null(GameObject.Find("Missile(Clone)"));
		Assert.False(Dead);
	}

	[Fact]
	public void Coins_count_and_beat_the_best() {
		Run();
		Runner_Stuff_Coin[] coins = Next<Runner_Obj>().GetComponentsInChildren<Runner_Stuff_Coin>();
		Transform block = coins[0].transform.parent.parent;
		Meet(coins[0]);
		Transform effect = block.FindChild("Effect(Clone)");
		// The effect appears at the collected coin's position, as a child of the block.
		Assert.Equal(coins[0].transform.position.x, effect.position.x, 3);
		Assert.Equal(coins[0].transform.position.y, effect.position.y, 3);
		Assert.Equal("1", master.coinsText.text);
		Assert.Equal(1, master.BestCoins());
		Assert.Equal(2, master.coinsText.transform.parent.childCount);
		int effects = block.childCount;
		Meet(coins[1]);
		// The second coin adds one child to the block and the third two more, while the score
		// panel keeps its 2 children.
		Assert.Equal(effects + 1, block.childCount);
		Meet(coins[2]);
		Assert.Equal(effects + 3, block.childCount);
		Assert.Equal("3", master.coinsText.text);
		Assert.Equal(3, master.BestCoins());
		Assert.Equal(2, master.coinsText.transform.parent.childCount);
	}

	[Fact]
	public void A_shield_lasts_3_seconds_and_stops_hazards() {
		Run();
		Meet(Next<Runner_Stuff_Shield>());
		Assert.True(player.shieldObj.activeSelf);
		Meet(Next<Runner_Stuff_Bomb>());
		Assert.False(Dead);
		Game.Wait(3f);
		Assert.False(player.shieldObj.activeSelf);
	}

	[Fact]
	public void The_weight_pulls_gravity_down() {
		Run();
		Assert.Equal(40f, Gravity);
		Meet(Next<Runner_Stuff_Weight>());
		Assert.Equal(-40f, Gravity);
	}

	[Fact]
	public void The_zeppelin_rises_lowers_on_a_touch_and_brings_its_blocks() {
		Run();
		Meet(GameObject.Find("ZeppelinPickup").transform);
		Assert.NotNull(player.transform.FindChild("Zeppelin"));
		Frame();
		// The zeppelin's gravity takes a frame to apply and is half the usual 40; a tap reverses
		// it.
		Assert.Equal(20f, Gravity);
		Do("tap");
		Assert.Equal(-20f, Gravity);
		Assert.StartsWith("ZBlock", Next<Runner_Obj>().name);
	}

	[Fact]
	public void A_portal_sends_the_player_to_the_other_with_gravity_flipped() {
		Run();
		Next<Runner_Obj>();
		Runner_Stuff_Portal[] portals = master.layer_1.GetComponentsInChildren<Runner_Stuff_Portal>();
		// Next has just added the block, so its portals are the last ones found in layer_1.
		Transform other = portals[portals.Length - 1].transform;
		Meet(portals[portals.Length - 2]);
		Assert.Equal(other.position.y, player.transform.position.y);
		Assert.Equal(-40f, Gravity);
		float x = player.transform.position.x;
		Game.Wait(0.5f);
		Assert.Equal(x, player.transform.position.x);
		Assert.Equal(-40f, Gravity);
	}

	[Fact]
	public void The_reducer_is_consumed_and_scaled_by_the_speed() {
		Run();
		Runner_Stuff_Reducer reducer = Next<Runner_Stuff_Reducer>();
		Meet(reducer);
		Assert.False(reducer);
		FieldInfo timer = typeof(Runner_Player).GetField("timer_reducer", BindingFlags.Instance | BindingFlags.NonPublic);
		// The private timer holds 2 times 8 divided by the speed's 3.5, about 4.571.
		Assert.Equal(2f * 8f / 3.5f, (float)timer.GetValue(player), 3);
	}

	[Fact]
	public void A_bomb_kills() {
		Run();
		Meet(Next<Runner_Stuff_Bomb>());
		Assert.True(Dead);
		Assert.True(player.rigidbody.isKinematic);
		// On death the player turns kinematic and the world slows to -2.
		Assert.Equal(-2f, master.GetSpeed());
		Assert.Equal("LEADERBOARDS", master.submitUp.text);
	}

	[Fact]
	public void A_touched_bomb_goes_off_harmlessly() {
		Run();
		Runner_Stuff_Bomb bomb = Next<Runner_Stuff_Bomb>();
		// Renamed so the typed tap line can target this bomb by name.
		bomb.name = "Touched";
		Do("tap Touched");
		Assert.False(bomb.bomb.gameObject.activeSelf);
		Meet(bomb);
		Assert.False(Dead);
	}

	[Fact]
	public void After_death_the_world_runs_home() {
		Run("bestCoins=7\nbestTime=42\n");
		Do("swipe");
		Meet(Next<Runner_Stuff_Bomb>());
		Game.Wait(5.1f);
		Assert.True(master.IsPause());
		// Five seconds after death the world runs home paused at -21, six times the usual -3.5,
		// showing the saved best and a full 5 missiles again.
		Assert.Equal(-21f, master.GetSpeed());
		Assert.Equal("7", master.coinsText.text);
		Assert.Equal("5", master.missilesText.text);
		for (int i = 0; i < 600 && master.GetSpeed() != 0f; i++) Frame();
		Assert.Equal(0f, master.GetSpeed());
		Assert.NotNull(GameObject.Find("Home(Clone)"));
		Assert.Equal(new Vector3(-5f, -2.5f, 0f), player.transform.position);
		// Home puts the player at (-5, -2.5, 0), where Restart also puts it, and the next block is
		// a PBlock.
		Assert.StartsWith("PBlock", Next<Runner_Obj>().name);
	}

	[Fact]
	public void The_tutorial_pauses_and_its_bombs_are_cleared_by_taps() {
		Open();
		GameObject panel = GameObject.Find("TutorialPanel_1");
		Assert.NotNull(panel);
		Assert.True(player.isPauseTutorial());
		// Both tutorial bombs must be tapped before the pause ends.
		Do("tap Bomb_T1");
		Assert.True(master.IsPause());
		Do("tap Bomb_T2");
		Assert.False(master.IsPause());
		Assert.Null(GameObject.Find("Bomb_T1"));
		Assert.Null(GameObject.Find("Bomb_T2"));
		// Six seconds later the first panel hides and the second one exists.
		Game.Wait(6.1f);
		Assert.False(panel.activeSelf);
		Assert.NotNull(GameObject.Find("TutorialPanel_2"));
	}

	[Fact]
	public void A_pressed_label_grows_and_opens_its_store_page() {
		Open();
		Transform label = GameObject.Find("Label_Rate").transform;
		EasyTouch.FingerDown(new Vector3(0f, 0f, 0f), label.gameObject);
		Frame();
		// Pressing grows the label to 1.1; releasing restores 1 and opens the store page.
		Assert.Equal(1.1f, label.localScale.x);
		string output = Output(() => {
			EasyTouch.FingerUp(new Vector3(0f, 0f, 0f));
			Frame();
		});
		Assert.Equal(1f, label.localScale.x);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", output);
	}

	[Fact]
	public void Submit_after_a_new_best_submits_and_shows_the_board() {
		Run();
		Meet(Next<Runner_Stuff_Coin>());
		Meet(Next<Runner_Stuff_Bomb>());
		Assert.Equal("SUBMIT SCORE", master.submitUp.text);
		Game.Wait(5.1f);
		string output = Output(() => Do("tap Label_Submit", "wait 0.1"));
		Assert.Contains("Leaderboard Coins: 1", output);
		// The run's one coin is the first best, so the board holds exactly 1.
		Assert.Equal(new List<int> { 1 }, Singletone<GooglePlayManager>.instance.GetLeaderBoard("Coins"));
		Assert.Equal("Name: " + Environment.UserName, master.logger.text);
	}

	[Fact]
	public void Facebook_signs_in_and_posts_the_best_coins() {
		Open("bestCoins=12\n");
		// The first tap signs in and posts the saved best of 12; a second tap, already signed in,
		// posts a feed again.
		string output = Output(() => Do("tap Label_Facebook"));
		Assert.True(FB.IsLoggedIn);
		Assert.Contains("My last escape score: 12 coins", output);
		Assert.Contains("FB.Feed: ", Output(() => Do("tap Label_Facebook")));
	}

	[Fact]
	public void The_back_key_quits() {
		Open();
		Do("back");
		Assert.True(EngineHost.Quitting);
	}

	[Fact]
	public void Planet_wheels_gear_and_shield_turn() {
		Open();
		Transform planet = GameObject.Find("Planet").transform;
		Rotate_CS gear = GameObject.Find("Gear").GetComponent<Rotate_CS>();
		Transform sphere = player.shieldObj.transform.FindChild("Sphere_1");
		float angle = planet.localEulerAngles.z;
		Game.Wait(1f);
		// After one second the planet has turned 5 degrees and the gear reads 60; with
		// Rotate(true) and a shield, one more second leaves the gear at 35 and the shield sphere
		// at 20, and Rotate(false) brings the gear back to 60.
		Assert.Equal(angle + 5f, planet.localEulerAngles.z, 2);
		Assert.Equal(60f, gear.transform.localEulerAngles.y, 2);
		gear.Rotate(true);
		player.Shield(5f);
		Game.Wait(1f);
		Assert.Equal(35f, gear.transform.localEulerAngles.y, 2);
		Assert.Equal(20f, sphere.localEulerAngles.x, 2);
		gear.Rotate(false);
		Game.Wait(1f);
		Assert.Equal(60f, gear.transform.localEulerAngles.y);
		Do("tap");
		Assert.Equal(3.5f, GameObject.Find("Wheel2").GetComponent<Rotate_Wheels_CS>().rotationMult);
	}

	[Fact]
	public void Restart_puts_the_player_back_shielded_at_the_default_speed() {
		Open();
		player.Restart();
		Assert.Equal(new Vector3(-5f, -2.5f, 0f), player.transform.position);
		Assert.True(player.shieldObj.activeSelf);
		Assert.Equal(-3.5f, master.GetSpeed());
		Game.Wait(4.9f);
		Assert.True(player.shieldObj.activeSelf);
		Game.Wait(0.2f);
		Assert.False(player.shieldObj.activeSelf);
	}

	[Fact]
	public void Restart_clears_a_death_and_a_zeppelin() {
		Run();
		Meet(Next<Runner_Stuff_Bomb>());
		player.Restart();
		// After the restart a swipe fires again and the speed is back at -3.5.
		Do("swipe");
		Assert.Equal("4", master.missilesText.text);
		Assert.Equal(-3.5f, master.GetSpeed());
		Meet(GameObject.Find("ZeppelinPickup").transform);
		player.Restart();
		// A restart during a zeppelin brings plain Block prefabs back.
		Assert.StartsWith("Block", Next<Runner_Obj>().name);
	}
}
