/*
 * Drives enemy behaviour in the running scene. Each scenario starts a hall with Play.Hall, spawns
 * enemies with Play.Spawn at offsets from the player, and steps frames with Host.Run. It then
 * checks positions, velocities, AI states, score and game state. CountOver gathers objects across
 * frames into a set, so an object seen on many frames counts once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The enemy jobs of ../shared/JOBS.md, run from the example's scene.</summary>
public class EnemyTests {
	/// <summary>Every distinct object of that name alive at the end of any of the frames.</summary>
	static int CountOver(string name, int frames) {
		// Holding GameObject references in a set removes repeats. An object that is destroyed
		// before the last frame still counts once it has been seen.
		var seen = new HashSet<GameObject>();
		for(int i = 0; i < frames; i++) {
			Host.Run("");
			seen.UnionWith(Play.Named(name));
		}
		return seen.Count;
	}

	[Fact]
	public void EnemyAi_RunsStandsFleesBouncesBurstsAndJumps() {
		PlayerMovement player = Play.Hall();
		LevelMaker maker = Play.Maker;
		BaseEnemy chaser = Play.Spawn<BaseEnemy>(maker.prefab_baseEnemy, 5f);
		BaseEnemy ranger = Play.Spawn<BaseEnemy>(maker.prefab_rangerEnemy, 6f);
		BaseEnemy harrier = Play.Spawn<BaseEnemy>(maker.prefab_harrierEnemy, 7f);
		float x = player.transform.position.x;
		Host.Run(" 25");
		// After 25 steps the chaser ends 4 ahead of the player and the harrier 3 ahead, both to
		// one decimal. The ranger is still at the offset of 6 it was spawned at, to three
		// decimals, so it held its ground.
		Assert.Equal(x + 4f, chaser.transform.position.x, 1);
		Assert.Equal(x + 6f, ranger.transform.position.x, 3);
		Assert.Equal(x + 3f, harrier.transform.position.x, 1);
		// Steps at most 100 frames while the chaser is still running. The cap bounds the loop if
		// the state never changes, and the assert below then fails.
		for(int i = 0; i < 100 && chaser.currentAiEnemyBehaviorState == AIEnemyBehaviorState.run_towards_player; i++) {
			Host.Run("");
		}
		Assert.Equal(AIEnemyBehaviorState.bounce_from_player_impact, chaser.currentAiEnemyBehaviorState);
		Host.Run("");
		// The chaser was spawned to the player's right, so positive x velocity one frame after
		// impact means it is thrown away from the player.
		Assert.True(chaser.GetComponent<Rigidbody2D>().velocity.x > 0f);
		Host.Run(" 30");
		Assert.Equal(AIEnemyBehaviorState.run_towards_player, chaser.currentAiEnemyBehaviorState);

		Play.Hall();
		Play.Spawn<BaseEnemy>(maker.prefab_wizardEnemy, 6f);
		// A wizard at offset 6 must produce exactly three distinct shots over 60 frames. Because
		// distinct objects are counted, shots that vanish before frame 60 still count.
		Assert.Equal(3, CountOver("EnemyShot(Clone)", 60));

		Play.Hall();
		// Moving the player 5 right puts both enemies at -4.7 just to its left, one at ground
		// height and one 8 higher.
		Play.Player.transform.position += new Vector3(5f, 0f, 0f);
		BaseEnemy facing = Play.Spawn<BaseEnemy>(Play.Maker.prefab_baseEnemy, -4.7f);
		BaseEnemy away = Play.Spawn<BaseEnemy>(Play.Maker.prefab_baseEnemy, -4.7f, 8f);
		facing.DefaultAI = away.DefaultAI = AIEnemyBehaviorState.undefined;
		facing.ToggleFacing();
		// Setting bFacingRight after ToggleFacing means the flag ends false whatever the toggle
		// set.
		facing.bFacingRight = false;
		Host.Run(" 10");
		// Within 10 steps the ground enemy is rising while the one spawned 8 up is still falling,
		// so only the first has jumped.
		Assert.True(facing.GetComponent<Rigidbody2D>().velocity.y > 0f);
		Assert.True(away.GetComponent<Rigidbody2D>().velocity.y < 0f);
	}

	[Fact]
	public void BeingHurt_ShotsHurtThenFallingKillsAndGameOverLeadsToTheTitle() {
		PlayerMovement player = Play.Hall();
		Play.Spawn<BaseEnemy>(Play.Maker.prefab_rangerEnemy, 5f);
		Host.Run(" 30");
		// One ranger hit in 30 steps takes 50 off the player's health, which RuleTests shows
		// starts at 500, leaving 450.
		Assert.Equal(450f, player.fHealth);
		Host.Run(" 60");
		// Placing the player at y -201 makes the next frame mark it dead and set the manager to
		// waiting_for_game_over.
		player.transform.position = new Vector3(0f, -201f, 0f);
		Host.Run("");
		Assert.True(player.bIAmDead);
		Assert.Equal(GameState.waiting_for_game_over, Play.Manager.currentGameState);
		Assert.Contains("GAME OVER", Host.Run(" 210"));
		Assert.Contains("The legend will never die.", Play.Drawn);
		// Unity's overloaded == treats a destroyed object as equal to null. That is why this uses
		// Assert.True with == rather than Assert.Null.
		Assert.True(player == null);
		// Space moves from waiting to game_over. A second Space 150 steps later returns to the
		// title, whose prompt is drawn on the next frame.
		Host.Run("Space");
		Assert.Equal(GameState.game_over, Play.Manager.currentGameState);
		Host.Run(" 150");
		Host.Run("Space");
		Assert.Contains("Gamepad A or Space to Alpha Up!", Host.Run(""));
	}

	[Fact]
	public void KillingEnemies_ScoresThrowsTheBodyAndDrops() {
		PlayerMovement player = Play.Hall();
		BaseEnemy enemy = Play.Spawn<BaseEnemy>(Play.Maker.prefab_rangerEnemy, 4f);
		Host.Run(" 20");
		Host.Run("LeftControl");
		Host.Run(" 10");
		// A shot fired after closing in for 20 steps kills the ranger within 10 steps and scores
		// 100.
		Assert.Equal(100, player.iScore);
		Assert.Equal(AIEnemyBehaviorState.dying_lol, enemy.currentAiEnemyBehaviorState);
		// The corpse moves to NoCollide and is thrown upward. After 400 steps it lies more than 5
		// below the player, so it fell through the floor.
		Assert.Equal(LayerMask.NameToLayer("NoCollide"), enemy.gameObject.layer);
		Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.y > 0f);
		Host.Run(" 400");
		Assert.True(enemy.transform.position.y < player.transform.position.y - 5f);

		// Counting the powerups first lets the assert measure only those dropped by the two kills
		// below.
		int before = Object.FindObjectsOfType(typeof(Powerup)).Length;
		Enemy_Dragon dragon = Play.Spawn<Enemy_Dragon>(Play.Maker.prefab_dragonEnemy, 6f, 2f);
		Enemy_Paladin paladin = Play.Spawn<Enemy_Paladin>(Play.Maker.prefab_paladinEnemy, 6f, 2f);
		Host.Run("");
		dragon.TakeDamage(400f);
		paladin.TakeDamage(200f);
		Assert.InRange(Object.FindObjectsOfType(typeof(Powerup)).Length - before, 5, 7);
		// Score rises by 400 for the dragon and 200 for the paladin on top of the ranger's 100,
		// giving 700 in all.
		Assert.Equal(100 + 400 + 200, player.iScore);
	}

	[Fact]
	public void PaladinShield_DeflectsShotsThatMissTheDamageBox() {
		PlayerMovement player = Play.Hall();
		Enemy_Paladin paladin = Play.Spawn<Enemy_Paladin>(Play.Maker.prefab_paladinEnemy, 4f);
		Host.Run(" 20");
		Host.Run("LeftControl");
		Host.Run(" 5");
		// The first shot leaves the paladin at 200 health, and the single shot left has been moved
		// to NoCollide, so it was deflected rather than absorbed.
		Assert.Equal(200f, paladin.fHealth);
		GameObject deflected = Assert.Single(Play.Named("PlayerShot(Clone)"));
		Assert.Equal(LayerMask.NameToLayer("NoCollide"), deflected.layer);
		Host.Run("Space");
		Host.Run(" 4");
		Host.Run("LeftControl");
		Host.Run(" 5");
		// A shot fired 4 steps after Space reaches the damage box and takes 100 off, from 200 to
		// 100.
		Assert.Equal(100f, paladin.fHealth);
	}

	[Fact]
	public void Milady_TouchSendsHerOffAndKillingHerCostsEthics() {
		PlayerMovement player = Play.Hall();
		MiladyMans milady = Play.Spawn<MiladyMans>(Play.Maker.prefab_milady, 2f);
		Host.Run(" 40");
		// Her touch adds 10 frustration, moves her to MiladyFleeCollide and gives both speech
		// bubbles text.
		Assert.Equal(10f, player.fFrustration);
		Assert.Equal(LayerMask.NameToLayer("MiladyFleeCollide"), milady.gameObject.layer);
		Assert.NotEmpty(milady.speechBubble.text);
		Assert.NotEmpty(player.speechBubble.text);
		Host.Run(" 60");
		// She rises above the player and is destroyed within a further 200 steps.
		Assert.True(milady.transform.position.y > player.transform.position.y + 1f);
		Host.Run(" 200");
		Assert.True(milady == null);

		// From 40 ethics each milady shot costs 20: 40 becomes 20, then exactly 0. That kills the
		// player and draws the ethics game-over line.
		player.fRemainingEthics = 40f;
		Play.Spawn<MiladyMans>(Play.Maker.prefab_milady, 4f);
		Host.Run("LeftControl");
		Host.Run(" 10");
		Assert.Equal(20f, player.fRemainingEthics);
		Play.Spawn<MiladyMans>(Play.Maker.prefab_milady, 4f);
		Host.Run(" 60");
		Host.Run("LeftControl");
		Host.Run(" 10");
		Assert.Equal(0f, player.fRemainingEthics);
		Assert.True(player.bIAmDead);
		Assert.Contains("Your Ethics have become INDEFENSIBLE.", Host.Run(" 210"));
	}
}
