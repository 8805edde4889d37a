/*
 * Moves a short-lived minion sideways in dir. It explodes after 4 seconds, or 0.1 seconds after a
 * Floor or Enemy collider is found within 0.1 units on either side. Both endings spawn Explosion,
 * destroy the object and set PlayerControll.minionsActive to 1.
 */
using UnityEngine;
using System.Collections;

public class Minion : Entity {
    public GameObject Explosion;
    public GameObject HitCollsion;
    public GameObject shootSound;
    
    private bool isFlipped;
    public Sprite[]run;
    
    public float dir = 1;
    private float speed = 0.6f;

	void Start () {
        // Only a dir of exactly 1 or -1 sets the flip; other values keep the default false.
        if (dir == 1)
            isFlipped = false;
        
        if (dir == -1)
            isFlipped = true;
        
        FlipSprite();
        // Started by name string; the 4-second timer runs alongside any hit-triggered destruction.
        StartCoroutine("RemoveAfterTime");
        
        if(!StatList.IS_MUTED)
            Instantiate(shootSound, transform.position, transform.rotation);
	}
    
    IEnumerator RemoveAfterTime ()
	{
		yield return new WaitForSeconds(4);
        PlayerControll.minionsActive = 1;
        
        Instantiate(Explosion, transform.position, transform.rotation);
        Destroy(gameObject);
	}
	
	void Update () 
    {
        if (GameMaster.GAME_MODE != "PAUSED")
        {    
            // speed is 0.6 only on the first frame; RayCastLeftRight then sets it to 0.1 for every
            // later frame.
            this.transform.Translate(Vector2.right * dir * speed * Time.smoothDeltaTime);
            EntityAnimationPlay(run, 8);
            RayCastLeftRight();
        }
	}
    
    // RayCastHit on X Axis, if floor or enemy is hit, spawn a hit collision and destroy itself
    void RayCastLeftRight()
    {
        speed = 0.1f;
        Vector2 leftDir    = -Vector2.right;
        
        // RaycastAll returns every collider along the 0.1-unit ray, not only the nearest, so the
        // tag of each one is checked.
        RaycastHit2D [] leftHits = Physics2D.RaycastAll(transform.position, leftDir, 0.1f);

        // Draws the ray in the Scene view for debugging only; it has no effect on gameplay.
        Debug.DrawRay(transform.position, leftDir * 0.1f, Color.red);
        
        foreach(RaycastHit2D hit in leftHits)
        {
            if(hit.collider.tag == "Floor")
            {
                StartCoroutine ("DestroyInSec");
            }
            if(hit.collider.tag == "Enemy")
            {
                StartCoroutine ("DestroyInSec");
            }
        }
        
        Vector2 rightDir    = Vector2.right;
        
        RaycastHit2D [] rightHits = Physics2D.RaycastAll(transform.position, rightDir, 0.1f);

        Debug.DrawRay(transform.position, rightDir * 0.1f, Color.red);
        
        foreach(RaycastHit2D hit in rightHits)
        {
            if(hit.collider.tag == "Floor")
            {
                StartCoroutine ("DestroyInSec");
            }
            if(hit.collider.tag == "Enemy")
            {
                StartCoroutine ("DestroyInSec");
            }
        }
    }

    private IEnumerator DestroyInSec()
    {
        yield return new WaitForSeconds(0.1f);
        // HitCollsion and Explosion are both spawned where the minion stopped.
        Instantiate(HitCollsion, transform.position, transform.rotation);
        Instantiate(Explosion, transform.position, transform.rotation);
        Destroy(gameObject);
        // This line still runs after Destroy because Unity removes the object only at the end of
        // the frame.
        PlayerControll.minionsActive = 1;
    }
    
    public void FlipSprite ()
    {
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
