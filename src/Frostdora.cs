/*
 * This is a thrown projectile that is pulled toward the player every frame, freezes enemies it
 * touches, and goes back to the player when caught. LaunchFrostdora gives it the first push and
 * starts a half-second window during which touching the player does not count as a catch. The
 * player is looked up by the object name "PlayerMans" when first needed, and until that succeeds
 * both Update and the trigger handler do nothing. Freezing works by attaching a FrozenDebuff
 * object to the enemy and setting the enemy's state to frozen.
 */
using UnityEngine;

public class Frostdora : MonoBehaviour
{
	PlayerMovement playerScript;
	Rigidbody2D myBody;
	bool bInitialPush;
	float fFlightTime;
	float fDontGetCaughtByPlayerTimer;

	public GameObject prefab_frozenDebuff;

	public AudioSource myAudio;
	public AudioClip freezeEnemy;

	// Use this for initialization
	void Start ()
	{
		myAudio = gameObject.AddComponent<AudioSource>();
		myBody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// This counts down from the 0.5 that LaunchFrostdora sets, and the catch check in
		// OnTriggerEnter2D ignores the player until it reaches zero.
		if (fDontGetCaughtByPlayerTimer > 0)
		{
			fDontGetCaughtByPlayerTimer -= Time.smoothDeltaTime;
		}

		if ( playerScript == null )
		{
			if ( GetPlayerScript() == false )
			{
				// can't find a player script? no fun!
				return;
			}
		}


		// The pull grows with distance. At 10 units away with a 0.016 s frame, the force is 50 *
		// 10 * 0.016 = 8 toward the player, so a distant projectile is pulled back harder.
		Vector2 vDirToPlayer = (playerScript.transform.position - transform.position);
		float fDistToPlayer = vDirToPlayer.magnitude;
		vDirToPlayer.Normalize();

		//gravitate towards player if spawned up high
		myBody.AddForce(vDirToPlayer * 50.0f * fDistToPlayer * Time.smoothDeltaTime);

		// don't vertically wobble until 5s have passed
		if ( fFlightTime > 5.0f && Mathf.Abs(fDistToPlayer) > 12.0f )
		{
			// After more than 5 s in flight while still over 12 units away, it is moved to the
			// player's height and its vertical speed is set to zero, so only horizontal motion
			// closes the gap.
			Vector3 newPos = transform.position;
			newPos.y = playerScript.transform.position.y;
			transform.position = newPos;
			myBody.velocity = new Vector2(myBody.velocity.x, 0.0f);
		}

		fFlightTime += Time.smoothDeltaTime;
	}

	/// <summary>
	/// Overridable to find player script when instantiated.
	/// </summary>
	/// <returns><c>true</c>, if player script was gotten, <c>false</c> otherwise.</returns>
	protected virtual bool GetPlayerScript()
	{
		GameObject go = GameObject.Find("PlayerMans");
		if ( go != null )
		{
			playerScript = go.GetComponent<PlayerMovement>();
		}

		return (playerScript != null);
	}

	public void LaunchFrostdora(Vector2 vDirection)
	{
		// The body is fetched here as well as in Start so the push works when this is called right
		// after instantiation, before Start has run.
		myBody = GetComponent<Rigidbody2D>();
		myBody.AddForce(vDirection * 1200.0f);
		fDontGetCaughtByPlayerTimer = 0.5f;
		fFlightTime = 0;
		Debug.Log("Frostdora fired! " + vDirection * 1200.0f);
	}

	public void OnTriggerEnter2D( Collider2D coll )
	{
		BaseEnemy hitEnemy = coll.gameObject.GetComponent<BaseEnemy>();
		if ( hitEnemy != null && hitEnemy.currentAiEnemyBehaviorState != AIEnemyBehaviorState.dying_lol && hitEnemy.currentAiEnemyBehaviorState != AIEnemyBehaviorState.frozen)
		{
			// The debuff is parented to the enemy so it moves with it. AssignVictim gives it 3 s,
			// after which the enemy goes back to its DefaultAI state. Enemies that are already
			// frozen or dying are skipped, so only one debuff is added at a time.
			GameObject debuffObject = Instantiate(prefab_frozenDebuff);
			debuffObject.transform.position = hitEnemy.transform.position;
			debuffObject.transform.parent = hitEnemy.transform;

			hitEnemy.currentAiEnemyBehaviorState = AIEnemyBehaviorState.frozen;

			FrozenDebuff fd = debuffObject.GetComponent<FrozenDebuff>();
			fd.AssignVictim(hitEnemy);

			myAudio.PlayOneShot(freezeEnemy);
		}
		else
		{
			if ( playerScript == null )
			{
				if ( GetPlayerScript() == false )
				{
					// can't find a player script? no fun!
					return;
				}
			}

			if ( coll.gameObject == playerScript.gameObject && fDontGetCaughtByPlayerTimer <= 0 )
			{
				Debug.Log("Oh no! Player caught me!");
				playerScript.RecoverFedora();
				// The projectile is deactivated rather than destroyed.
				gameObject.SetActive(false);

			}
		}
	}
}
