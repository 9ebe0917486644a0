/*
 * Checks bard notes, pickups, the frustration powers, doors, the exit door, the camera and the
 * dragon. Each scenario sets player fields directly, spawns prefabs near a fresh hall and steps
 * frames. Several sample a value every frame into a set or a running maximum, because the asserted
 * effect only shows across frames: a wave, a bob, a climb.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of notes, pickups, frustration powers, doors, floors, camera and dragon.</summary>
public class PowerTests {
	[Fact]
	public void BardsNote_WavesAndSoothesThePlayer() {
		PlayerMovement player = Play.Hall();
		player.fFrustration = 10f;
		Play.Spawn<BaseEnemy>(Play.Maker.prefab_bardEnemy, 6f);
		Host.Run(" 2");
		Transform note = Assert.Single(Play.Named("Note(Clone)")).transform;
		// The note's heights over 25 frames must span more than 0.5, so it does not travel flat.
		var heights = new HashSet<float>();
		for(int i = 0; i < 25; i++) {
			Host.Run("");
			heights.Add(note.position.y);
		}
		Assert.True(heights.Max() - heights.Min() > 0.5f);
		Host.Run(" 40");
		// After 40 more steps no note remains and frustration has fallen by 4, from 10 to 6.
		Assert.Equal(6f, player.fFrustration);
		Assert.Empty(Play.Named("Note(Clone)"));
	}

	[Fact]
	public void Pickups_BobAndGiveEthicsOrHealth() {
		PlayerMovement player = Play.Hall();
		player.fRemainingEthics = 50f;
		player.fHealth = 300f;
		Powerup ethics = Play.Spawn<Powerup>(Resources.Load<GameObject>("Prefabs/Powerup_Ethics"), 2f);
		Play.Spawn<Powerup>(Resources.Load<GameObject>("Prefabs/Powerup_Health"), 4f);
		Host.Run("");
		float y = ethics.transform.position.y;
		Host.Run(" 10");
		Assert.NotEqual(y, ethics.transform.position.y);
		// Walking right 40 steps collects both pickups. Ethics goes from 50 to 70, health from 300
		// to 400, and no Powerup is left.
		Host.Run("RightArrow 40");
		Assert.Equal(70f, player.fRemainingEthics);
		Assert.Equal(400f, player.fHealth);
		Assert.Empty(Object.FindObjectsOfType(typeof(Powerup)));
	}

	[Fact]
	public void Fedora_ChargesFliesFreezesAndIsCaughtThenReused() {
		PlayerMovement player = Play.Hall();
		player.fFrustration = 60f;
		Host.Run(" 245");
		Assert.Null(GameObject.Find("FedoraReady"));
		Host.Run(" 10");
		// At 60 frustration the fedora is not ready after 245 steps but is ready within 10 more.
		Assert.NotNull(GameObject.Find("FedoraReady"));
		BaseEnemy ranger = Play.Spawn<BaseEnemy>(Play.Maker.prefab_rangerEnemy, 5f);
		// The raised health keeps the ranger alive, so the freeze can be seen rather than a kill.
		ranger.fHealth = 1000f;
		Host.Run(" 20");
		Host.Run("LeftControl");
		Host.Run(" 10");
		// hat keeps the fedora reference for the reuse check at the end.
		GameObject hat = player.actualFrostdora;
		Assert.Equal(AIEnemyBehaviorState.frozen, ranger.currentAiEnemyBehaviorState);
		Assert.NotEmpty(ranger.gameObject.GetComponentsInChildren<FrozenDebuff>());
		Host.Run(" 150");
		Assert.Equal(AIEnemyBehaviorState.stand_still, ranger.currentAiEnemyBehaviorState);
		// Waits up to 300 steps for the flying clone to stop being found, and the cap bounds the
		// loop.
		for(int i = 0; i < 300 && GameObject.Find("Frostdora(Clone)") != null; i++) {
			Host.Run("");
		}
		Assert.Null(GameObject.Find("Frostdora(Clone)"));
		// GameObject.Find only returns active objects. Since hat still compares non-null under
		// Unity's overloaded ==, the caught hat was hidden rather than destroyed.
		Assert.True(hat != null);
		Host.Run(" 260");
		Host.Run("LeftControl");
		// Firing after the recharge uses the very same fedora object again.
		Assert.Same(hat, player.actualFrostdora);
		Assert.NotNull(GameObject.Find("Frostdora(Clone)"));
	}

	[Fact]
	public void Lightning_StrikesAMonsterInRange() {
		PlayerMovement player = Play.Hall();
		player.fFrustration = 80f;
		BaseEnemy ranger = Play.Spawn<BaseEnemy>(Play.Maker.prefab_rangerEnemy, 6f);
		MeshRenderer bolt = GameObject.Find("FrustrationLightningQuad").GetComponent<MeshRenderer>();
		Host.Run(" 245");
		Assert.False(bolt.enabled);
		Assert.Equal(100f, ranger.fHealth);
		Host.Run(" 6");
		Assert.True(bolt.enabled);
		Assert.True(ranger.fHealth < 100f);
		// At 80 frustration nothing strikes by step 245. Within 6 more steps the bolt is enabled,
		// the ranger at offset 6 has lost health, and the bolt sits 3 ahead of the player.
		Assert.Equal(player.transform.position.x + 3f, bolt.transform.position.x, 1);
	}

	[Fact]
	public void Doors_OpenLetOutAStunnedEnemyAndClose() {
		Play.Hall();
		Door door = Play.Spawn<Door>(Play.Maker.prefab_basicDoor, 4f, 0.5f);
		SpriteRenderer sprite = door.GetComponent<SpriteRenderer>();
		// Steps up to 2000 frames until some enemy stands below x 20. The hall's own enemies start
		// at 40 or beyond, so only one released by the door at 4 can get there.
		for(int i = 0; i < 2000 && Object.FindObjectsOfType(typeof(BaseEnemy)).All(e => ((BaseEnemy)e).transform.position.x > 20f); i++) {
			Host.Run("");
		}
		BaseEnemy enemy = (BaseEnemy)Assert.Single(Object.FindObjectsOfType(typeof(BaseEnemy)), e => ((BaseEnemy)e).transform.position.x < 20f);
		// The released enemy starts in the bounce state while the door shows openSprite. 30 steps
		// later the door is closed and the enemy chases.
		Assert.Equal(AIEnemyBehaviorState.bounce_from_player_impact, enemy.currentAiEnemyBehaviorState);
		Assert.Equal(door.openSprite, sprite.sprite);
		Host.Run(" 30");
		Assert.Equal(door.closedSprite, sprite.sprite);
		Assert.Equal(AIEnemyBehaviorState.run_towards_player, enemy.currentAiEnemyBehaviorState);
	}

	[Fact]
	public void NextFloor_ExitDoorReloadsAndBuildsTheNextHallWithTheSamePlayer() {
		PlayerMovement player = Play.Hall();
		player.transform.position = Play.Named("ExitDoor(Clone)")[0].transform.position;
		Host.Run("");
		Assert.Null(GameObject.Find("PlayerMans"));
		Assert.Equal(GameState.between_floors, Play.Manager.currentGameState);
		// Standing on the exit door removes the player object and enters between_floors. Within
		// 130 steps Hall #2 is drawn and the same PlayerMovement instance returns.
		Assert.Contains("Hall #2", Host.Run(" 130"));
		Assert.Same(player, Play.Player);
		Assert.Equal(GameState.playing, Play.Manager.currentGameState);
		// Drop floors, absent from the first hall, show the next hall was built at a higher
		// difficulty.
		Assert.NotEmpty(Play.Named("DropFloor(Clone)"));
	}

	[Fact]
	public void Camera_FollowsWithADeadZoneAndStopsWhenThePlayerDies() {
		PlayerMovement player = Play.Hall();
		Transform camera = GameObject.Find("Main Camera").transform;
		Host.Run("RightArrow 20");
		Host.Run("");
		// After walking, the camera x equals the player x exactly while its y stays 0.
		Assert.Equal(player.transform.position.x, camera.position.x);
		Assert.Equal(0f, camera.position.y);
		Host.Run("Space 40");
		// A plain jump stays inside the dead zone, so the camera y does not move.
		Assert.Equal(0f, camera.position.y);
		Host.Run(" 60");
		Host.Run("UpArrow Space 30");
		// The higher jump drags the camera up, with the player 1 to 1.2 above it. Once settled,
		// the camera rests 3 above the player.
		Assert.InRange(player.transform.position.y - camera.position.y, 1f, 1.2f);
		Host.Run(" 100");
		Assert.Equal(player.transform.position.y + 3f, camera.position.y, 3);
		player.TakeDamage(1000f);
		Vector3 still = camera.position;
		Host.Run("RightArrow 60");
		// After lethal damage, 60 steps of walking leave the camera where it was.
		Assert.Equal(still, camera.position);
	}

	[Fact]
	public void Dragon_FliesByForceAndAimsAtThePlayer() {
		PlayerMovement player = Play.Hall();
		Enemy_Dragon dragon = Play.Spawn<Enemy_Dragon>(Play.Maker.prefab_dragonEnemy, 6f);
		Rigidbody2D body = dragon.GetComponent<Rigidbody2D>();
		var aims = new List<Vector2>();
		float top = 0f;
		for(int i = 0; i < 150; i++) {
			Host.Run("");
			aims.AddRange(Play.Named("EnemyShot(Clone)").Select(s => s.GetComponent<Rigidbody2D>().velocity));
			top = System.Math.Max(top, dragon.transform.position.y - player.transform.position.y);
		}
		// Over 150 frames the dragon climbs more than 2 above the player and ends moving in -x. At
		// least one of its shots heads left with a downward speed above 1.
		Assert.True(top > 2f);
		Assert.True(body.velocity.x < 0f);
		Assert.Contains(aims, v => v.x < 0f && v.y < -1f);
	}
}
