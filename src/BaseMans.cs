/*
 * Holds the body, sprite, collider, sound, health, speech and shooting logic shared by characters,
 * with virtual hooks that subclasses override. Start caches the components and sets health, and
 * Update ticks the speech timer and randomises audio pitch. Damage flows from
 * EvaluateImpactWithProjectile into TakeDamage and then StartDying, and firing flows from
 * FireProjectile through GetShotOriginAndDirection into the projectile's Launch.
 */
using UnityEngine;

public partial class BaseMans : MonoBehaviour {
	public bool bFacingRight = true;
	protected Rigidbody2D myBody;
	protected float fJumpImpetus;
	public GameObject prefab_bloodImpact;
	
	protected Transform groundCollisionCircle;
	public float fGroundCheckRadius;
	[SerializeField] protected LayerMask m_WhatIsGround;
	protected SpriteRenderer m_SpriteRenderer;
	public Sprite IdleSprite;
	public Sprite CrouchingSprite;
	public Sprite DashingSprite;
	
	protected BoxCollider2D m_BoxCollider2D;

	public GameObject projectile_BasicShot;
	public Stance currentStance;
	public TextMesh speechBubble;
	private float fSpeechTimer = 0f;
	protected int iJumpCounter = 0;
	
	public float StartingHealth;
	/// <summary>
	/// A value above zero set before Start is kept; otherwise Start fills it from StartingHealth.
	/// </summary>
	public float fHealth;
	public float JumpForce = 400;

	public AudioSource myAudio = null;
	
	public Vector2 ProjectileOriginOffset;

	// Use this for initialization
	protected virtual void Start () {
		// A new AudioSource is added at startup rather than reusing an existing one.
		myAudio = gameObject.AddComponent<AudioSource>();
	
		myBody = GetComponent<Rigidbody2D>();
		groundCollisionCircle = transform.Find("GroundCheck");
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
		m_BoxCollider2D = GetComponent<BoxCollider2D>();
		
		if(fHealth <= 0f) {
			fHealth = StartingHealth;
		}
		speechBubble = GetComponentInChildren<TextMesh>();
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		if(speechBubble != null && fSpeechTimer > 0f) {
			fSpeechTimer -= Time.smoothDeltaTime;
			if(fSpeechTimer <= 0f) {
				speechBubble.text = string.Empty;
			}
		}
		
		// Re-randomised every frame so repeated one-shot sounds vary between 0.9 and 1.1 pitch.
		myAudio.pitch = Random.Range(0.9f, 1.1f);
	}
	
	public virtual void FixedUpdate() {
	}
	protected virtual bool UpdateGrounded() {
		bool bGrounded = false;
		var colliders = Physics2D.OverlapCircleAll(groundCollisionCircle.position, fGroundCheckRadius, m_WhatIsGround);
		for (var i = 0; i < colliders.Length; i++)
		{
			// Any overlapping collider on the ground mask except the character's own counts as
			// ground and resets the jump count.
			if(colliders[i].gameObject != gameObject)
			{
				bGrounded = true;
				iJumpCounter = 0;
			}
		}
		
		return bGrounded;
	}
	
	protected virtual void SetState_Idle() {
		m_SpriteRenderer.sprite = IdleSprite;
		// Standing collider is 1 by 2; crouching shrinks it to 1 by 1.1 and lowers its centre to
		// match the sprite.
		m_BoxCollider2D.offset = new Vector2(0, 0.07f);
		m_BoxCollider2D.size = new Vector2(1, 2);
		currentStance = Stance.standing;
	}
	
	protected virtual void SetState_Crouch() {
		m_SpriteRenderer.sprite = CrouchingSprite;
		m_BoxCollider2D.offset = new Vector2(0, -0.3f);
		m_BoxCollider2D.size = new Vector2(1, 1.1f);
		currentStance = Stance.crouching;
	}
	
	
	public virtual void TakeDamage(float fDamageAmount) {
		GameObject blood = Instantiate(prefab_bloodImpact);
		blood.transform.position = this.transform.position;
		// The blood effect follows the character and is removed after 8 seconds.
		blood.transform.parent = this.transform;
		Destroy(blood, 8f);
		
		fHealth -= fDamageAmount;
		// Calls StartDying on every hit that leaves health at or below zero, so overrides must
		// cope with repeat calls.
		if(fHealth <= 0f) {
			StartDying();
		}
	}
	
	public virtual void StartDying() {
	
	}
	
	public virtual void FireProjectile() {
		GameObject proj = Instantiate(projectile_BasicShot);
		
		Vector3 vecShotOrigin = new Vector3();
		Vector2 vecNormalizedShootDirection = new Vector2();
		
		GetShotOriginAndDirection(ref vecShotOrigin, ref vecNormalizedShootDirection);
		
		proj.transform.position = vecShotOrigin;
		Projectile proj_script = proj.GetComponent<Projectile>();
		
		proj_script.Launch(vecNormalizedShootDirection);
		
	}
	
	public virtual void GetShotOriginAndDirection(ref Vector3 vOrigin, ref Vector2 vDirection) {
		Vector2 vOffset = ProjectileOriginOffset;
		// The offset is mirrored for left facing: (0.5, 0.2) becomes (-0.5, 0.2), and the shot
		// travels straight left or right.
		if(!bFacingRight) {
			vOffset.x *= -1;
		}
		vOrigin = this.transform.position + (Vector3)vOffset;
		vDirection = new Vector2(bFacingRight ? 1 : -1, 0);
	}
	
	// collisions
	public virtual void OnCollisionEnter2D(Collision2D coll) {
	
	}

	public virtual bool EvaluateImpactWithProjectile(Projectile projHittingMe) {
		myBody.AddForce( projHittingMe.GetComponent<Rigidbody2D>().velocity / 12 );
		myBody.AddForce( Vector2.up * 100 );
		
		TakeDamage(projHittingMe.DamageToDeal);
		// Returning true reports that the hit landed; overrides return false when they deflect the
		// projectile.
		return true;
	}

	
	// misc functions
	public void SaySomething(string text, float fDuration) {
		if(speechBubble == null) {
			return;
		}
		
		fSpeechTimer = fDuration;
		// Update clears the text once fDuration seconds have passed.
		speechBubble.text = text;
	}

	public void ToggleFacing() {
		Vector3 vecScale = transform.localScale;
		// Negating the x scale mirrors the whole character, colliders and children included.
		vecScale.x *= -1;
		transform.localScale = vecScale;
		if(speechBubble != null) {
			speechBubble.transform.localScale = vecScale;
		}
	}
}
