using UnityEngine;

/// <summary>
/// The level's state: its player, whether it is played, paused or over, the coins and the key.
/// </summary>
public class GameMaster : MonoBehaviour
{
    public static GameMaster instance;
    public GameObject Player;

    public static string GAME_MODE = "PLAYING";
    public static int COIN_AMT;
    public static bool hasKey;

    void Start()
    {
        instance = this;
    }
}
