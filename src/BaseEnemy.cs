/*
 * Drives a ground enemy each frame through a behaviour state machine layered on the shared
 * character base class. Update dispatches on currentAiEnemyBehaviorState to one movement routine,
 * and the moving and standing routines end in HandleAttackRoutine, which alternates between
 * counting down to the next burst and spacing the shots within a burst. The player component is
 * looked up by name once and then cached for movement, scoring and collision checks. Touching the
 * player knocks the enemy back into a stunned state that reverts to DefaultAI, and death switches
 * it to a terminal state that blocks further damage and scoring.
 */
using UnityEngine;

public class BaseEnemy : BaseMans {

	public int ShotsPerAttack = 1;
	public float AttackTimer;
	/// <summary>
	/// Countdown to the next burst; re-randomised by BeginAttack and zeroed by subclasses on player
	/// contact to force an immediate attack.
	/// </summary>
	protected float fRemainingAttackTimer;
	/// <summary>
	/// Shots still to fire in the current burst; while bInAttackMode is true the burst timer is
	/// paused and the between-shot timer runs instead.
	/// </summary>
	int iShotsRemainingInCurrentAttackBurst = 0;
	bool bInAttackMode = false;
	public float TimerBetweenShots;
	float fRemainingTimeBetweenShots = 0;
	protected PlayerMovement playerScript;
	public float WalkingSpeedUnitsPerSecond = 4f;
	public float TurnDelay = 0.75f;
	public AIEnemyBehaviorState DefaultAI;
	public AIEnemyBehaviorState currentAiEnemyBehaviorState = AIEnemyBehaviorState.undefined;
	public bool CanRunAndAttack = false;
	/// <summary>
	/// Seconds left in the knockback state; also set from outside (a spawning door uses 0.25) so a
	/// new enemy starts briefly stunned.
	/// </summary>
	public float fStunTimer = 0;
	/// <summary>
	/// While positive, the enemy keeps its current facing instead of turning toward the player.
	/// </summary>
	protected float fTurnDelayTimer = 0;
	
	public AudioClip died;

	// Use this for initialization
	protected override void Start () {
		base.Start();
		// A state assigned before Start (for example by a spawner) is kept; only an unset state
		// falls back to DefaultAI.
		if(currentAiEnemyBehaviorState == AIEnemyBehaviorState.undefined) {
			currentAiEnemyBehaviorState = DefaultAI;
		}
		died = Resources.Load<AudioClip>("sounds/enemy_killed");
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();	// Call base class Update function as well
		switch(currentAiEnemyBehaviorState) {
			case AIEnemyBehaviorState.run_towards_player:
				AIBehavior_RunTowardsPlayer();
				break;
			case AIEnemyBehaviorState.bounce_from_player_impact:
				AIBehavior_BounceFromImpact();
				break;
			case AIEnemyBehaviorState.stand_still:
				AIBehavior_StandStill();
				break;
			case AIEnemyBehaviorState.run_left_really_fast:
				AIBehavior_RunLeftReallyFast();
				break;
			default:
				break;
		}
	}

	protected void HandleAttackRoutine() {
		// With no projectile prefab the enemy never attacks, and its timers are left untouched.
		if(projectile_BasicShot == null) {
			return;
		}
		
		if(bInAttackMode) {
			// This call is after an attack has already begun.
		
			fRemainingTimeBetweenShots -= Time.smoothDeltaTime;
			if(fRemainingTimeBetweenShots <= 0) {
				FireProjectile();
			}
			
		} else {
			// This call will begin a new round of one or more shots if the
			// attack timer has elapsed.
		
			fRemainingAttackTimer -= Time.smoothDeltaTime;
			if(fRemainingAttackTimer <= 0) {
				BeginAttack();
			}
		}
	}
	
