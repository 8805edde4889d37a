/*
 * Runs the player each unpaused frame in a fixed order: touch input is read into the inherited
 * button flags, then turned into jumping, casting, walking and facing; after that come the shot
 * point, wall and floor raycasts and the footstep sound. The animation choice and the collision
 * fail-safe run even while paused. Static fields (canJump, isGrounded, PLAYER_SPELL, dmg,
 * minionsActive) and GameMaster.GAME_MODE form the shared state. Timed effects run as coroutines
 * started by name, and curAnimation carries the sprite state between frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControll : Entity
{

    public static PlayerControll instance;
    private bool extraLife;
    /// <summary>
    /// Copied into the inherited Health in Start; damage after that changes only Health.
    /// </summary>
    public int health = 1;
    public const string SPELL_DEATHBOLT = "DEATHBOLT";
    public const string SPELL_DEATHBOLTUPDATE = "DEATHBOLTUPDATE";
    public const string SPELL_FIREBALL = "FIREBALL";
    public const string SPELL_MINION = "MINION";
    public const string SPELL_SPEED = "SPEED";
	public GameObject DeathParticle;
    public GameObject minionParticle;
	
	/// <summary>
	/// Cleared by each spell that fires and set again by ShootCooldown 0.3 s later.
	/// </summary>
	private bool canShoot = true;
	/// <summary>
	/// Only the SPEED spell assigns this, raising it to 160 for the rest of the object's life.
	/// </summary>
	private float speed = 1f;
	/// <summary>
	/// Multiplied by the smoothed frame time in Jump, so at 60 fps the upward velocity is 90/60 =
	/// 1.5.
	/// </summary>
	private float jumpSpeed = 90f;
	private Vector3 shootPosition;
    private Vector3 mousePos;
    /// <summary>
    /// Set true by any floor ray hit in RayCastFloor and set false by CantJump 0.25 s after a jump
    /// starts.
    /// </summary>
    public static bool canJump;
    public static bool isGrounded;
	private bool isFlipped;
	private string curAnimation;
	
	public Sprite[] idleAnimation;
	public Sprite[] runningAnimation;
	public Sprite[] jumpingAnimation;
	public Sprite[] fallingAnimation;
	public Sprite[] touchGroundAnimation;
	
	public bool DEBUG_RESET;
	
	/// <summary>
	/// Set by the spell branch that fires: 1 for either death bolt, 3 for a fireball and 5 for a
	/// minion.
	/// </summary>
	public static int dmg = 1;
	//BULLETS
	public GameObject DeathBolt;
	public GameObject FireBall;
	public GameObject minion;
	
	public static string PLAYER_SPELL = SPELL_DEATHBOLT;
	/// <summary>
	/// A value of 1 allows one minion summon, which sets it to 0; Start sets it back to 1.
	/// </summary>
	public static int minionsActive = 1;
	
	private AudioSource audio;
	public AudioClip runSound;
    public GameObject jumpSound;
	public GameObject deadSound;
	/// <summary>
	/// Footstep countdown in seconds; the run clip restarts each time it reaches zero.
	/// </summary>
	private float timeStep;
	private string playsoundstring;
    private bool jumpSoundCanPlay = true;
    private bool isDying;

	private bool CollisionFailSafeBool;
	/// <summary>
	/// The first fail-safe period lasts 0.5 s, and each later one lasts 0.1 s.
	/// </summary>
	private float CollisionFailSafetimer=0.5f;
	void Start ()
	{
        instance = this;
		Health = health;
		EntityType = "Player";

		AreYouDead(6, false);
		minionsActive = 1;
		curAnimation = "idle";
        PLAYER_SPELL = SPELL_DEATHBOLT;
        // A stored secondary spell overrides the death bolt default.
        if (StatList.SECONDARY_SPELL != null)
        {
            PLAYER_SPELL = StatList.SECONDARY_SPELL;
        }

		audio = GetComponent<AudioSource> ();
		audio.clip = runSound;
	}

	void Update ()
	{
        if (GameMaster.GAME_MODE != "PAUSED")
        {
            // Toggling kinematic with the pause state stops gravity and collisions from moving the
            // body while paused.
            rigidbody2D.isKinematic = false;

            CheckTouches();
            CheckKeys();
            FlipSprite();

            UpdatePositions();
            RayCastLeftRight();
            RayCastFloor();
            PlaySoundFiles();

            // Death is handled once: DestroyPlayer starts on the first frame at zero health.
            if (Health <= 0 && !isDying)
            {
                isDying = true;
                StartCoroutine("DestroyPlayer");
            }
        }else if (GameMaster.GAME_MODE == "PAUSED")
        {
            rigidbody2D.isKinematic = true;
        }

		//ANIMATIONS
			if (rigidbody2D.velocity.y < 0 && canJump==false) {
				curAnimation = "fall";
			}
			if (rigidbody2D.velocity.y > 0) {
				if(Input.GetKey(KeyCode.W) || BUTTON_A) {
					curAnimation = "jump";
				}
			}
			// RayCastFloor clears isGrounded earlier in the same unpaused frame, so an exact zero
			// vertical speed sets it again here.
			if (rigidbody2D.velocity.y == 0) {
				isGrounded = true;
			}
		
		
		Animations ();

		//COLLISION FAIL SAFE
		CollisionFailSafe ();

	}


	/// <summary>
	/// Each branch that fires sets dmg and sets the prefab component's dir to localScale.x, which
	/// FlipSprite keeps at 1 or -1, before spawning. A branch that does not fire leaves canShoot
	/// true.
	/// </summary>
	private void PlayerSpells(){
		
		switch (PLAYER_SPELL) {
		case SPELL_DEATHBOLT:
			dmg = 1;
			DeathBolt.GetComponent<DeathBolt> ().dir = transform.localScale.x;
			Instantiate(DeathBolt, shootPosition, transform.rotation);
			canShoot = false;
			StartCoroutine("ShootCooldown");
			break;
		case SPELL_DEATHBOLTUPDATE:
			dmg = 1;
			DeathBolt.GetComponent<DeathBolt> ().dir = transform.localScale.x;
			Instantiate(DeathBolt, shootPosition, transform.rotation);
			// The second bolt spawns 0.2 further ahead on the side the player faces.
			shootPosition.x+=0.2f * transform.localScale.x;
			Instantiate(DeathBolt, shootPosition, transform.rotation);
			canShoot = false;
			StartCoroutine("ShootCooldown");
			break;
		case SPELL_FIREBALL:
			dmg = 3;
			FireBall.GetComponent<DeathBolt> ().dir = transform.localScale.x;
			Instantiate(FireBall, shootPosition, transform.rotation);
			canShoot = false;
			StartCoroutine("ShootCooldown");
			break;
		case SPELL_MINION:
			if(minionsActive==1){
				dmg=5;
				// Adds to the 0.1 offset from UpdatePositions, placing the minion 0.25 from centre
				// on the facing side.
				shootPosition.x += 0.15f * transform.localScale.x;
				minion.GetComponent<Minion>().dir = transform.localScale.x;
				Instantiate(minion, shootPosition, transform.rotation);
                Instantiate(minionParticle, shootPosition, transform.rotation);
                minionsActive = 0;
				canShoot = false;
				StartCoroutine("ShootCooldown");
			}
			break;

		case SPELL_SPEED:
				speed = 160f;
				canShoot=false;
				StartCoroutine("ShootCooldown");		
				break;
		}

	}
	/// <summary>
	/// Clears the four flags, then passes each began, stationary or moved touch to ButtonPressed.
	/// Ended and cancelled touches are skipped, and with no touches all four flags stay false for
	/// the frame.
	/// </summary>
	private void CheckTouches(){
		BUTTON_A = false;
		BUTTON_B = false;
		BUTTON_LEFT = false;
		BUTTON_RIGHT = false;
		
		for(int i = 0 ; i < (Input.touches.Length); i++){
			Touch touch = Input.touches[i];
			
			if(touch.phase == TouchPhase.Began){
				ButtonPressed(touch.position);
			}else if(touch.phase == TouchPhase.Stationary){
				ButtonPressed(touch.position);
			}else if (touch.phase == TouchPhase.Moved){
				ButtonPressed(touch.position);
			}
		}
	}
    
	private void CheckKeys(){
        // Holding A repeats Jump on every frame while canJump is true. Each frame starts another
        // CantJump, and the first one to finish ends the climb after 0.25 s.
        if (canJump && (BUTTON_A))
        {
            Jump();
        }
        // Runs on every frame without A, restoring normal gravity and mass and cutting vertical
        // speed by 1% per frame.
        if (BUTTON_A == false)
		  	CancelJump();

        // Space counts only on the frame it is pressed, while touch B casts again on each frame
        // canShoot is true.
        if (Input.GetKeyDown(KeyCode.Space) && canShoot || (canShoot && BUTTON_B))
		{
	    		PlayerSpells();
		}

        // Moves by Translate instead of velocity; a wall ray hit on that side blocks the step.
        if ((BUTTON_RIGHT) && collidingWallRight == false)
        {
            transform.Translate(Vector2.right * speed * Time.deltaTime);
            isFlipped = false;

            if (canJump && curAnimation != "touchground")
            {
                curAnimation = "run";
            }
        }

        if ((BUTTON_LEFT) && collidingWallLeft == false)
        {

            transform.Translate(Vector2.right * -speed * Time.deltaTime);
            isFlipped = true;

            if (canJump && curAnimation != "touchground")
            {
                curAnimation = "run";
            }

        }
        if ((BUTTON_RIGHT == false) && (BUTTON_LEFT == false))
        {
            if (canJump)
            {
                playsoundstring = "null";
            }
            // The landing animation plays out until ResetAnimation ends it.
            if (curAnimation != "touchground")
                curAnimation = "idle";
            // Drops the horizontal velocity so the body does not keep sliding once no direction is
            // held.
            rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
        }
	}
    
	private void Jump(){
		Vector2 vel = rigidbody2D.velocity;
		vel.y = jumpSpeed * Time.smoothDeltaTime;
		rigidbody2D.velocity = vel;
		StartCoroutine("CantJump");
        // Gravity and mass stay at zero so the set velocity holds until CancelJump or CantJump
        // sets them back to 1.
        rigidbody2D.gravityScale = 0;
        rigidbody2D.mass = 0;

        

	}
	
	private void CancelJump(){
        Vector2 vel = rigidbody2D.velocity;
        vel.y = vel.y * 0.99f;
		rigidbody2D.velocity = vel;
        rigidbody2D.gravityScale = 1;
        rigidbody2D.mass = 1;
        jumpSoundCanPlay = true;

    }
	
    IEnumerator CantJump(){
		yield return new WaitForSeconds(0.25f);
		canJump = false;
        rigidbody2D.gravityScale = 1;
        rigidbody2D.mass = 1;
        jumpSoundCanPlay = true;
	}

	private void PlaySoundFiles(){
        

		// Later checks override earlier ones, so touching a wall or being unable to jump always
		// leaves "null".
		if (StatList.IS_MUTED == false) {
			//SOUND STRING CHECKS
			if (BUTTON_LEFT || BUTTON_RIGHT && canJump) {
				if (collidingWallLeft == false || collidingWallRight == false) {
					playsoundstring="run";
				}
			}

            //PLAYER JUMP
            if (BUTTON_A && canJump)
            {
                // The touch jump sound plays once until CancelJump or CantJump re-arms it, while W
                // plays one on each key press.
                if (jumpSoundCanPlay == true)
                {
                    Instantiate(jumpSound, transform.position, transform.rotation);
                    jumpSoundCanPlay = false;
                }
            }
            if (Input.GetKeyDown(KeyCode.W) && canJump)
            { Instantiate(jumpSound, transform.position, transform.rotation); }

            //PLAYER RUN

            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
            {
                if (canJump) {
                    if (collidingWallLeft == false || collidingWallRight == false)
                    {
                        playsoundstring = "run";
                    }
                }
            }

			if (collidingWallLeft || collidingWallRight) {
				playsoundstring = "null";	
            }

			if (canJump == false){
				playsoundstring="null";
			}



			// In the "run" state the clip restarts every 0.4 s, roughly every 24 frames at 60 fps.
			// Any other value stops the audio source.
			switch (playsoundstring) {
			case "run":
	            timeStep -= Time.smoothDeltaTime;
	            if (timeStep <= 0) {
	                audio.clip = runSound;
					audio.Play ();

					timeStep = 0.4f;
	            }
				break;

			default:
				// stop all other sounds
				audio.Stop ();
				break;
			}

		}
	}

	
	private void Animations(){
		switch(curAnimation) {
		case "fall":
			EntityAnimationPlay(fallingAnimation, 12f);
			break;
		case "idle":
			EntityAnimationPlay(idleAnimation, 8f);
			break;
		case "run":
			EntityAnimationPlay(runningAnimation, 12f);
			break;
		case "jump":
			EntityAnimationPlay(jumpingAnimation, 8f);
			break;
		case "touchground":
			EntityAnimationPlay(touchGroundAnimation, 6f);
			break;
		}
	}

	/// <summary>
	/// Ending the landing animation after 0.3 s releases the touchground lock in CheckKeys.
	/// </summary>
	IEnumerator ResetAnimation(){
		yield return new WaitForSeconds (0.3f);
		curAnimation = "idle";
	}

	IEnumerator ShootCooldown(){
		yield return new WaitForSeconds (0.3f);
		canShoot = true;
	}
	
	/// <summary>
	/// The isDying flag ensures this starts only once. After 0.15 s it passes the coin total to
	/// AreYouDead, then zeroes the coins and switches to GAMEOVER, which stops input handling in
	/// Update.
	/// </summary>
	IEnumerator DestroyPlayer(){
        yield return new WaitForSeconds (0.15f);
        AreYouDead(GameMaster.COIN_AMT, true);
        GameMaster.COIN_AMT = 0;
        GameMaster.GAME_MODE = "GAMEOVER";
            if (StatList.IS_MUTED == false)
            {
                Instantiate(deadSound, transform.position, transform.rotation);
            }

    }
    
	void OnCollisionEnter2D(Collision2D c){
		if(c.gameObject.tag == "Floor") {		
			curAnimation = "touchground";
			StartCoroutine("ResetAnimation");

        }
		
		if(c.gameObject.tag == "Enemy") {
            // Each new enemy contact removes one point of health, so the default health of 1 ends
            // on the first hit.
            Health--;
		}

        if (c.gameObject.tag == "Clutter")
        {
            // Turns off collisions between that clutter collider and the player from then on.
            Physics2D.IgnoreCollision(c.collider, collider2D);
        }
	}

    bool collidingWallLeft;
    bool collidingWallRight;
	
    
    
    /// <summary>
    /// Casts two 0.01-long rays down from 0.03 either side of centre and 0.1 below it. A floor hit
    /// on either ray sets canJump, but this method never clears it.
    /// </summary>
    private void RayCastFloor(){
        //RAYCASTS
		isGrounded = false;
		Vector2 dir = -Vector2.up;
        
		Vector2 leftRayPos= new Vector2(transform.position.x-0.03f, transform.position.y-0.1f);
		Vector2 rightRayPos= new Vector2(transform.position.x+0.03f, transform.position.y-0.1f);

		RaycastHit2D[] leftHits = Physics2D.RaycastAll (leftRayPos, dir, 0.01f);
		Debug.DrawRay(leftRayPos, dir*0.01f,Color.red);
		foreach(RaycastHit2D hit in leftHits) {
			if(hit.collider.tag == "Floor") {
                canJump = true;
			}
		}
		
		RaycastHit2D[] rightHits = Physics2D.RaycastAll (rightRayPos, dir, .01f);
		Debug.DrawRay(rightRayPos, dir*.01f, Color.red);
		foreach(RaycastHit2D hit in rightHits) {
			if(hit.collider.tag == "Floor") {
                canJump = true;
			}
		}
	}
    /// <summary>
    /// Reads wall contact on each side once per frame; CheckKeys and PlaySoundFiles use the result.
    /// </summary>
    private void RayCastLeftRight()
    {
        collidingWallLeft = RayCastDirectionBool("Floor", -Vector2.right, 0.06f, true);
        collidingWallRight = RayCastDirectionBool("Floor", Vector2.right, 0.06f, true);
    }
	
	/// <summary>
	/// When the player cannot jump and vertical speed is exactly zero, the box collider becomes a
	/// trigger and the countdown starts. When it reaches zero the collider turns solid and the
	/// timer resets to 0.1, so the first period is 0.5 s and later ones 0.1 s. Being able to jump
	/// also forces the collider solid.
	/// </summary>
	private void CollisionFailSafe(){
		if (CollisionFailSafeBool) {
			CollisionFailSafetimer-=Time.smoothDeltaTime;
		}
		
		if (!canJump) {
			if(gameObject.rigidbody2D.velocity.y==0){
				CollisionFailSafeBool = true;
				GetComponent<BoxCollider2D>().isTrigger = true;
			}
		}
		
		if (CollisionFailSafetimer <= 0) {
			CollisionFailSafetimer= 0.1f;
			GetComponent<BoxCollider2D>().isTrigger = false;
			CollisionFailSafeBool = false;
		}
		
		if (canJump) {
			GetComponent<BoxCollider2D>().isTrigger = false;
		}
		
	}
	
	
	/// <summary>
	/// Sets x scale to exactly 1 or -1, which UpdatePositions and the spells use as the facing
	/// sign.
	/// </summary>
	private void FlipSprite(){
        if (isFlipped)
        {
			transform.localScale = new Vector2(-1, transform.localScale.y);
        } else if (isFlipped == false)
        {
			transform.localScale = new Vector2(1, transform.localScale.y);
		}
	}
	
	private void UpdatePositions(){
		// Runs after CheckKeys, so a spell cast this frame uses the point stored on the previous
		// frame, 0.1 ahead on the facing side.
		shootPosition = new Vector3(transform.position.x + 0.1f * transform.localScale.x, transform.position.y, transform.position.z);
    }
}
