/*
 * Drives the player character: it reads the InputManager each frame for walking, double-tap
 * dashing, jumping, dropping through floors and firing, and it tracks health, ethics and
 * frustration. Frustration (0–100) unlocks attacks at thresholds: extra shots at 20 and 40, a
 * chargeable Frostdora launch at 60, and at 80 periodic lightning that damages a random nearby
 * monster. Ethics (0–100) maps to a rating string for display and kills the player at zero, as
 * does health reaching zero; KillMe hands the death to GameManager with a game-over delay.
 * FixedUpdate chooses the crouch or idle state and which ground layers count, while Update handles
 * movement and combat, calling Start first if bCalledInit is still false.
 */
using UnityEngine;

public class PlayerMovement : BaseMans{
    /// <summary>
    /// Speeds in units per second; Update multiplies them by frame time and moves the transform
    /// directly rather than the rigidbody.
    /// </summary>
    public float WalkSpeed = 5f;
    public float DashSpeed = 8f;

    /// <summary>
    /// Kept in 0–100 by ChangeEthics; reaching exactly 0 kills the player.
    /// </summary>
    public float fRemainingEthics = 100.0f;

    // Connected references:
    private InputManager theInput;

    // Internal state:
    InputTypes dashDirection = InputTypes.NO_INPUT;
    /// <summary>
    /// Countdown to the next lightning attempt; it only ticks while frustration is at least 80.
    /// </summary>
    private float fTimeUntilNextLightning = 5f;
    /// <summary>
    /// How much longer the current strike stays drawn and keeps dealing damage.
    /// </summary>
    private float fActiveLightningTimer = 0.8f;
    /// <summary>
    /// Set by a down+jump floor drop; cleared on a grounded physics step, when down is released, or
    /// when the jump counter is zero.
    /// </summary>
    private bool bAmFloorDropping = false;
    /// <summary>
    /// Kept in 0–100 by ChangeFrustration; 20, 40, 60 and 80 are the attack thresholds.
    /// </summary>
    public float fFrustration = 0f;
    /// <summary>
    /// Seconds of invulnerability after a hit; TakeDamage ignores damage while it is positive, and
    /// Update blinks the sprite during it.
    /// </summary>
    public float fDamageImmunityTimer = 0f;
    public MeshFilter frustrationLightningQuad;
    /// <summary>
    /// Enemy being struck right now; null between strikes.
    /// </summary>
    private BaseEnemy lightningTarget;
    /// <summary>
    /// While true, the charge neither fills nor can launch again, until RecoverFedora clears it.
    /// </summary>
    private bool bFedoraIsFlying = false;
    private float fFedoraChargePercentage = 0f;
    public GameObject fedoraReadyGameObject;
    public GameObject actualFrostdora;
    /// <summary>
    /// Seconds left on the recent-change indicator, set to 1 by each ethics change and passed out
    /// by GetEthicsStringFromScore.
    /// </summary>
    private float fRecentEthicsChangeTimer;
    private bool bEthicsChangeWasPositive;

    public int iScore = 0;

    // Particle objects for cool feedback.
    public GameObject prefab_particleHealed;

    // Sounds!
    public AudioClip playerJump;
    public AudioClip playerLand;
    public AudioClip playerLightning;
    public AudioClip playerEthicsDown;
    public AudioClip playerEthicsUp;
    public AudioClip playerFrustrationUp;
    public AudioClip playerFrustrationDown;
    public AudioClip playerHealthUp;
    public AudioClip playerTakeDamage;
    public AudioClip playerDied;

    /// <summary>
    /// Set at the end of Start; Update checks it to run Start itself if needed.
    /// </summary>
    public bool bCalledInit;
    public bool bIAmDead = false;

	protected override void Start () {
        base.Start();

        // Both lookups are by object name and need those objects in the scene, or the GetComponent
        // calls fail with a null reference.
        theInput = GameObject.Find("InputManager").GetComponent<InputManager>();

        // Setup the frustration lightning stuff:
        GameObject frustrationLightningQuadHolder = GameObject.Find("FrustrationLightningQuad");
        frustrationLightningQuad = frustrationLightningQuadHolder.GetComponent<MeshFilter>();

        //Toggle a bunch of collision layers.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PlayerCollide"), LayerMask.NameToLayer("PlayerProjectile"), true);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PlayerProjectile"), LayerMask.NameToLayer("PlayerProjectile"), true);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("MonsterCollide"), LayerMask.NameToLayer("MonsterProjectile"), true);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("MonsterProjectile"), LayerMask.NameToLayer("MonsterProjectile"), true);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("MonsterCollide"), LayerMask.NameToLayer("MonsterCollide"), true);

        bCalledInit = true;
    }

