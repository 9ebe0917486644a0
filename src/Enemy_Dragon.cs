/*
 * Flying variant of the base enemy that moves by applying physics forces instead of setting its
 * position. It turns toward the player with the same delayed-turn rule, rises while below a point
 * 2 units over the player, and aims each shot straight at the player. Touching the player triggers
 * an immediate attack instead of knockback, and death drops four extra powerups.
 */
using UnityEngine;

public class Enemy_Dragon : BaseEnemy {
	protected override void AIBehavior_RunTowardsPlayer() {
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
		float fXTranslate = (bFacingRight ? 1f : -1f);
		if(fTurnDelayTimer <= 0f) {
			fXTranslate = ( fXDelta > 0 ? 1f : -1f);
		}
		// The scaled step is used as a horizontal force, so movement comes from the Rigidbody2D
		// accumulating these small pushes.
		fXTranslate *= WalkingSpeedUnitsPerSecond * Time.smoothDeltaTime;
		
		if(fXTranslate < 0) {
			bFacingRight = false;
		} else if(fXTranslate > 0) {
			bFacingRight = true;
		}
		
		if(bStartOutOnRightSide != bFacingRight) {
			ToggleFacing();
			fTurnDelayTimer = TurnDelay * 0.8f + (TurnDelay * 0.4f) * Random.value;
		}
		
		Vector2 vDirection = new Vector2(fXTranslate, 0);
		
		// Lift of 25 to 75 is added only while the dragon is lower than 2 units above the player.
		if(vecPlayerLocation.y + 2f > transform.position.y) {
			float fRandomYFlierForce = 25 + (50.0f * Random.value);
			vDirection.y = fRandomYFlierForce;
			
		}
		myBody.AddForce(vDirection);
		
		HandleAttackRoutine();
	}
	
	
	// collisions
	public override void OnCollisionEnter2D(Collision2D coll) {
		if(playerScript != null && coll.gameObject == playerScript.gameObject) {
			// A zeroed timer makes the next HandleAttackRoutine call begin a burst; no knockback
			// or stun is applied.
			fRemainingAttackTimer = 0f;
		}

	}
	
	public override void GetShotOriginAndDirection(ref Vector3 vOrigin, ref Vector2 vDirection) {
		vOrigin = this.transform.position;
		// Unlike the base version, the offset is not mirrored by facing.
		vOrigin += (Vector3)ProjectileOriginOffset;
		
		// Aim towards the player
		Vector2 vecToPlayer = playerScript.transform.position - this.transform.position;
		// Normalised so the projectile's speed does not depend on distance to the player.
		vecToPlayer.Normalize();
		
		vDirection = vecToPlayer;
	}
	
	public override void StartDying() {
		base.StartDying();
		
		// Four drops on top of the base death logic's 10% roll.
		SpawnPowerup();
		SpawnPowerup();
		SpawnPowerup();
		SpawnPowerup();
	}
}
