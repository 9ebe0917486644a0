/*
 * Walks through the game's main jobs in order: boot and title, menus, HUD, input, level building,
 * movement and shooting. Each job sets up with Play.Title or Play.Hall, steps frames with
 * Host.Run, and checks game state, drawn items from Play.Drawn or GUI.drawn, and positions. Apex
 * presses the given keys, then steps a fixed 130 frames and returns the highest y the player
 * reached.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, run from the example's scene.</summary>
public class JobTests {
	[Fact]
	public void Boot_MakesOneGameManagerAndDrawsTheTitle() {
		Play.Title();
		Assert.Equal(GameState.title_screen, Play.Manager.currentGameState);
		Assert.Contains("Gamepad A or Space to Alpha Up!", Play.Drawn);
		// A second GameManager made from Resources is gone one frame later, and only one
		// GameManager remains.
		GameObject copy = Object.Instantiate(Resources.Load<GameObject>("Prefabs/GameManager"));
		Host.Run("");
		Assert.True(copy == null);
		Assert.Single(Object.FindObjectsOfType(typeof(GameManager)));
	}

	[Fact]
	public void Menus_OpenHowToPlayThenStartPlayAfterTheGuard() {
		Play.Title();
		Host.Run("X");
		Assert.Equal(GameState.how_to_play, Play.Manager.currentGameState);
		Assert.Equal(new[] { "blackTile", "how2Play" }, Play.Drawn);
		// Space pressed 10 steps after opening how-to-play is ignored. After 50 more steps it
		// starts play and builds the player and floors.
		Host.Run(" 10");
		Host.Run("Space");
		Assert.Equal(GameState.how_to_play, Play.Manager.currentGameState);
		Host.Run(" 50");
		Host.Run("Space");
		Assert.Equal(GameState.playing, Play.Manager.currentGameState);
		Assert.NotNull(GameObject.Find("PlayerMans"));
		Assert.NotEmpty(Play.Named("SolidFloor(Clone)"));
	}

	[Fact]
	public void Hud_ShowsHealthEthicsFrustrationScoreAndTheHall() {
		PlayerMovement player = Play.Hall();
		player.fHealth = 250f;
		player.fFrustration = 50f;
		string hud = Host.Run("");
		// The HUD string lists drawn items in order. With 250 health the hearts come out 2 full, 1
		// half and 7 empty out of 10.
		Assert.Equal("blackTile | Hall #1 | Advance to the end of the hall, dispense justice. | Health | heartFull | heartHalf | heartEmpty | Ethics: | Unimpeachable | Frustration | frustrationBox | frustrationFill | Score | 0", hud);
		Assert.Equal(2, GUI.drawn.Count(d => d.Key == "heartFull"));
		Assert.Equal(7, GUI.drawn.Count(d => d.Key == "heartEmpty"));
		// A frustration of 50 gives a fill width of 90.
		Assert.Equal(90f, GUI.drawn.Single(d => d.Key == "frustrationFill").Value.width);
	}

	[Fact]
	public void Input_HeldPressedDoubleTapAndEscape() {
		Play.Title();
		InputManager input = GameObject.Find("InputManager").GetComponent<InputManager>();
		// The first RightArrow frame counts as just pressed, not as a double tap. Holding it on
		// the next frame counts as held and no longer as just pressed.
		Host.Run("RightArrow");
		Assert.True(input.InputJustPressedThisFrame(InputTypes.right));
		Assert.False(input.IsThisInputDoubleTapped(InputTypes.right));
		Host.Run("RightArrow");
		Assert.True(input.InputHeldThisTurn(InputTypes.right));
		Assert.False(input.InputJustPressedThisFrame(InputTypes.right));
		Host.Run("");
		// After one empty frame, pressing again counts as a double tap.
		Host.Run("RightArrow");
		Assert.True(input.IsThisInputDoubleTapped(InputTypes.right));
		Host.Run("Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void FloorBuilding_GrowsWithDifficulty() {
		PlayerMovement player = Play.Hall();
		// The first hall has no drop floors and no dragon, one exit door and some crates. Every
		// enemy and door sits at x 40 or beyond.
		Assert.Empty(Play.Named("DropFloor(Clone)"));
		Assert.Single(Play.Named("ExitDoor(Clone)"));
		Assert.NotEmpty(Play.Named("Crate16(Clone)"));
		Assert.All(Object.FindObjectsOfType(typeof(BaseEnemy)), e => Assert.True(((BaseEnemy)e).transform.position.x >= 40f));
		Assert.All(Play.Named("BasicDoor(Clone)"), d => Assert.True(d.transform.position.x > 40f));
		Assert.Empty(Play.Named("Dragon(Clone)"));
		// Building with 6 on the same player adds drop floors and exactly one dragon.
		Play.Maker.MakeLevel(6, player.gameObject);
		Assert.NotEmpty(Play.Named("DropFloor(Clone)"));
		Assert.Single(Play.Named("Dragon(Clone)"));
	}

	static float Apex(string keys) {
		Transform player = Play.Player.transform;
		Host.Run(keys);
		// top starts at the height after the key frame, so a jump that peaks at once still counts.
		float top = player.position.y;
		for(int i = 0; i < 130; i++) {
			Host.Run("");
			top = System.Math.Max(top, player.position.y);
		}
		return top;
	}

	[Fact]
	public void Moving_WalkDashCrouchJumpAndDropThrough() {
		PlayerMovement player = Play.Hall();
		Vector3 start = player.transform.position;
		Host.Run("RightArrow 25");
		// Walking 25 steps moves 2.5 to three decimals.
		Assert.Equal(start.x + 2.5f, player.transform.position.x, 3);
		Host.Run("");
		Host.Run("RightArrow");
		Host.Run("");
		Host.Run("RightArrow 10");
		// After a tap, a gap and a second press, the expected total is 2.6, then 1.6 more over the
		// 10 double-tapped steps.
		Assert.Equal(start.x + 2.6f + 1.6f, player.transform.position.x, 3);
		Host.Run("DownArrow 2");
		Assert.Equal(Stance.crouching, player.currentStance);
		Host.Run(" 2");
		// The crouch lasts while DownArrow is held and is gone 2 steps after release.
		Assert.Equal(Stance.standing, player.currentStance);
		// A plain jump peaks 3 to 3.5 above the start. UpArrow with Space peaks 7 to 7.6, and the
		// player lands back at the start height.
		Assert.InRange(Apex("Space") - start.y, 3f, 3.5f);
		Assert.InRange(Apex("UpArrow Space") - start.y, 7f, 7.6f);
		Assert.Equal(start.y, player.transform.position.y, 2);

		GameObject drop = Object.Instantiate(Play.Maker.prefab_dropFloor);
		drop.transform.position = player.transform.position + new Vector3(0f, 2f, 0f);
		player.transform.position += new Vector3(0f, 4f, 0f);
		Host.Run(" 60");
		// A drop floor 2 above the feet, with the player placed 4 up, leaves the player resting 2
		// + 0.25 + 0.93 above the start height.
		Assert.Equal(start.y + 2f + 0.25f + 0.93f, player.transform.position.y, 2);
		Host.Run("DownArrow Space");
		Host.Run(" 60");
		// DownArrow with Space drops through the floor back to the start height.
		Assert.Equal(start.y, player.transform.position.y, 2);
	}

	[Fact]
	public void Shooting_ExtraShotsComeWithFrustration() {
		PlayerMovement player = Play.Hall();
		Host.Run("LeftControl");
		Host.Run("");
		Rigidbody2D shot = Assert.Single(Play.Named("PlayerShot(Clone)")).GetComponent<Rigidbody2D>();
		// The first shot flies at 20 along +x with no vertical speed.
		Assert.Equal(20f, shot.velocity.x, 3);
		Assert.Equal(0f, shot.velocity.y);
		Host.Run("RightArrow 120");
		Host.Run("LeftArrow");
		Host.Run("LeftControl");
		Host.Run("");
		// Assert.Single needs the earlier shot gone after the 120-step wait, so only the new
		// left-facing shot is found.
		shot = Assert.Single(Play.Named("PlayerShot(Clone)")).GetComponent<Rigidbody2D>();
		Assert.True(shot.velocity.x < 0f);
		// Subtracting one 0.02 step of velocity traces the shot back to its spawn point, 1 unit
		// left of the player's x.
		Assert.Equal(player.transform.position.x - 1f, shot.transform.position.x - shot.velocity.x * 0.02f, 3);
		Host.Run(" 120");
		player.fFrustration = 40f;
		Host.Run("LeftControl");
		Host.Run("");
		Rigidbody2D[] shots = Play.Named("PlayerShot(Clone)").Select(g => g.GetComponent<Rigidbody2D>()).ToArray();
		// At 40 frustration one trigger makes three shots. Exactly one moves in +x and two have
		// vertical speed.
		Assert.Equal(3, shots.Length);
		Assert.Single(shots, s => s.velocity.x > 0f);
		Assert.Equal(2, shots.Count(s => s.velocity.y != 0f));
	}
}
