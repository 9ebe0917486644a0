/*
 * Enemy that reacts to touching the player by voicing disgust, raising the player's frustration
 * and floating away. It also lowers the player's ethics when it dies.
 */
using UnityEngine;

public class MiladyMans : BaseEnemy {
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
	}

	/// <summary>
	/// Touches are ignored while it is fleeing fast. Otherwise it slows down, switches to a
	/// separate collision layer, floats upward under negative gravity and is destroyed five seconds
	/// later.
	/// </summary>
	public override void OnCollisionEnter2D(Collision2D coll) {
		if (playerScript != null  &&  coll.gameObject == playerScript.gameObject){
			if (currentAiEnemyBehaviorState == AIEnemyBehaviorState.run_left_really_fast){
				return;
			}
			WalkingSpeedUnitsPerSecond = 1f;
			SaySomething(GetWreckbeardDisapproval(), 4f);
			gameObject.layer = LayerMask.NameToLayer("MiladyFleeCollide");
			playerScript.ExpressFrustrationAtRejection();
			Rigidbody2D myBody = GetComponent<Rigidbody2D>();
			myBody.AddForce(Vector2.up * 100f);
			myBody.gravityScale = -1f;	// Animates upwards
			playerScript.ChangeFrustration(10f);
			Destroy(gameObject, 5f);
		}
	}

	/// <summary>
	/// Killing one costs the player 20 ethics on top of the base death handling.
	/// </summary>
	public override void StartDying(){
		base.StartDying();
		playerScript.ChangeEthics(-20f);
	}

	public string GetWreckbeardDisapproval(){
		// Integer Random.Range excludes 8, so each value from 1 to 7 hits a case and the result is
		// never empty.
		int iRandomValue = Random.Range( 1, 8);
		string sToSay = string.Empty;
		switch (iRandomValue){
		case 1:
			sToSay = "Yuck!";
			break;
		case 2:
			sToSay = "No touching!";
			break;
		case 3:
			sToSay = "Ewww!";
			break;
		case 4:
			sToSay = "Shave! Shaaaaaave!";
			break;
		case 5:
			sToSay = "Ugh, why!?";
			break;
		case 6:
			sToSay = "Baaaaarf!";
			break;
		case 7:
			sToSay = "Gross!";
			break;
		}
		return sToSay;
	}

}