	/// <summary>
	/// Once dying, further hits are ignored, so blood, health loss and StartDying do not repeat.
	/// </summary>
	public override void TakeDamage(float fDamageAmount) {
		if(currentAiEnemyBehaviorState != AIEnemyBehaviorState.dying_lol) {
			base.TakeDamage(fDamageAmount);
		}
	}
	public override void StartDying() {
		// The guard makes scoring, the death sound and the powerup roll happen once, while the
		// launch and layer change below run on every call.
		if(currentAiEnemyBehaviorState != AIEnemyBehaviorState.dying_lol) {
			if(playerScript != null || GetPlayerScript()) {
				// Score gained equals the starting health, truncated: 150.7 gives 150.
				playerScript.iScore += (int)this.StartingHealth;
				this.myAudio.PlayOneShot(died);
			}
		
			// Roughly a one in ten chance of a drop.
			if(Random.value <= 0.1f) {
				SpawnPowerup();
			} 
		}
	
		// Freeing rotation and moving to the NoCollide layer lets the body spin and fly up out of
		// the level instead of landing on it.
		myBody.fixedAngle = false;
		myBody.AddTorque(Random.value * 200f);
		myBody.AddForce(Vector2.up * ( 600f + Random.value * 600f));
		this.gameObject.layer = LayerMask.NameToLayer("NoCollide");
		
		currentAiEnemyBehaviorState = AIEnemyBehaviorState.dying_lol;
	}
	
	public void BeginAttack() {
		// Jitters the next burst by ±20%: AttackTimer 2 gives a wait between 1.6 and 2.4 seconds.
		fRemainingAttackTimer = AttackTimer * 0.8f + (AttackTimer * 0.4f) * Random.value;
	
		iShotsRemainingInCurrentAttackBurst = ShotsPerAttack;
		bInAttackMode = true;
		
		FireProjectile();
	}
	
	public override void FireProjectile() {
		base.FireProjectile();
		
		iShotsRemainingInCurrentAttackBurst--;
		// Only the shot that brings the count to exactly zero ends the burst; otherwise the next
		// shot waits TimerBetweenShots.
		if(iShotsRemainingInCurrentAttackBurst == 0) {
			// This attack is over, count down to the next attack
			bInAttackMode = false;
		} else {
			fRemainingTimeBetweenShots = TimerBetweenShots;
		}
	}
	
	// Protected virtual functions
	protected virtual bool GetPlayerScript() {
		// Caches the player component on success; callers test the cache first so the scene search
		// only repeats while no player is found.
		GameObject player = GameObject.Find("PlayerMans");
		if(player != null) {
			playerScript = player.GetComponent<PlayerMovement>();
		}
		return (playerScript != null);
	}
	
	protected virtual void AIBehavior_RunTowardsPlayer() {
		if(playerScript == null && GetPlayerScript() == false) {
			return;
		}
		
		// The timer is only decremented, not reset, here; a reset happens further down when the
		// facing flips.
		if(fTurnDelayTimer > 0f) {
			fTurnDelayTimer -= Time.smoothDeltaTime;
		}
		
		Vector3 vecPlayerLocation = playerScript.transform.position;
		float fXDelta = vecPlayerLocation.x - transform.position.x;
		if(Mathf.Abs(fXDelta) >= 16f) {
			// if player is 16 units away, treat player as out of LOS.
			return;
		}
		
		bool bStartOutOnRightSide = bFacingRight;
		float fXTranslate = (bFacingRight ? 1f : -1f);
		// During the turn delay the enemy keeps walking the way it faces; afterwards it heads
		// toward the player's side, and a delta of exactly zero picks left.
		if(fTurnDelayTimer <= 0f) {
			fXTranslate = ( fXDelta > 0 ? 1f : -1f);
		}
		// Frame-rate independent: speed 4 at 0.016 s per frame moves 0.064 units.
		fXTranslate *= WalkingSpeedUnitsPerSecond * Time.smoothDeltaTime;
		
		if(fXTranslate < 0) {
			bFacingRight = false;
		} else if(fXTranslate > 0) {
			bFacingRight = true;
		}
		
		Vector3 vecNewPos = transform.position;
		vecNewPos.x += fXTranslate;
		transform.position = vecNewPos;
		
		// Flipping the sprite is tied to a real change of direction, and each flip starts a 0.6 to
		// 0.9 second lock with the default TurnDelay of 0.75.
		if(bStartOutOnRightSide != bFacingRight) {
			ToggleFacing();
			fTurnDelayTimer = TurnDelay * 0.8f + (TurnDelay * 0.4f) * Random.value;
		}
		
		HandleAttackRoutine();
	}
	
