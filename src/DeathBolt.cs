using UnityEngine;

/// <summary>
/// The player's bolt, also the fireball and the minion's hit zone (dir 0): flies along dir, takes
/// PlayerControll.dmg from a foe and ends on a foe or the floor.
/// </summary>
public class DeathBolt : MonoBehaviour
{
    public float dir;
    private float speed = 2f;

    void Update()
    {
        if (GameMaster.GAME_MODE != "PAUSED")
            transform.Translate(Vector2.right * dir * speed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag == "Enemy")
        {
            // A blocking tank is "Immortal" and takes nothing
            Entity enemy = c.GetComponent<Entity>();
            if (enemy.EntityType == "Enemy")
                enemy.Health -= PlayerControll.dmg;
            Destroy(gameObject);
        }
        if (c.tag == "Floor")
            Destroy(gameObject);
    }
}