    void OnGUI()
    {
    }


    /// <summary>
    /// Runs once, since later calls return at the guard. It frees rotation and flings the body
    /// upward with random spin, moves it to the NoCollide layer, and tells GameManager to wait 4
    /// seconds before game over, recording whether ethics or damage caused it.
    /// </summary>
    void KillMe(bool bDiedFromEthics)
    {
        if (bIAmDead == true)
            return;

        bIAmDead = true;
        myBody.fixedAngle = false;
        myBody.AddTorque(Random.value * 200f);
        // Upward force falls between 600 and 1200.
        myBody.AddForce(Vector2.up * (600f + Random.value * 600f));

        gameObject.layer = LayerMask.NameToLayer("NoCollide");

        GameManager theGame = GameObject.Find("GameManager").GetComponent<GameManager>();
        theGame.currentGameState = GameState.waiting_for_game_over;
        theGame.fGameOverDelayTimer = 4f;

        myAudio.PlayOneShot(playerDied);

        theGame.bGameOverFromPlayerEthics = bDiedFromEthics;
        theGame.bGameOverFromPlayerDeath = !bDiedFromEthics;
    }

    /// <summary>
    /// Positive f plays the up sound; zero or negative plays the down sound. Either way the
    /// 1-second indicator restarts. Example: with 10 ethics and f = -25, the sum clamps to 0 and
    /// KillMe(true) runs.
    /// </summary>
    public void ChangeEthics(float f)
    {
        // Changing from ethics is special:
        if (f > 0f)
        {
            bEthicsChangeWasPositive = true;
            myAudio.PlayOneShot(playerEthicsUp);
        }
        else
        {
            bEthicsChangeWasPositive = false;
            myAudio.PlayOneShot(playerEthicsDown);
        }

        fRecentEthicsChangeTimer = 1.0f;
        fRemainingEthics = Mathf.Clamp(fRemainingEthics + f, 0f, 100f);

        // I call this rule "If you screw with ethics, you die", since Ethics is not mutable below zero.
        if (fRemainingEthics == 0f)
            KillMe(true);
    }

    /// <summary>
    /// Maps ethics to a rating in 20-point bands, with Unimpeachable only at 100 since the value is
    /// clamped there. The ref parameters return the indicator timer, its sign and whether to warn,
    /// which happens below 40. Example: 45 gives Suspect with no warning; 39.9 gives Corrupt with a
    /// warning.
    /// </summary>
    public string GetEthicsStringFromScore(ref float _fRecentEthicsChange, ref bool _bChangeWasPositive, ref bool bShowWarning)
    {
        _fRecentEthicsChange = fRecentEthicsChangeTimer;
        _bChangeWasPositive = bEthicsChangeWasPositive;

        bShowWarning = false;

        string sReturn = string.Empty;
        if (fRemainingEthics >= 100f)
        {
            sReturn = "Unimpeachable";
        }
        else if (fRemainingEthics >= 80f)
        {
            sReturn = "Noble";
        }
        else if (fRemainingEthics >= 60f)
        {
            sReturn = "Questionable";
        }
        else if (fRemainingEthics >= 40f)
        {
            sReturn = "Suspect";
        }
        else if (fRemainingEthics >= 20f)
        {
            sReturn = "Corrupt";
            bShowWarning = true;
        }
        else
        {
            sReturn = "Indefensible";
            bShowWarning = true;
        }

        return sReturn;

    }


    public override void FixedUpdate()
    {
        // Crouch or idle is chosen again every physics step from whether down is held.
        bool bHoldingDown = theInput.InputHeldThisTurn(InputTypes.down);

        // Player state updates.
        if (bHoldingDown)
            SetState_Crouch();
        else
            SetState_Idle();

        // Down held with no jump used leaves DropFloorGround out of m_WhatIsGround; any other case
        // includes both layers.
        if (bHoldingDown && iJumpCounter == 0)
        {
            // Can only drop from the topmost jump.
            m_WhatIsGround = LayerMask.GetMask(new string[] { "Ground" });
        }
        else
        {
            m_WhatIsGround = LayerMask.GetMask(new string[] { "Ground", "DropFloorGround" });
        }

        // A grounded result ends any floor drop in progress.
        if (UpdateGrounded()){
            bAmFloorDropping = false;
        }
    }

