/*
 * Keeps this object tracking the player: x follows exactly, while y only moves once the player
 * leaves a band from 3 units below to 1 unit above. Tracking stops once the player is dead.
 */
using UnityEngine;

public class FollowPlayerScript : MonoBehaviour {
	
	public PlayerMovement playerScript;
	
	// Use this for initialization
	void Start () {
	
	}
	
	protected virtual bool GetPlayerScript() {
		GameObject player = GameObject.Find("PlayerMans");
		if(player != null) {
			playerScript = player.GetComponent<PlayerMovement>();
		}
		return (playerScript != null);
	}

	// Update is called once per frame
	void Update () {
		if(playerScript == null && GetPlayerScript() == false) {
			return;
		}
		if(playerScript.bIAmDead) {
			// Just let me look at the sunset...
			return;
		}
		
		Vector3 vPos = this.transform.position;
		if(playerScript != null) {
			vPos.x = playerScript.transform.position.x;
		}
	
		float fPlayerY = playerScript.transform.position.y;
		// Example: at height 5 a player at 1 is below 2, so this object drops to 4; a player at
		// 6.5 lifts it to 5.5.
		if(fPlayerY < (vPos.y - 3f)) {
			vPos.y = fPlayerY + 3f;
		} else if(fPlayerY > vPos.y + 1f) {
			vPos.y = fPlayerY - 1f;
		}
		
		
		this.transform.position = vPos;
	}
}