	private void AIBehavior_StandStill() {
		if(playerScript == null && GetPlayerScript() == false) {
			return;
		}
		
		if(fTurnDelayTimer > 0f) {
			fTurnDelayTimer -= Time.smoothDeltaTime;
		}
		
		Vector3 vecPlayerLocation = playerScript.transform.position;
		float fXDelta = vecPlayerLocation.x - transform.position.x;
		if(Mathf.Abs(fXDelta) >= 16f) {
			// if player is 16 units away, treat player as out of LOS.
			return;
		}
		
		bool bStartOutOnRightSide = bFacingRight;
		// No movement here; the value is only used to choose which way to face, and stays zero
		// while the turn delay runs.
		float fXTranslate = 0;
		if(fTurnDelayTimer <= 0f) {
			fXTranslate = ( fXDelta > 0 ? 1f : -1f);
		}
		
		if(fXTranslate < 0) {
			bFacingRight = false;
		} else if(fXTranslate > 0) {
			bFacingRight = true;
		}
		
		if(bStartOutOnRightSide != bFacingRight) {
			ToggleFacing();
			fTurnDelayTimer = TurnDelay * 0.8f + (TurnDelay * 0.4f) * Random.value;
		}
		
		HandleAttackRoutine();
	}
	
	private void AIBehavior_RunLeftReallyFast() {
		if(playerScript == null && GetPlayerScript() == false) {
			return;
		}
		
		if(fTurnDelayTimer > 0f) {
			fTurnDelayTimer -= Time.smoothDeltaTime;
		}
		
		Vector3 vecPlayerLocation = playerScript.transform.position;
		float fXDelta = vecPlayerLocation.x - transform.position.x;
		if(Mathf.Abs(fXDelta) >= 16f) {
			// if player is 16 units away, treat player as out of LOS.
			return;
		}
		
		bool bStartOutOnRightSide = bFacingRight;
		// Always faces left, so an enemy that starts facing right flips once and then never turns
		// again.
		bFacingRight = false;
		
		float fXTranslate = WalkingSpeedUnitsPerSecond * Time.smoothDeltaTime * -1f;
		
		Vector3 vecNewPos = transform.position;
		vecNewPos.x += fXTranslate;
		transform.position = vecNewPos;
		
		if(bStartOutOnRightSide != bFacingRight) {
			ToggleFacing();
			fTurnDelayTimer = TurnDelay * 0.8f + (TurnDelay * 0.4f) * Random.value;
		}
		
		HandleAttackRoutine();
	}
	
	
	// Physics functions
	void OnCollision2D() {
	}
	public override void FixedUpdate() {
		// Only the ground check runs, which clears iJumpCounter whenever the feet touch ground.
		UpdateGrounded();
	}

	public void SuggestJump() {
		// Refuses a second jump until UpdateGrounded has reset the counter.
		if(iJumpCounter > 0) {
			return;
		}
	
	
		// Only enemies with no active behaviour state accept the suggestion.
		if(currentAiEnemyBehaviorState == AIEnemyBehaviorState.undefined) {
			StartJump();
		}
	}
	public void StartJump() {
		iJumpCounter++;
		myBody.AddForce(new Vector2(0, JumpForce));
	}


	// Bounce from impact
	private void AIBehavior_BounceFromImpact() {
		fStunTimer -= Time.smoothDeltaTime;
		// Once the stun expires the enemy returns to its default behaviour.
		if(fStunTimer < 0) {
			currentAiEnemyBehaviorState = DefaultAI;
		}
	}
	
	public override void OnCollisionEnter2D(Collision2D coll) {
		// Contact only counts after the player has been cached by one of the behaviour routines.
		if(playerScript != null && coll.gameObject == playerScript.gameObject) {
			fStunTimer = 0.5f;
			
			Vector3 vecPlayerLocation = playerScript.transform.position;
			float fXDelta = vecPlayerLocation.x - transform.position.x;
			
			float fXForceDirection = 1;
			// A player to the right or at the same x pushes the enemy left; the force is 600
			// sideways and 600 up.
			if(fXDelta >= 0) {
				fXForceDirection = -1;
			}
			
			Rigidbody2D rb2d = GetComponent<Rigidbody2D>();
			rb2d.AddForce(new Vector2(fXForceDirection, 1f) * 600f);
			currentAiEnemyBehaviorState = AIEnemyBehaviorState.bounce_from_player_impact;
		}
	}

	public virtual void SpawnPowerup() {
		float fSpawnPick = Random.value;
		GameObject objectToSpawn = null;
		if(fSpawnPick >= 0.5f) {
			objectToSpawn = Resources.Load<GameObject>("Prefabs/Powerup_Health");
		} else {
			objectToSpawn = Resources.Load<GameObject>("Prefabs/Powerup_Ethics");
		}
		GameObject instance = Instantiate(objectToSpawn);
		instance.transform.position = transform.position;
	}
}
