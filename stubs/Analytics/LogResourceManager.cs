// Stand-in for the game's analytics resource logger (currency source/sink events): records nothing.
public static class LogResourceManager
{
    public static void LogResource(string flow, string itemType, string itemId, string currency, int amount)
    {
    }
}