    public bool PlayerIsFloorDropping()
    {
        return bAmFloorDropping;
    }

    /// <summary>
    /// While frustration is at least 60 and no Frostdora is out, the charge fills at 20 per second,
    /// so an empty charge needs about 5 seconds; the ready indicator appears once it reaches 100.
    /// Falling below 60 pauses the charge without resetting it.
    /// </summary>
    void UpdateFedoraCharge()
    {
        if (fFrustration >= 60f && bFedoraIsFlying == false && fFedoraChargePercentage < 100f)
        {
            fFedoraChargePercentage += Time.smoothDeltaTime * 20f; // Fall off the charge quickly but in like a sec.
            if (fFedoraChargePercentage >= 100f)
                fedoraReadyGameObject.SetActive(true);
        }
    }

    protected override bool UpdateGrounded()
    {
        return base.UpdateGrounded();
    }


    /// <summary>
    /// The sound is chosen by sign, with zero counting as down; the result is clamped to 0–100 and
    /// returned. Example: 90 + 25 returns 100.
    /// </summary>
    public float ChangeFrustration(float fDelta)
    {
        if (fDelta > 0f)
        {
            myAudio.PlayOneShot(playerFrustrationUp);
        }
        else
        {
            myAudio.PlayOneShot(playerFrustrationDown);
        }

        fFrustration = Mathf.Clamp(fFrustration + fDelta, 0f, 100f);
        return fFrustration;
    }

    /// <summary>
    /// Centers the quad halfway between player and target, points its x axis at the target and sets
    /// its x scale to the distance. The texture tiles once per 4 units. Example: a target 6 units
    /// to the right puts the quad 3 units right, with scale.x 6 and tiling 1.5.
    /// </summary>
    void DrawFrustrationLightningBetweenSelfAnd(GameObject target)
    {
        // Draw our quad.
        MeshRenderer quadRenderer = frustrationLightningQuad.GetComponent<MeshRenderer>();
        quadRenderer.enabled = true;

        Vector3 vDirection = target.transform.position - transform.position;
        float length = vDirection.magnitude;

        Vector3 holderPosition = transform.position;
        vDirection.Normalize();
        holderPosition += vDirection * length * 0.5f;

        frustrationLightningQuad.transform.position = holderPosition;
        frustrationLightningQuad.transform.right = vDirection;
        Vector3 holderScale = frustrationLightningQuad.transform.localScale;
        holderScale.x = length;

        // The scale is read back from the transform on each call, so a flip lasts until the next
        // random flip; about one call in five flips it.
        if (Random.value < 0.2f)
        {
            // FLIP DIRECTION.
            holderScale.y = holderScale.y * -1f;
        }
        frustrationLightningQuad.transform.localScale = holderScale;

        Material theMaterial = frustrationLightningQuad.GetComponent<MeshRenderer>().material;
        theMaterial.mainTextureScale = new Vector2(length / 4f, 1f);
        Vector2 tempOffset = theMaterial.mainTextureOffset;
        // Scrolls the texture by a random leftward amount each frame to animate the bolt.
        tempOffset.x = tempOffset.x + Time.smoothDeltaTime * Random.value * -12.05f;
        theMaterial.mainTextureOffset = tempOffset;


    }

    void HideFrustrationLightning()
    {
        MeshRenderer quadRenderer = frustrationLightningQuad.GetComponent<MeshRenderer>();
        quadRenderer.enabled = false;
    }

