/*
 * Projectile that drifts sideways while bobbing on a sine wave. When it touches the player, it
 * lowers the player's frustration, speaks a line and disappears.
 */
using UnityEngine;

public class MusicProjectile : Projectile {

	public PlayerMovement playerScript;
	public float WaveAmplitude;
	public float WaveFrequency = 1f;
	public float MoveSpeedTilesPerSecond;

	private float fWaveTimer;
	private float fStartingYValue;
	private float fXDelta;
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Counts down the lifetime before moving, so an expired shot is removed without taking another
	/// step.
	/// </summary>
	public override void Update () {
		fRemainingLifetime -= Time.smoothDeltaTime;
		if (fRemainingLifetime < 0f){
			Destroy(gameObject);
			return;
		}

		fWaveTimer += Time.smoothDeltaTime;
		if (fWaveTimer > WaveFrequency){
			fWaveTimer -= WaveFrequency;
		}
		Vector3 location = transform.position;
		location.x += fXDelta * Time.smoothDeltaTime;
		// The phase is the wrapped timer divided by the period: with WaveFrequency 1 and a timer
		// of 0.25, this gives sin(1.57), about 1, the top of the wave.
		location.y = fStartingYValue + (Mathf.Sin( 2*3.14f*(fWaveTimer/WaveFrequency))) * WaveAmplitude;
		transform.position = location;
	}
	 
	/// <summary>
	/// Must run before Update moves the shot. Only the x part of the direction is used, and y
	/// oscillates around the height at launch.
	/// </summary>
	public override void Launch(Vector2 vDirection){
		fRemainingLifetime = MaxLifetime;
		fStartingYValue = transform.position.y;
		fXDelta = vDirection.x * MoveSpeedTilesPerSecond;
	}

	/// <summary>
	/// Looks up the player by the name LevelMaker gives it. OnTriggerEnter2D calls this lazily on
	/// first contact and ignores the hit if no player is found.
	/// </summary>
	protected virtual bool GetPlayerScript( ){
		GameObject go = GameObject.Find( "PlayerMans");
		if (go != null){
			playerScript = go.GetComponent<PlayerMovement>();
		}
		return (playerScript != null);
	}

	public void OnTriggerEnter2D(Collider2D other){
		if (playerScript == null){
			if (!GetPlayerScript()){
				return;
			}
		}
		if (other.gameObject == playerScript.gameObject){
			playerScript.ChangeFrustration(-4f);
			Destroy(gameObject);
			playerScript.SaySomething("I'm soothed! Oh no!", 1f);
		}
	}
}
