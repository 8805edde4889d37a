using UnityEngine;

/// <summary>
/// The archer's arrow: flies along dir, costs the player 1 health and ends on the player or the
/// floor.
/// </summary>
public class Arrow : MonoBehaviour
{
    public int dir;
    private float speed = 2f;

    void Update()
    {
        if (GameMaster.GAME_MODE != "PAUSED")
            transform.Translate(Vector2.right * dir * speed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag == "Player")
        {
            c.GetComponent<Entity>().Health -= 1;
            Destroy(gameObject);
        }
        if (c.tag == "Floor")
            Destroy(gameObject);
    }
}