    protected override void Update(){
        if (bCalledInit == false)
            Start();

        // base.Update runs first. Falling below y = -200 then deals 4000 damage, which TakeDamage
        // skips while the immunity timer runs.
        base.Update();

        // Special case, bad life choices:
        if (transform.position.y < -200f)
            TakeDamage(4000f);

        if (fRecentEthicsChangeTimer > 0f)
            fRecentEthicsChangeTimer -= Time.smoothDeltaTime;

        // Flank immunity reminder.
        if (fDamageImmunityTimer > 0f)
        {
            fDamageImmunityTimer -= Time.smoothDeltaTime;

            // The remaining time in hundredths, mod 4, hides the sprite on 2 and 3 and shows it on
            // 0 and 1, so it toggles about every 0.02 s. Example: 0.57 gives 57 % 4 = 1, visible;
            // 0.55 gives 3, hidden.
            int iFrameChecker = (int)(fDamageImmunityTimer * 100f);
            if (iFrameChecker % 4 > 1)
            {
                m_SpriteRenderer.enabled = false;
            }
            else
            {
                m_SpriteRenderer.enabled = true;
            }
        }
        else
            m_SpriteRenderer.enabled = true;

        // So that we can know how we wanted to jump.
        bool bHoldingDown = theInput.InputHeldThisTurn(InputTypes.down);

        Vector3 holderVector;

        // Jumping needs a jump counter of zero. Holding up gives 1.5 times the force. Holding down
        // pushes downward, shifts the player 0.5 units down and flags a floor drop. Otherwise the
        // normal force applies.
        if (iJumpCounter == 0 && theInput.InputJustPressedThisFrame(InputTypes.a))
        {
            myAudio.PlayOneShot(playerJump);
            iJumpCounter++;

            if (theInput.InputHeldThisTurn(InputTypes.up) == true)
            {
                myBody.AddForce(new Vector2(0, 1.5f * JumpForce));
            }
            else if (bHoldingDown == true)
            {
                myBody.AddForce(new Vector2(0, -0.5f * JumpForce));
                holderVector = transform.position;
                holderVector.y -= 0.5f;
                transform.position = holderVector;
                bAmFloorDropping = true;
            }
            else
            {
                myBody.AddForce(new Vector2(0, JumpForce));
            }
        }

        // A drop ends once down is released or the jump counter is zero.
        if (iJumpCounter == 0 || bHoldingDown == false)
        {
            bAmFloorDropping = false;
        }

        // Update special moves.
        UpdateFedoraCharge();

        
        // A double tap picks the dash direction, and the dash lasts only while that same direction
        // stays held; releasing it sets NO_INPUT.
        if (theInput.IsThisInputDoubleTapped(InputTypes.right) == true)
        {
            dashDirection = InputTypes.right;
        }
        else if (theInput.IsThisInputDoubleTapped(InputTypes.left) == true)
        {
            dashDirection = InputTypes.left;
        }

        if (theInput.InputHeldThisTurn(dashDirection) == false)
        {
            dashDirection = InputTypes.NO_INPUT;
        }
        

        // Check for horizontal movement.
        float horzSpeedThisUpdate = 0f;

        bool bOldFacingStatus = bFacingRight;

        if (theInput.InputHeldThisTurn(InputTypes.right) == true)
        {
            // Right wins when both are held. Example: dashing at 8 with a 0.016 s frame moves
            // about 0.13 units.
            horzSpeedThisUpdate = (dashDirection == InputTypes.right ? DashSpeed : WalkSpeed) * Time.smoothDeltaTime;
            bFacingRight = true;
        }
        else if (theInput.InputHeldThisTurn(InputTypes.left) == true)
        {
            horzSpeedThisUpdate = (dashDirection == InputTypes.left ? DashSpeed : WalkSpeed) * Time.smoothDeltaTime * -1f;
            bFacingRight = false;
        }


        // ToggleFacing runs only when facing actually changed this frame.
        if (bOldFacingStatus != bFacingRight)
            ToggleFacing();

        // Apply movement.
        holderVector = transform.position;
        holderVector.x += horzSpeedThisUpdate;
        transform.position = holderVector;

        

        // Shoot a normal projectile.
        if(theInput.InputJustPressedThisFrame(InputTypes.x)){
            FireProjectile();
        }

        // Update frustration lightning.
        if (fFrustration >= 80f)
        {

            // At 80 or more frustration the countdown runs. At zero it looks for a monster within
            // 15 units: if none is found it retries in 1 s, otherwise it plays the sound and
            // strikes for 0.5 s.
            if (fTimeUntilNextLightning > 0f)
                fTimeUntilNextLightning -= Time.smoothDeltaTime;

            if (fTimeUntilNextLightning <= 0f && lightningTarget == null)
            {
                // TIME TO MOAR LIGHTNING:
                lightningTarget = FindLightningTarget();
                if (lightningTarget == null)
                {
                    fTimeUntilNextLightning = 1.0f; // Retry in a sec.
                    HideFrustrationLightning();
                }
                else
                {
                    myAudio.PlayOneShot(playerLightning);
                    fActiveLightningTimer = 0.5f; // Show the lightning for about half a second.
                }
            }

            if (lightningTarget != null)
            {
                DrawFrustrationLightningBetweenSelfAnd(lightningTarget.gameObject);
                // Damage is 15 on every frame of the strike, so the total depends on frame rate;
                // at 60 fps, 0.5 s deals about 450.
                lightningTarget.TakeDamage(15f);

                fActiveLightningTimer -= Time.smoothDeltaTime;
                if (fActiveLightningTimer <= 0f)
                {
                    lightningTarget = null;
                    HideFrustrationLightning();
                    // The next strike comes after a random 0.75–1.75 s.
                    fTimeUntilNextLightning = 0.75f + 1f * Random.value;
                }
            }
        }
        else if (lightningTarget != null)
        {
            // Dropping below 80 cancels an active strike at once.
            lightningTarget = null;
            HideFrustrationLightning();
        }
    }


