/*
 * Shielded enemy that can only be hurt where a child collider is named for damage. Start collects
 * every BoxCollider2D in its hierarchy whose object name contains "Damage". When a projectile
 * touches none of them, it is knocked away spinning, moved to a non-colliding layer, destroyed
 * after three seconds, and reported as not landed. Otherwise the paladin takes strong knockback
 * and a fixed 100 damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Paladin : BaseEnemy {
	
	List<BoxCollider2D> damageableTriggers;

	
	public AudioClip projectileBlock;

	// Use this for initialization
	protected override void Start () {
		base.Start();
		
		this.damageableTriggers = new List<BoxCollider2D>();
		BoxCollider2D[] allColliders = this.gameObject.GetComponentsInChildren<BoxCollider2D>();
		foreach(BoxCollider2D thisBox in allColliders) {
			// Selection is by object name only; with no matching colliders every hit lands.
			if(thisBox.gameObject.name.Contains("Damage")) {
				this.damageableTriggers.Add(thisBox);
			}
		}
	}
	
	public override bool EvaluateImpactWithProjectile(Projectile projHittingMe) {
		if(damageableTriggers.Count > 0) {
			bool bMissEntirely = true;
			Debug.Log("I have " + damageableTriggers.Count + " hittable locations! ");
			
			for(int i = 0; i < damageableTriggers.Count; i++) {
				BoxCollider2D thisCollider = damageableTriggers[i];
				// A hit counts if the projectile's box touches any listed collider.
				if(thisCollider.IsTouching(projHittingMe.GetComponent<BoxCollider2D>())) {
					bMissEntirely = false;
				}
			}
			
			if(bMissEntirely) {
				// bounce this projectile away randomly.
				Rigidbody2D projBody = projHittingMe.GetComponent<Rigidbody2D>();
				projBody.fixedAngle = false;
				projBody.gravityScale = 1f;
				projBody.AddTorque(Random.value * 200f);
				
				// primary trajectory: away from enemy at higher velocity
				Vector3 vPrimaryDirection = this.transform.position - projBody.transform.position;
				vPrimaryDirection.Normalize();
		
				// background upwards lobbing velocity, at lower speed
				projBody.AddForce(Vector2.up * (100f + Random.value * 350f));
				// The negative scale reverses the paladin-to-projectile vector, sending the
				// projectile away from the paladin with 200 to 600 force.
				projBody.AddForce(vPrimaryDirection * (-200f - Random.value * 400f));
				// Lay to rest.
				projBody.gameObject.layer = LayerMask.NameToLayer("NoCollide");
				DestroyObject(projBody.gameObject, 3f);
				
				myAudio.PlayOneShot(projectileBlock);
				return false;
			}
		}
		
		myBody.AddForce( projHittingMe.GetComponent<Rigidbody2D>().velocity * 1000 );
		myBody.AddForce( Vector2.up * 5000 );
		// Damage is fixed at 100, whatever DamageToDeal the projectile carries.
		TakeDamage(100f);
		return true;
	}
	
	public override void StartDying() {
		base.StartDying();
		
		SpawnPowerup();
	}
	
	public override void OnCollisionEnter2D(Collision2D coll) {
		// Remove Player attack timer		
		
		if(playerScript != null && coll.gameObject == playerScript.gameObject) {
			// Touching the player triggers an immediate attack instead of the base knockback.
			fRemainingAttackTimer = 0f;
		}

	}
}
