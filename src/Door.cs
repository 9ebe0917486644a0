/*
 * Spawns enemies from a door while the player is near. Every 0.8 to 2.3 seconds, with the player
 * within 8 units horizontally and spawns left, it rolls a 20% chance to open and release one
 * enemy. The door shows its open sprite for half a second and then closes. New enemies start in
 * the knockback state with a 0.25 second stun, so they settle into their default behaviour soon
 * after.
 */
using UnityEngine;


public class Door : MonoBehaviour {

	public Sprite closedSprite;
	public Sprite openSprite;
	
	protected SpriteRenderer m_SpriteRenderer;
	private DoorStates currentDoorState;
	
	private float fTimeUntilClose;
	
	public GameObject prefab_enemyToSpawn;
	public int NumberOfSpawns;
	private int iRemainingSpawns;

	private float fCheckSpawnTimer;
	
	private BaseMans playerScript;

	// Use this for initialization
	void Start () {
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
		iRemainingSpawns = NumberOfSpawns;
		fCheckSpawnTimer = 0.8f + (1.5f * Random.value);
		currentDoorState = DoorStates.closed_empty;
	}
	
	// Update is called once per frame
	void Update () {
	
		// The close timer runs before the player lookup, so an open door still closes when no
		// player is found.
		if(currentDoorState == DoorStates.open) {
			fTimeUntilClose -= Time.smoothDeltaTime;
			if(fTimeUntilClose <= 0) {
				CloseDoor();
			}
		}
	
		if(playerScript == null && GetPlayerScript() == false) {
			return;
		}
		
		float fXDistance = transform.position.x - playerScript.transform.position.x;
		if(Mathf.Abs(fXDistance) > 8) {	// Don't bother to check unless player is within 8 units...
			return;
		}
		
		
		if(iRemainingSpawns > 0) {
			if(fCheckSpawnTimer > 0f) {
				fCheckSpawnTimer -= Time.smoothDeltaTime;
			}
			if(fCheckSpawnTimer <= 0f) {
				if(Random.value <= 0.2f) {
					iRemainingSpawns--;
					OpenDoor();
					
					GameObject newEnemy = Instantiate(prefab_enemyToSpawn);
					newEnemy.transform.position = transform.position;
					BaseEnemy script = newEnemy.GetComponent<BaseEnemy>();
					// Starting in the knockback state holds the enemy still briefly before its
					// default behaviour takes over.
					script.currentAiEnemyBehaviorState = AIEnemyBehaviorState.bounce_from_player_impact;
					script.fStunTimer = 0.25f;
				}
				// A failed roll still restarts the wait, so attempts are spaced 0.8 to 2.3 seconds
				// apart.
				fCheckSpawnTimer = 0.8f + (1.5f * Random.value);
			}
		}
		
	}
	
	
	bool GetPlayerScript() {
		GameObject player = GameObject.Find("PlayerMans");
		if(player != null) {
			playerScript = player.GetComponent<PlayerMovement>();
		}
		return (playerScript != null);
	}
	
	void OpenDoor() {
		m_SpriteRenderer.sprite = openSprite;
		fTimeUntilClose = 0.5f;		
		currentDoorState = DoorStates.open;
	}

	void CloseDoor() {
		m_SpriteRenderer.sprite = closedSprite;
		currentDoorState = DoorStates.closed_empty;
	}
}
