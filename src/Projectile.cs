/*
 * A physics-driven shot: Launch pushes it along a direction, optionally jittered, adds an optional
 * upward boost and starts its lifetime. Update destroys it when the lifetime runs out and mirrors
 * the sprite to match horizontal travel. On collision it is destroyed unless the layer is ignored
 * or a struck BaseMans says to keep it.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

    public float DamageToDeal = 100f;
    public LayerMask ignoreCollisionWith;
    public LayerMask damageCollisionWith;
    public float MaxLifetime;
    protected float fRemainingLifetime;

    public float Speed;
    public float LaunchBoost;
    public float ProjectileLaunchWiggle; // More wiggle than Wiggle by Jason Derulo;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
    public virtual void Update()
    {
        // Launch must run before the first Update, or the lifetime is still zero and the object is
        // destroyed on its first frame.
        fRemainingLifetime -= Time.smoothDeltaTime;
        if (fRemainingLifetime < 0f)
        {
            Destroy(this.gameObject);
        }

        // Super janky rotation logic, because OF COURSE the projectiles always face to the right by default.
        Vector3 scaleHolder = transform.localScale;
        if (GetComponent<Rigidbody2D>().velocity.x < 0f)
        {
            scaleHolder.x = Mathf.Abs(scaleHolder.x) * -1f;
        }
        else
        {
            scaleHolder.x = Mathf.Abs(scaleHolder.x);
        }
        transform.localScale = scaleHolder;
    }

    public virtual void Launch(Vector2 vDirection)
    {
        if (ProjectileLaunchWiggle > 0f)
        {
            // Example: a wiggle of 0.2 can turn (1, 0) into (1.1, -0.15), which is then normalized
            // back to unit length.
            vDirection.x = vDirection.x + (-ProjectileLaunchWiggle + ProjectileLaunchWiggle * 2f * Random.value);
            vDirection.y = vDirection.y + (-ProjectileLaunchWiggle + ProjectileLaunchWiggle * 2f * Random.value);
            vDirection.Normalize();
        }

        fRemainingLifetime = MaxLifetime;
        Rigidbody2D theBody = GetComponent<Rigidbody2D>();
        theBody.AddForce(vDirection * Speed);
        if (LaunchBoost != 0f)
            theBody.AddForce(Vector2.up * LaunchBoost);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Sometimes we ignore things.
        if ((1 << coll.gameObject.layer & ignoreCollisionWith.value) != 0)
            return;

        BaseMans theGuy = coll.gameObject.GetComponent<BaseMans>();
        bool bKill = true;
        if (theGuy != null)
        {
            bKill = theGuy.EvaluateImpactWithProjectile(this);
        }

        // Now kill me!
        if (bKill == true)
        {
            Destroy(this.gameObject);
        }
    }

}