    void OnCollisionEnter2D(Collision2D coll)
    {
        // Logs on every collision; IsTouchingLayers with no mask tests contact with any layer.
        Debug.Log("Collision! Layers touched: " + coll.collider.IsTouchingLayers().ToString());
    }

    // Returns null on failure.
    public BaseEnemy FindLightningTarget()
    {
        // Get all objects in the Monster layer, and pick one at random.
        Collider2D[] arrCols = Physics2D.OverlapCircleAll(groundCollisionCircle.position, 15f, 
            LayerMask.GetMask(new string[]{"MonsterCollide"}));
        if (arrCols.Length == 0)
            return null;

        // The integer Random.Range excludes its upper bound, so every collider index can be
        // chosen; the search is centered on groundCollisionCircle and limited to MonsterCollide.
        // The result is null if the chosen object has no BaseEnemy.
        int iTarget = Random.Range(0, arrCols.Length);

        GameObject whichOne = arrCols[iTarget].gameObject;
        if (whichOne != null)
            return whichOne.GetComponent<BaseEnemy>();

        return null;
    }



    /// <summary>
    /// While immune, the hit is ignored entirely, with no sound. Otherwise base damage applies,
    /// then either a random line shows for 1 s or, at zero or less health, KillMe(false) runs; both
    /// cases start 1 s of immunity.
    /// </summary>
    public override void TakeDamage(float fDamageAmount)
    {
        if (fDamageImmunityTimer > 0f)
            return;

        myAudio.PlayOneShot(playerTakeDamage);
        base.TakeDamage(fDamageAmount);

        if (fHealth > 0f)
        {
            // Cheeky dialog.
            int iVocalization = Random.Range(1, 5);
            string vocalization = string.Empty;

            switch (iVocalization)
            {
                case 1:
                    vocalization = "Nuuu!";
                    break;
                case 2:
                    vocalization = "FFFF!";
                    break;
                case 3:
                    vocalization = "OW!";
                    break;
                case 4:
                    vocalization = "GRAH!";
                    break;
            }

            SaySomething(vocalization, 1f);
        }
        else
        {
            KillMe(false);
        }

        fDamageImmunityTimer = 1f;
    }

    public void ExpressFrustrationAtRejection()
    {
        // Cheeky dialog.
        int iVocalization = Random.Range(1, 5);
        string vocalization = string.Empty;

        switch (iVocalization)
        {
            case 1:
                vocalization = "M'lady... :(";
                break;
            case 2:
                vocalization = "Why won't they love me?";
                break;
            case 3:
                vocalization = "But I'm so NICE!?";
                break;
            case 4:
                vocalization = "Nice guys finish last.";
                break;
        }

        SaySomething(vocalization, 4f);
    }

    protected override void SetState_Idle()
    {
        base.SetState_Idle();
        // Keeps the ready indicator above the head: 0.75 up when standing, 0.15 when crouched,
        // both set every physics step.
        fedoraReadyGameObject.transform.localPosition = new Vector3(0f, 0.75f, 0f);
    }
    protected override void SetState_Crouch()
    {
        base.SetState_Crouch();
        fedoraReadyGameObject.transform.localPosition = new Vector3(0f, 0.15f, 0f);
    }

