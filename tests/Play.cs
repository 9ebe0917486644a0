using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The example's scene, started and driven as its loop drives it.</summary>
static class Play {
	public static void Title(int seed = 7) {
		GameManager.iFloorNumber = 0;
		Host.Start(seed);
		Host.Run("2");
	}

	/// <summary>Title, how-to-play, then hall 1 with the player landed on the floor.</summary>
	public static PlayerMovement Hall(int seed = 7) {
		Title(seed);
		Host.Run("Space");
		Host.Run(" 60");
		Host.Run("Space");
		Host.Run(" 60");
		return Player;
	}

	public static PlayerMovement Player { get { return GameObject.Find("PlayerMans").GetComponent<PlayerMovement>(); } }
	public static GameManager Manager { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }
	public static LevelMaker Maker { get { return GameObject.Find("LevelMaker").GetComponent<LevelMaker>(); } }
	public static string[] Drawn { get { return GUI.drawn.Select(d => d.Key).ToArray(); } }

	/// <summary>A clone of the prefab beside the player: dx to the right, on the player's floor.</summary>
	public static T Spawn<T>(GameObject prefab, float dx, float dy = 0.1f) where T : Component {
		GameObject spawned = Object.Instantiate(prefab);
		spawned.transform.position = Player.transform.position + new Vector3(dx, dy, 0f);
		return spawned.GetComponent<T>();
	}

	public static GameObject[] Named(string name) {
		return Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).Where(g => g.name == name).ToArray();
	}
}
