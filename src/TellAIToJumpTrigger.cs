/*
 * Asks an enemy that enters this trigger to jump, but only when the enemy faces toward the
 * trigger.
 */
using UnityEngine;

public class TellAIToJumpTrigger : MonoBehaviour {

    
	// Use this for initialization
	void Start () {
	
	}
	

    public void OnTriggerEnter2D (Collider2D coll) {
        BaseEnemy myGuy = coll.gameObject.GetComponent<BaseEnemy>();
        if (myGuy != null)
        {
            Vector3 vecDirect = transform.position - myGuy.transform.position;
            Vector3 facingDirect = myGuy.bFacingRight ? Vector3.right : Vector3.left;

            float fDot = Vector3.Dot(facingDirect, vecDirect);

            // Example: an enemy at x=2 facing right with the trigger at x=5 gives a dot of 3, so
            // it jumps.
            if (fDot > 0f)
                myGuy.SuggestJump();
        }
	}
    void Update()
    {
    }

}
