/*
 * Ends the floor when the player enters this trigger: the player object is deactivated and the
 * GameManager found by name is told to advance to the next floor.
 */
using UnityEngine;

public class ExitDoor : MonoBehaviour {
	
	private PlayerMovement playerScript;
	

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	protected virtual bool GetPlayerScript() {
		GameObject player = GameObject.Find("PlayerMans");
		if(player != null) {
			playerScript = player.GetComponent<PlayerMovement>();
		}
		return (playerScript != null);
	}
	
	public void OnTriggerEnter2D(Collider2D other) {
		if(playerScript == null && GetPlayerScript() == false) {
			return;
		}	
		
		if(other.gameObject == playerScript.gameObject) {
			GameManager gmScript = GameObject.Find("GameManager").GetComponent<GameManager>();
			// Deactivating the player stops its scripts and physics before the manager advances.
			playerScript.gameObject.SetActive(false);
			
			gmScript.AdvanceToNextFloor();
		}
	}
}
