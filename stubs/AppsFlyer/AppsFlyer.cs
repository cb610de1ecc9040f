// Stand-in for the AppsFlyer attribution SDK: events are tracked nowhere, it records nothing.
using System.Collections.Generic;

public class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }
}
