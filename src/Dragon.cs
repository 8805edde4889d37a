/*
 * Drives a dragon that idles until the player comes within one unit, then glides toward points[0].
 * In hunt mode it chases the player and costs it health on trigger contact. In menu mode it loops
 * through its waypoints. In boss mode DeathBolts drain its health, and at zero it slides to a
 * fixed spot and destroys itself. Update checks each mode in turn, so several can act in one
 * frame.
 */
using UnityEngine;

public class Dragon : Entity {
    public Sprite[] IdleAnim;
    public Sprite[] FlyingAnim;
    public GameObject[] points;
    
    /// <summary>
    /// Set once the player comes within one unit and never cleared.
    /// </summary>
    private bool toClose;
    public bool hunt_mode;
    public bool boss_mode;
    public bool animateForMenu;
    
    private bool doOnce;
    /// <summary>
    /// Starts at 1, so one DeathBolt with PlayerControll.dmg of 1 or more ends the boss.
    /// </summary>
    private int health = 1;
    
    private int point;

	void Start () {
	
	}
	
    void Update()
    {
        // play Idle Animation if Dragon is not chasing player
        if (GameMaster.GAME_MODE != "PAUSED" && !hunt_mode)
        {
            if(GameMaster.instance != null && GameMaster.instance.Player != null)
            {
                float dist = Vector2.Distance(transform.position, GameMaster.instance.Player.transform.position);
                if(dist < 1)
                    toClose = true;
                else if(!toClose)
                    EntityAnimationPlay(IdleAnim, 8);
            }
            else
                EntityAnimationPlay(IdleAnim, 8);
        }
        
        // Fly to the first point after the player came too close
        if (toClose && !hunt_mode && GameMaster.GAME_MODE != "PAUSED")
        {
            // Lerp covers a fraction of the remaining gap, so the dragon slows as it nears the
            // point; at 60 fps 0.5 × 0.0167 ≈ 0.008, under 1% of the gap per frame.
            this.transform.position = Vector3.Lerp(this.transform.position, points[0].transform.position, 0.5f * Time.smoothDeltaTime);
            EntityAnimationPlay(FlyingAnim, 8);
        }
        
        // Hunt Player
        if(hunt_mode && GameMaster.GAME_MODE != "PAUSED" && GameMaster.instance.Player != null)
        {
            // Enable Collider
            gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.75f,0.75f);
            gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
            
            this.transform.position = Vector3.Lerp(this.transform.position, GameMaster.instance.Player.transform.position, 1f * Time.smoothDeltaTime);
            EntityAnimationPlay(FlyingAnim, 8);
            
            if (GameMaster.instance.Player.transform.position.x > this.transform.position.x)
                this.transform.localScale = new Vector2(-1, 1);
            else
                this.transform.localScale = new Vector2(1, 1);
        }
        else if(hunt_mode && GameMaster.instance.Player == null)
            EntityAnimationPlay(FlyingAnim, 8);
        
        // fly to points in menu
        if (animateForMenu)
            FlyToPoints();
        
        // Destroy the dragon if he has been killed as a boss
        if (boss_mode && health <= 0 && !doOnce)
        {
            // Keeps the tween from restarting on later frames while health stays at or below zero.
            doOnce = true;
            // iTween calls DestroyDragon by name once the 0.2-second move ends.
            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(2.97f,-0.104f,-2f), "time", 0.2, "oncomplete", "DestroyDragon"));
        }
    }

    private void DestroyDragon()
    {
        DragonBossHandler.DragonGrounded = true;
        Destroy(gameObject);
    }

    public void RemoveEnemyHealth()
    {
        // Health is not clamped and may go negative, which is why Update tests for <= 0.
        health -= PlayerControll.dmg;
    }

    void OnTriggerEnter2D (Collider2D c)
    {
        // remove 1 hp of player
        if(c.collider2D.tag == "Player")
        {
            c.GetComponent<PlayerControll>().Health--;
        }
        // remove the player's damage from the dragon if he is a boss
        if(c.gameObject.tag == "DeathBolt" && boss_mode)
        {
            RemoveEnemyHealth();
        }

    }

    // if there r points in dragon, fly to them
    void FlyToPoints()
    {
        
        if (points[point].transform.position.x > this.transform.position.x)
            this.transform.localScale = new Vector2(-1, 1);
        else
            this.transform.localScale = new Vector2(1, 1);
            
        // Distance is measured before this frame's move; once it is under 0.5 units the next
        // waypoint becomes the target.
        float dist = Vector2.Distance(this.transform.position, points[point].transform.position);
        this.transform.position = Vector3.Lerp(this.transform.position, points[point].transform.position, 0.2f * Time.smoothDeltaTime);
        EntityAnimationPlay(FlyingAnim, 1);
        if(dist < 0.5)
            point++;
        // Wraps to the first waypoint so the route loops; points needs at least one entry.
        if(point >= points.Length)
            point = 0;
    }
}