    /// <summary>
    /// One shot always fires along the aim. Frustration of 20 or more adds a jittered second shot,
    /// 40 or more a third fired backward, and 60 or more with a full charge and no Frostdora out
    /// also launches the Frostdora. Example: at 45, three shots fire.
    /// </summary>
    public override void FireProjectile()
    {
        GameObject newProject = GameObject.Instantiate(projectile_BasicShot);
        Vector3 shotOrigin = default(Vector3);
        Vector2 shotDirection = default(Vector2);
        GetShotOriginAndDirection(ref shotOrigin, ref shotDirection);
        newProject.transform.position = shotOrigin;
        Projectile newProjectRef = newProject.GetComponent<Projectile>();
        
        newProjectRef.Launch(shotDirection);

        myAudio.PlayOneShot(playerLand);

        if (fFrustration >= 20f)
        {
            newProject = GameObject.Instantiate(projectile_BasicShot);
            newProject.transform.position = shotOrigin;
            newProjectRef = newProject.GetComponent<Projectile>();
            newProjectRef.ProjectileLaunchWiggle = 0.2f;
            // Speed × (0.8 + 0.6·r) gives 80% to 140% of the prefab speed.
            newProjectRef.Speed = newProjectRef.Speed * 0.8f + newProjectRef.Speed * 0.6f * Random.value;
            newProjectRef.Launch(shotDirection);
        }

        if (fFrustration >= 40f)
        {
            newProject = GameObject.Instantiate(projectile_BasicShot);
            newProject.transform.position = shotOrigin;
            newProjectRef = newProject.GetComponent<Projectile>();
            newProjectRef.ProjectileLaunchWiggle = 0.2f;
            
            newProjectRef.Launch(shotDirection * -1f);
        }

        if (fFrustration >= 60f && bFedoraIsFlying == false && fFedoraChargePercentage >= 100f)
        {
            // Instantiate fredora and set it up, if need be.
            if (actualFrostdora == null)
            {
                // Created from Resources only when no instance is assigned, then reused on later
                // launches.
                actualFrostdora = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Frostdora"));
            }

            

            actualFrostdora.transform.position = fedoraReadyGameObject.transform.position;
            fedoraReadyGameObject.SetActive(false);
            actualFrostdora.SetActive(true);
            Frostdora frostdoraScript = actualFrostdora.GetComponent<Frostdora>();
            frostdoraScript.LaunchFrostdora(shotDirection);

            bFedoraIsFlying = true;
        }
    }
    public void RecoverFedora()
    {
        Debug.Log("Recovered?");
        bFedoraIsFlying = false;
        // Charging starts over from zero, and the ready indicator stays hidden until the charge
        // refills.
        fFedoraChargePercentage = 0f;
    }

    /// <summary>
    /// The particle, destroyed after 3 s, and the sound play even for a zero or negative delta.
    /// Health is clamped to 0–1000, and only a positive delta triggers a line.
    /// </summary>
    public void GiveHealth(float fDelta)
    {
        GameObject healParticle = GameObject.Instantiate(prefab_particleHealed);
        healParticle.transform.position = transform.position;
        GameObject.Destroy(healParticle, 3f);
        myAudio.PlayOneShot(playerHealthUp);

        fHealth = Mathf.Clamp(fHealth + fDelta, 0f, 1000f);
        if (fDelta > 0f)
        {
            // Cheeky dialog.
            int iVocalization = Random.Range(1, 4);
            string vocalization = string.Empty;

            switch (iVocalization)
            {
                case 1:
                    vocalization = "So Alpha!";
                    break;
                case 2:
                    vocalization = "Yeah!!";
                    break;
                case 3:
                    vocalization = "I can't be stopped!";
                    break;
            }

            SaySomething(vocalization, 4f);
        }
    }

    public void BarkFoundJournalisms()
    {
        // Cheeky dialog.
        int iVocalization = Random.Range(1, 4);
        string vocalization = string.Empty;

        switch (iVocalization)
        {
            case 1:
                vocalization = "Evidence!";
                break;
            case 2:
                vocalization = "It's a conspiracy!";
                break;
            case 3:
                vocalization = "The Agenda revealed!";
                break;
        }

        SaySomething(vocalization, 4f);
    }


}
