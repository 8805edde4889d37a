using UnityEngine;

/// <summary>
/// Base of the player, the foes and the key: health and type, sprite animation, rays, death with
/// its coins, and the on-screen touch buttons.
/// </summary>
public class Entity : MonoBehaviour
{
    public int Health;
    public string EntityType;

    public bool BUTTON_A;
    public bool BUTTON_B;
    public bool BUTTON_LEFT;
    public bool BUTTON_RIGHT;

    // Strips "(Clone)" so that a copy keeps the name of its prefab
    public void ResetName()
    {
        gameObject.name = gameObject.name.Replace("(Clone)", "");
    }

    public void EntityAnimationPlay(Sprite[] frames, float fps)
    {
        GetComponent<SpriteRenderer>().sprite = frames[(int)(Time.time * fps) % frames.Length];
    }

    // True if a ray from this object touches a box with the tag
    public bool RayCastDirectionBool(string tag, Vector2 direction, float distance, bool drawRay)
    {
        if (drawRay)
            Debug.DrawRay(transform.position, direction * distance, Color.red);

        foreach (RaycastHit2D hit in Physics2D.RaycastAll(transform.position, direction, distance))
        {
            if (hit.collider.tag == tag)
                return true;
        }
        return false;
    }

    /// <summary>
    /// At 0 health or below the object is destroyed and its coins counted: a foe's are the reward
    /// for the kill, the player's go into the saved total.
    /// </summary>
    public void AreYouDead(int coins, bool isPlayer)
    {
        if (Health > 0)
            return;

        Destroy(gameObject);
        if (isPlayer)
            StatList.COINS += coins;
        else
            GameMaster.COIN_AMT += coins;
    }

    // The screen's width is four strips, from the left: LEFT, RIGHT, B (spell), A (jump)
    public void ButtonPressed(Vector2 screenPosition)
    {
        switch ((int)(screenPosition.x * 4 / Screen.width))
        {
            case 0:
                BUTTON_LEFT = true;
                break;
            case 1:
                BUTTON_RIGHT = true;
                break;
            case 2:
                BUTTON_B = true;
                break;
            case 3:
                BUTTON_A = true;
                break;
        }
    }
}
