using UnityEngine;

/// <summary>
/// Child of a frozen enemy; holds it frozen for fLifetime seconds, then returns it to its default
/// AI.
/// </summary>
public class FrozenDebuff : MonoBehaviour
{
	public float fLifetime;
	BaseEnemy myVictim;

	// Use this for initialization
	void Start ()
	{
	}

	public void AssignVictim( BaseEnemy victim )
	{
		myVictim = victim;
		// Freeze lasts 3 seconds regardless of the value set in the inspector.
		fLifetime = 3f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Unity's null check also covers a destroyed victim, so the debuff never outlives its
		// enemy.
		if ( myVictim == null || myVictim.currentAiEnemyBehaviorState == AIEnemyBehaviorState.dying_lol )
		{
			// victim is gone or dying, destroy self
			Destroy( gameObject );
			return;
		}

		fLifetime -= Time.smoothDeltaTime;

		if ( fLifetime < 0 )
		{
			// set victim back to old behavior, and destroy self
			myVictim.currentAiEnemyBehaviorState = myVictim.DefaultAI;
			Destroy( gameObject );
			return;
		}
	}
}
