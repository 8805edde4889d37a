/*
 * Patrols a platform, turning at ledges and walls. When the player is within 1.4 units ahead, it
 * stops, turns toward the player and fires arrows on a cooldown. The player search runs only when
 * the archer is not at an edge, the player exists and PlayerControll.canJump holds. It uses the
 * isAtEdge and dir values just set by RayCastFloor.
 */
using UnityEngine;
using System.Collections;

public class EnemyArcher : Entity {
    public GameObject arrow;
    public Sprite[] EnemyRun;
    public Sprite[] EnemyHit;
    
    private bool isFlipped;
    
    public int health = 1;
    private float speed = 0.1f;
    private int dir = -1;    
    private float shootCD = 0.8f;
    private float untilStartShooting = 0.1f;
    private float distanceToPlayer;
    
    private float shootDistance = 1.4f;
    private bool canSeePlayer;

    private float rayCastDistance = 0.1f;
    private float timeUntilChangeDirection;
    private bool isAtEdge;
    private bool leftWallClose;
    private bool rightWallClose;
    
	void Start () {
        Health = health;
        EntityType = "Enemy";
        ResetName();
	}
	
	void Update () {
        if (GameMaster.GAME_MODE != "PAUSED")
        {
            AreYouDead(6, false);
            
            // Movement reads canSeePlayer from the previous frame's search, since RayCastForPlayer
            // runs later in Update.
            if(!canSeePlayer)
                this.transform.Translate(Vector2.right * dir * speed * Time.deltaTime);
            
            EntityAnimationPlay(EnemyRun, 8);
            FlipSprite();
            RayCastFloor();
            
            if(!isAtEdge && PlayerControll.canJump && GameMaster.instance.Player != null)
            {
                RayCastForPlayer();
            }
        }
	}
    
    private void RayCastForPlayer()
    {
        speed = 0.1f;
        Vector2 lookDir    = Vector2.right * dir;
        
        distanceToPlayer    = Vector2.Distance (this.transform.position, GameMaster.instance.Player.transform.position);
        
        // Looks only along dir, so a player behind the archer is not seen until it turns.
        canSeePlayer        = RayCastDirectionBool("Player", lookDir, shootDistance, true);
        
        if (canSeePlayer)
        {
            // With continuous sight the first arrow comes after 0.1 s plus the 0.8 s shootCD,
            // about 0.9 s; later arrows come after 0.1 s plus 1.2 s, about 1.3 s.
            untilStartShooting -= Time.smoothDeltaTime;
            if (untilStartShooting <= 0)
            {   
                shootCD -= Time.smoothDeltaTime;
                speed = 0;
                if (PlayerControll.instance.transform.position.x < this.transform.position.x)
                    dir = -1;
                else
                    dir = 1;
                
                EntityAnimationPlay(EnemyHit, 1);
                
                if (shootCD <= 0)
                {
                    // dir is set on the prefab before Instantiate, so the new arrow's component
                    // carries the same value.
                    arrow.GetComponent<Arrow>().dir = dir;
                    Instantiate (arrow, this.transform.position, this.transform.rotation);
                    shootCD = 1.2f;
                    untilStartShooting = 0.1f;
                    // Clearing this lets the next Update take one walking step before the search
                    // runs again.
                    canSeePlayer = false;
                }
            }
        }
    }
    
    // Check if Enemy is close to end of the floor, then change direction
    private void RayCastFloor ()
    {
        // If no floor is hit, the enemy will get the info to change direction
        isAtEdge            = !RayCastDirectionBool("Floor", -Vector2.up, rayCastDistance, true);
        
        // Counts down a 0.1-second lockout so the archer does not reverse again on every frame
        // while still over the ledge.
        timeUntilChangeDirection -= Time.smoothDeltaTime;
        if (isAtEdge && timeUntilChangeDirection <= 0)
        {
            if (dir == 1)
				{
                	dir = -1;
				}
            else if (dir == -1)
				{
                	dir = 1;
				}
            timeUntilChangeDirection = 0.1f;
        }
        
        // Checks if the Floor is a wall, then change direction
        leftWallClose       = RayCastDirectionBool("Floor", -Vector2.right, rayCastDistance, true);
        rightWallClose      = RayCastDirectionBool("Floor", Vector2.right, rayCastDistance, true);
        
        // The wall checks run after the edge turn and override it; if both walls are close, the
        // right-wall check wins because it runs last.
        if(leftWallClose)
            dir = 1;
        if(rightWallClose)
            dir = -1;
    }
    
    private IEnumerator RemovePlayerHealth(GameObject obj)
    {
        yield return new WaitForSeconds(0.08f);
        if (obj != null)
            obj.GetComponent<Entity>().Health -= 1;
    }
    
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
