// Stand-in for the publisher's Firebase analytics logger: records nothing.
public static class FalconFirebaseLogger
{
    public enum DifficultyLevel { Normal, Hard, Hardest, Other }

    public static void LogEvent(string name, params Firebase.Analytics.Parameter[] parameters)
    {
    }
}
