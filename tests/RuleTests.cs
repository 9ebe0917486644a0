/*
 * Pins the rules behind the jobs at their boundaries: ethics words, heart counts, hall tips,
 * LevelMaker's random choices, double-tap timing, repeat hits and ethics clamping. The values sit
 * on both sides of each threshold, such as 40 and 39.9 for the warning. LevelMaker's private field
 * and pickers are reached by reflection, and each picker is sampled 300 times so its distinct
 * results can be compared as a set.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests {
	[Fact]
	public void EthicsWords_BandInTwentiesWithAWarningUnderForty() {
		PlayerMovement player = Play.Hall();
		float recent = 0f;
		bool positive = false, warning = false;
		// Each tuple holds an ethics value, the expected word and the warning flag. The pairs
		// 100/99.9, 40/39.9 and 20/19.9 show each band includes its lower bound and that the
		// warning starts below 40.
		var bands = new[] { (100f, "Unimpeachable", false), (99.9f, "Noble", false), (80f, "Noble", false), (60f, "Questionable", false),
			(40f, "Suspect", false), (39.9f, "Corrupt", true), (20f, "Corrupt", true), (19.9f, "Indefensible", true) };
		foreach(var (ethics, word, warn) in bands) {
			player.fRemainingEthics = ethics;
			Assert.Equal(word, player.GetEthicsStringFromScore(ref recent, ref positive, ref warning));
			Assert.Equal(warn, warning);
		}
	}

	[Fact]
	public void Hearts_AreFullHalfOrEmptyByHundreds() {
		PlayerMovement player = Play.Hall();
		// Each full hundred of health is one full heart and a remaining 50 is a half heart. So 150
		// gives 1 full and 1 half, 1000 fills all 10, and the rest of the 10 are drawn empty.
		foreach(var (health, full, half) in new[] { (100f, 1, 0), (150f, 1, 1), (0f, 0, 0), (1000f, 10, 0) }) {
			player.fHealth = health;
			Host.Run("");
			Assert.Equal(full, GUI.drawn.Count(d => d.Key == "heartFull"));
			Assert.Equal(half, GUI.drawn.Count(d => d.Key == "heartHalf"));
			Assert.Equal(10 - full - half, GUI.drawn.Count(d => d.Key == "heartEmpty"));
		}
	}

	[Fact]
	public void HallTips_StopAfterHallSix() {
		Play.Hall();
		GUIManager gui = GameObject.Find("GUIManager").GetComponent<GUIManager>();
		gui.iFloorNumber = 6;
		Assert.Contains("From on here out, true danger awaits!", Host.Run(""));
		// From hall 7 the item drawn five places after the hall label is expected to be empty.
		gui.iFloorNumber = 7;
		Host.Run("");
		int hall = System.Array.IndexOf(Play.Drawn, "Hall #7");
		Assert.Equal("", Play.Drawn[hall + 5]);
	}

	[Fact]
	public void LevelMaker_EnemyAndDoorChoicesFollowMarkerAndDifficulty() {
		Play.Title();
		LevelMaker maker = Play.Maker;
		// iMileMarker is private, so it is set through reflection with instance and non-public
		// flags.
		FieldInfo marker = typeof(LevelMaker).GetField("iMileMarker", BindingFlags.Instance | BindingFlags.NonPublic);
		string[] Picks(string choice, int mileMarker, int difficulty) {
			marker.SetValue(maker, mileMarker);
			maker.iLevelDifficulty = difficulty;
			MethodInfo pick = typeof(LevelMaker).GetMethod(choice, BindingFlags.Instance | BindingFlags.NonPublic);
			// Names from 300 picks are de-duplicated and sorted, so the comparison ignores order
			// and frequency.
			return Enumerable.Range(0, 300).Select(i => ((GameObject)pick.Invoke(maker, null)).name).Distinct().OrderBy(n => n).ToArray();
		}
		Assert.Equal(new[] { "BaseEnemy" }, Picks("GetRandomEnemy", 20, 0));
		Assert.Equal(new[] { "BaseEnemy", "Milady" }, Picks("GetRandomEnemy", 50, 0));
		// Difficulty 2 at marker 50 adds Paladin and Ranger to the marker-50 set of BaseEnemy and
		// Milady.
		Assert.Equal(new[] { "BaseEnemy", "Milady", "Paladin", "Ranger" }, Picks("GetRandomEnemy", 50, 2));
		Assert.Equal(new[] { "Bard", "BaseEnemy", "Harrier", "Milady", "Paladin", "Sharpshooter", "Wizard" }, Picks("GetRandomEnemy", 150, 5));
		Assert.Equal(new[] { "Ranger" }, Picks("GetRangerTypeBasedOnMileMarker", 150, 2));
		// The ranger type is Ranger at marker 150 with difficulty 2 but Sharpshooter at marker 90
		// with difficulty 5.
		Assert.Equal(new[] { "Sharpshooter" }, Picks("GetRangerTypeBasedOnMileMarker", 90, 5));
		Assert.Equal(new[] { "BasicDoor" }, Picks("GetRandomDoor", 59, 3));
		// LadyDoor joins at marker 60, while 59 still gives only BasicDoor.
		Assert.Equal(new[] { "BasicDoor", "LadyDoor" }, Picks("GetRandomDoor", 60, 3));
	}

	[Fact]
	public void DoubleTap_NeedsTheSameKeyTwiceWithinHalfASecond() {
		Play.Title();
		InputManager input = GameObject.Find("InputManager").GetComponent<InputManager>();
		Host.Run("RightArrow");
		Host.Run("");
		Host.Run("LeftArrow");
		// RightArrow then LeftArrow two frames apart is not a left double tap, because both
		// presses must be the same key.
		Assert.False(input.IsThisInputDoubleTapped(InputTypes.left));
		Host.Run("");
		Host.Run("RightArrow");
		Host.Run(" 30");
		Host.Run("RightArrow");
		// Two presses of the same key 30 steps apart do not count as a double tap.
		Assert.False(input.IsThisInputDoubleTapped(InputTypes.right));
	}

	[Fact]
	public void DyingEnemy_IgnoresFurtherHits() {
		PlayerMovement player = Play.Hall();
		BaseEnemy enemy = Play.Spawn<BaseEnemy>(Play.Maker.prefab_rangerEnemy, 6f);
		Host.Run("");
		enemy.TakeDamage(100f);
		enemy.TakeDamage(100f);
		Assert.Equal(0f, enemy.fHealth);
		Assert.Equal(100, player.iScore);
		// The second hit changes nothing: health stays 0, the score rises only once by 100, and
		// only one BloodImpact child is added.
		Assert.Single(enemy.gameObject.GetComponentsInChildren<Transform>(), t => t.name == "BloodImpact(Clone)");
	}

	[Fact]
	public void Player_IsImmuneForOneSecondAfterAHit() {
		PlayerMovement player = Play.Hall();
		player.TakeDamage(50f);
		player.TakeDamage(50f);
		Host.Run(" 45");
		player.TakeDamage(50f);
		// The second 50 in the same frame and a third one 45 steps later are both ignored, leaving
		// 500 minus one hit, 450.
		Assert.Equal(450f, player.fHealth);
		Host.Run(" 10");
		player.TakeDamage(50f);
		// Ten steps later the immunity has ended, so the next 50 lands and health drops to 400.
		Assert.Equal(400f, player.fHealth);
	}

	[Fact]
	public void ChangeEthics_ClampsAndEndsTheGameAtExactlyZero() {
		PlayerMovement player = Play.Hall();
		player.ChangeEthics(50f);
		// Adding 50 to a full 100 clamps at 100.
		Assert.Equal(100f, player.fRemainingEthics);
		player.fRemainingEthics = 10f;
		player.ChangeEthics(-5f);
		Assert.Equal(5f, player.fRemainingEthics);
		Assert.False(player.bIAmDead);
		player.ChangeEthics(-50f);
		Assert.Equal(0f, player.fRemainingEthics);
		// Taking 50 from 5 clamps at 0 and kills the player.
		Assert.True(player.bIAmDead);
		player.TakeDamage(4000f);
		Assert.True(Play.Manager.bGameOverFromPlayerEthics);
		// The later lethal damage does not replace the reason: the manager still records an ethics
		// game over, not a death.
		Assert.False(Play.Manager.bGameOverFromPlayerDeath);
	}
}
