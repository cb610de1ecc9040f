/// <summary>
/// The result of the last level played: win is true when that level was won.
/// </summary>
public static class EndGame
{
    public static bool win;
}
