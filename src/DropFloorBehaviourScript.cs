/*
 * Makes a one-way platform that the player can drop through. The effector's collider mask is built
 * from three named layers, and while the player reports a floor drop the player layer bit is
 * cleared. The bit is put back once 0.1 seconds pass without a drop request.
 */
using UnityEngine;

public class DropFloorBehaviourScript : MonoBehaviour {

	PlayerMovement playerScript;
	public PlatformEffector2D platform;
	
	float fTimeToRestorePlayerCollision = 0;
	float fTimeToRestoreMonsterCollision = 0;

	// Use this for initialization
	void Start () {
		platform.colliderMask = 0;
		// Two to the power of the layer index is that layer's bit in the mask.
		platform.colliderMask |= (int)Mathf.Pow(2, LayerMask.NameToLayer("PlayerCollide"));
		platform.colliderMask |= (int)Mathf.Pow(2, LayerMask.NameToLayer("MonsterCollide"));
		platform.colliderMask |= (int)Mathf.Pow(2, LayerMask.NameToLayer("Default"));
	}

	bool GetPlayerScript() {
		GameObject player = GameObject.Find("PlayerMans");
		if(player != null) {
			playerScript = player.GetComponent<PlayerMovement>();
		}
		return (playerScript != null);
	}
	
	
	// Update is called once per frame
	void Update () {
	
		if(fTimeToRestorePlayerCollision > 0f) {
			fTimeToRestorePlayerCollision -= Time.smoothDeltaTime;
			if(fTimeToRestorePlayerCollision <= 0f) {
				platform.colliderMask |= (int)Mathf.Pow(2, LayerMask.NameToLayer("PlayerCollide"));
			}
		}
	
	
		if(playerScript == null && GetPlayerScript() == false) {
			return;
		}
		
		if(playerScript.PlayerIsFloorDropping()) {
			// Re-armed every frame the drop is held, so collision stays off until 0.1 seconds
			// after it is released.
			fTimeToRestorePlayerCollision = 0.1f;
			platform.colliderMask &= ~(int)Mathf.Pow(2, LayerMask.NameToLayer("PlayerCollide"));
		}
	}
}
