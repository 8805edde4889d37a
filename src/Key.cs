using UnityEngine;

public class Key : Entity {
    public Sprite[] keyAnimate;
    public GameObject pickup;
	public GameObject pickupSound;
    
    void Update()
    {
        EntityAnimationPlay(keyAnimate, 10);
    }
    
    void OnTriggerEnter2D(Collider2D c)
    {
        // Get the Key be destroyed
        if(c.gameObject.tag == "Player")
        {
            // The sound plays only for the first key; the pickup effect spawns every time.
            if(!GameMaster.hasKey && !StatList.IS_MUTED) // if you don't have the Key and Game is not muted, play the Sound
                Instantiate(pickupSound, transform.position, transform.rotation);
            
            Instantiate(pickup, transform.position, transform.rotation);
            // Set before Destroy so later keys see it and stay silent.
            GameMaster.hasKey = true;
            Destroy(gameObject);
        }
    }
}
