/// <summary>
/// Raised when the boss dragon is beaten.
/// </summary>
public class DragonBossHandler
{
    public static bool DragonGrounded;
}
