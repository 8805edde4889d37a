using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Melee foe that patrols, turns toward a player seen close on either side, hits at close range,
/// and as a tank blocks after taking damage.
/// </summary>
public class EnemyKnight : Entity {
	// Animations
    public Sprite[] EnemyRun;
    public Sprite[] EnemyHit;
    
    private bool isFlipped;
    private bool hitCD;
    private bool canCharge;
	
    // The difference for enemies
    public int health = 200;
    public float speed = 0.5f;
    private int dir = -1;
    
    // The difference for Heavy Enemies only
    public bool isTank;
    private float BlockDuration = 2f;	// duration of Block
    private float canBlockCD;			// each n seconds, that depends on BlockDuration, he blocks
    private int lastHealth;				// To see if he was hit recently
    private bool immortal;				//1. If he was hit, 2. if Tank Block
    
	
	// For RayCast
    public bool seePlayerLeft;
    public bool seePlayerRight;

    private float DistanceToPlayer;

    public float rayCastPlayerDistance = 0.35f;
    private float rayCastDistance = 0.1f;
    private float timeUntilChangeDirection;
    private bool isAtEdge;
    private bool leftWallClose;
    private bool rightWallClose;
    
	// Initial with health, enemy type and reseting the name without "(Clone)"
	void Start () {
        Health = health;
        EntityType = "Enemy";
        ResetName();
        // Depends on ResetName having stripped "(Clone)"; only these two names can charge.
        switch (gameObject.name)
        {
            case "Berserk": 
                canCharge = true;
                break;
            case "DarkBerserk":
                canCharge = true;
                break;
        }
	}
	  
	void Update () {
        
		if (GameMaster.GAME_MODE != "PAUSED")
        {
            AreYouDead(6, false);
            
            // The Immortality breaks for Tank if he executes Block
            if(!immortal)
			{
				this.transform.Translate(Vector2.right * dir * speed * Time.deltaTime);
                EntityAnimationPlay(EnemyRun, 8);
			}
                
			
            FlipSprite();
            RayCastFloor();
            
            if(!isAtEdge && PlayerControll.canJump && GameMaster.instance.Player != null)
            {
                RayCastForPlayer();
            }
        }
        
        if (isTank)
            TankFunction();
	}
    
    // Execute this function if the enemy is a tank
    private void TankFunction()
    {
        canBlockCD -= Time.smoothDeltaTime;
			
		// A block starts on a health drop once the cooldown has run out, and continues while
		// immortal until BlockDuration reaches 0.
		if((Health < lastHealth || immortal) && canBlockCD <= 0 && BlockDuration > 0)
		{
			// The "Immortal" type is presumably what stops damage while the block lasts.
			EntityType = "Immortal";
			speed = 0;
			immortal = true;
			
			EntityAnimationPlay(EnemyHit, 6);
			BlockDuration -= Time.deltaTime;
		}
		else if(BlockDuration <= 0)
		{
			EntityType = "Enemy";
			immortal = false;
			// After a 2 s block there is a 2 s cooldown before the next one.
			canBlockCD = 2;
			BlockDuration = 2;
		}
			
		// Stored every frame so the next frame can detect a fresh hit.
		lastHealth = Health;
    }
	
    // Raycast for the Player if player is directly left or right
    private void RayCastForPlayer()
    {
        // Resets to walking speed each check; only a charger seeing the player rises to 0.8.
        speed = 0.3f;
        DistanceToPlayer    = Vector2.Distance (transform.position, GameMaster.instance.Player.transform.position);
        seePlayerLeft        = RayCastDirectionBool("Player", -Vector2.right, rayCastPlayerDistance, true);
        seePlayerRight       = RayCastDirectionBool("Player", Vector2.right, rayCastPlayerDistance, true);
        
        if (seePlayerLeft && !isAtEdge)
		{
            dir = -1;
            if(canCharge)
                speed = 0.8f;
		}
        if (seePlayerRight && !isAtEdge)
		{
            dir = 1;
            if(canCharge)
                speed = 0.8f;
		}
        
        // If Distance to Player is < 0.15f, he will start hit function and remove player health
        if(DistanceToPlayer < 0.15f && !hitCD)
        {
            EntityAnimationPlay(EnemyHit, 3);   
            // Started by string name so the coroutine can be stopped by name; the method name must
            // match.
            StartCoroutine ("RemovePlayerHealth", GameMaster.instance.Player);
            hitCD          = true;    
        }
    }

    // Check if Enemy is close to end of the floor, then change direction
    private void RayCastFloor ()
    {
        // If no floor is hit, the enemy will get the info to change direction
        isAtEdge            =  !RayCastDirectionBool("Floor", -Vector2.up, rayCastDistance, true);

        // Without this 0.1 s timer the knight would flip every frame while over the ledge.
        timeUntilChangeDirection -= Time.smoothDeltaTime;
        if (isAtEdge && timeUntilChangeDirection <= 0)
        { 
            if (dir == 1) 
                dir = -1;
            else 
                dir = 1;
                
            timeUntilChangeDirection = 0.1f;
        }
        
        
        // Checks if the Floor is a wall, then change direction
        leftWallClose       = RayCastDirectionBool("Floor", -Vector2.right, rayCastDistance, true);
        rightWallClose      = RayCastDirectionBool("Floor", Vector2.right, rayCastDistance, true);
        
        // Wall checks override the ledge turn; a right wall wins if both are close.
        if(leftWallClose)
            dir = 1;
        if(rightWallClose)
            dir = -1;
    }
    
    // Removes Player Health if triggered before
    // get Player from where he hit
    private IEnumerator RemovePlayerHealth(GameObject obj)
    {
        yield return new WaitForSeconds(0.08f);
        if (obj != null)
        {
            obj.GetComponent<Entity>().Health -= 1;
        }
        hitCD = false;
    }
    
    // Flips Horizontal when he moves, removes the info if he isn't moving in that direction
    private void FlipSprite ()
    {
        if (dir == -1)
			isFlipped = true;
        else if (dir == 1)
 			isFlipped = false;
        
        if (isFlipped)
        {
            transform.localScale = new Vector2(-1, transform.localScale.y);
        }
        else if (!isFlipped)
        {
            transform.localScale = new Vector2(1, transform.localScale.y);
        }
    }
}
