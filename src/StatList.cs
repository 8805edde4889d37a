/// <summary>
/// The saved settings and stats.
/// </summary>
public class StatList
{
    // null keeps the player's DEATHBOLT
    public static string SECONDARY_SPELL;
    public static bool IS_MUTED;
    public static int COINS;
}
