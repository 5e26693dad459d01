/*
 * Checks the game's edge cases and failure paths: actions refused at zero or after death, which
 * hazards a shield stops, the speed ramp's cap, saving bests, sign-in fallbacks and block pools.
 * Each test restarts the game through Play's Open or Run before driving it with typed lines and
 * frames. The static FB.refuseLogin flag outlives a test, so the test that sets it clears it in a
 * finally block.
 */
using System;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class FaultTests : Play {

	[Fact]
	public void No_missile_at_zero_missiles_when_dead_or_on_the_way_home() {
		Run();
		Meet(Next<Runner_Stuff_Bomb>());
		Do("swipe");
		Assert.Equal("5", master.missilesText.text);
		Game.Wait(5.1f);
		Do("swipe");
		Assert.Equal("5", master.missilesText.text);
		for (int i = 0; i < 600 && master.GetSpeed() != 0f; i++) Frame();
		// Six swipes against five missiles: the text must end at 0, not below it.
		Do("swipe", "swipe", "swipe", "swipe", "swipe", "swipe");
		Assert.Equal("0", master.missilesText.text);
	}

	[Theory]
	[InlineData("BombMove")]
	[InlineData("LaserWall")]
	[InlineData("FireBlock")]
	public void A_hazard_kills(string hazard) {
		Run();
		Meet(Next<Runner_Obj>().transform.FindChild(hazard));
		Assert.True(Dead);
	}

	[Fact]
	public void A_turret_dies_on_contact_and_its_cannon_fires_a_missile_that_kills() {
		Run();
		Turrets body = Next<Turrets>();
		Transform block = body.transform.parent.parent;
		// Taken before Meet moves the body to the player plus 0.5 on x, so this is the body's
		// coming offset from the block, which the hit effect's local x must then match to 3
		// places.
		Vector3 offset = player.transform.position + new Vector3(0.5f, 0f, 0f) - block.position;
		Meet(body);
		Assert.False(body);
		Assert.Equal(offset.x, block.FindChild("Effect(Clone)").localPosition.x, 3);
		Assert.False(Dead);
		Transform turret = Next<TurretsCannon>().transform.parent;
		// Twenty units ahead of the player, the cannon's missile must kill between 3.9 and 4.9
		// seconds later.
		turret.position = player.transform.position + new Vector3(20f, 0f, 0f);
		Game.Wait(3.9f);
		Assert.False(Dead);
		Game.Wait(1f);
		Assert.True(Dead);
	}

	[Fact]
	public void A_shield_does_not_stop_the_left_edge() {
		Run();
		player.Shield(10f);
		player.transform.position = GameObject.Find("Cube_L").transform.position;
		Frame();
		Assert.True(Dead);
	}

	[Fact]
	public void A_fire_block_with_a_shield_flips_gravity_up() {
		Run();
		// This tap flips gravity to -40, so the fire block's flip shows as the return to 40.
		Do("tap");
		player.Shield(10f);
		Meet(Next<Runner_Stuff_FireBlock>());
		Assert.False(Dead);
		Assert.Equal(40f, Gravity);
	}

	[Fact]
	public void A_hit_as_a_zeppelin_costs_the_zeppelin_and_gives_10_seconds_of_shield() {
		Run();
		Runner_Stuff_Weight weight = Next<Runner_Stuff_Weight>();
		Meet(GameObject.Find("ZeppelinPickup").transform);
		Meet(weight);
		Frame();
		Assert.Equal(20f, Gravity);
		Meet(Next<Runner_Stuff_Bomb>());
		Assert.False(Dead);
		Assert.Null(player.transform.FindChild("Zeppelin"));
		// Out of the lane, where no other pickup comes.
		player.transform.position = new Vector3(-5f, 100f, 0f);
		Game.Wait(9.9f);
		Assert.True(player.shieldObj.activeSelf);
		Game.Wait(0.2f);
		Assert.False(player.shieldObj.activeSelf);
	}

	[Fact]
	public void Bests_are_saved_only_when_beaten_and_survive_a_restart() {
		// The run's time of about 10 beats the saved 5, while its single coin only ties the saved
		// 1.
		Run("bestCoins=1\nbestTime=5\n");
		Game.Wait(1f);
		Meet(Next<Runner_Stuff_Coin>());
		Meet(Next<Runner_Stuff_Bomb>());
		Assert.Equal("LEADERBOARDS", master.submitUp.text);
		// Restarts with the preferences the game itself wrote, so the shown bests are what was
		// saved.
		Open(System.IO.File.ReadAllText("PlayerPrefs.txt"));
		Assert.Equal("1", master.coinsText.text);
		Assert.InRange(int.Parse(master.timeText.text), 10, 11);
	}

	[Fact]
	public void The_speed_ramp_stops_past_6_and_starts_again_next_run() {
		Run();
		for (int i = 0; i < 120 * 30; i++) {
			player.Shield(1f);
			Frame();
		}
		// The ramp multiplies the start speed by 1.1 six times and then stops: -3.5 times 1.771561
		// is about -6.20.
		Assert.Equal(-3.5f * Math.Pow(1.1, 6), master.GetSpeed(), 2);
		player.transform.position = GameObject.Find("Cube_L").transform.position;
		Game.Wait(5.1f);
		for (int i = 0; i < 600 && master.GetSpeed() != 0f; i++) Frame();
		Do("tap");
		// Back home and tapped, the run restarts at -3.5, and after 15.1 seconds one step gives
		// -3.5 times 1.1 = -3.85.
		Assert.Equal(-3.5f, master.GetSpeed());
		player.Shield(20f);
		Game.Wait(15.1f);
		Assert.Equal(-3.85f, master.GetSpeed(), 3);
	}

	[Fact]
	public void A_tap_during_the_tutorial_pause_resumes_and_flips() {
		Open();
		Assert.True(player.isPauseTutorial());
		Do("tap");
		Assert.False(master.IsPause());
		Assert.Equal(40f, Gravity);
	}

	[Fact]
	public void Submit_without_a_new_best_connects_and_only_shows_the_board() {
		Open();
		string output = Output(() => Do("tap Label_Submit", "wait 0.1"));
		Assert.Contains("Leaderboard Coins: ", output);
		Assert.Null(Singletone<GooglePlayManager>.instance.GetLeaderBoard("Coins"));
		Assert.Equal("Name: " + Environment.UserName, master.logger.text);
		// The service connects again later: the request was answered once.
		Assert.DoesNotContain("Leaderboard", Output(() => GameObject.Find("Touch").SendMessage("OnPlayerConnected")));
	}

	[Fact]
	public void A_refused_Facebook_sign_in_opens_the_page() {
		// A static flag shared across tests; the finally block resets it so later tests sign in
		// normally.
		FB.refuseLogin = true;
		try {
			Open();
			string output = Output(() => Do("tap Label_Facebook"));
			Assert.Contains("OpenURL: https://www.facebook.com/monsterescape", output);
			Assert.DoesNotContain("FB.Feed", output);
		} finally {
			FB.refuseLogin = false;
		}
	}

	[Fact]
	public void A_missile_passes_a_bomb_that_has_gone_off() {
		Run();
		Runner_Stuff_Bomb spent = Next<Runner_Stuff_Bomb>(), live = Next<Runner_Stuff_Bomb>();
		// The spent bomb sits 3 ahead and the live one 5 ahead; tapping the first sets it off, so
		// the missile must fly past it to reach the second within 0.6 seconds.
		spent.transform.position = player.transform.position + new Vector3(3f, 0f, 0f);
		live.transform.position = player.transform.position + new Vector3(5f, 0f, 0f);
		spent.Tapped();
		Do("swipe");
		Game.Wait(0.6f);
		Assert.False(live.bomb.gameObject.activeSelf);
	}

	[Fact]
	public void A_block_at_the_left_edge_goes_back_to_its_pool_and_comes_back_restored() {
		Run();
		Transform home = GameObject.Find("Home").transform;
		Game.Wait(4.5f);
		Assert.True(home && home.parent == null && !home.gameObject.activeSelf);

		Runner_Obj block = Next<Runner_Obj>();
		Runner_Stuff_Shield shield = block.GetComponentInChildren<Runner_Stuff_Shield>();
		Meet(shield);
		// Taken before the block leaves; once it is back in its pool these children must be
		// destroyed.
		Transform[] leaving = { block.transform.FindChild("SubObj"), block.transform.FindChild("LaserWall"), block.transform.FindChild("PortalA"), block.transform.FindChild("Reducer") };
		player.transform.position = new Vector3(-5f, 100f, 0f);
		while (block.gameObject.activeSelf) {
			block.transform.position = block.transform.position - new Vector3(0.5f, 0f, 0f);
			Frame();
		}
		foreach (Transform gone in leaving) Assert.False(gone);
		Assert.False(shield.shield.gameObject.activeSelf);
		// Asks for up to 50 blocks until the pool hands this instance back.
		for (int i = 0; i < 50 && !block.gameObject.activeSelf; i++) Next<Runner_Obj>();
		Assert.True(block.gameObject.activeSelf);
		Assert.True(shield.shield.gameObject.activeSelf);
	}
}
