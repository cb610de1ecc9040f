/*
 * Indexes missionList by missionName in Awake and answers mission lookups and unlock checks
 * through Mission.canUnlock. An unknown name gives null from GetMission and false from canUnlock.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class MissionManager : MonoBehaviour
{
    Dictionary<string, Mission> missionLookup;
    public List<Mission> missionList = new List<Mission>();
    private void Awake()
    {
        CacheMissionByName();
    }
    /*
     * Call this Function when Application start
     */
    private void CacheMissionByName()
    {
        // Building a fresh dictionary on each call lets the cache be rebuilt without duplicate-key
        // errors. Two missions that share a name still make Add throw ArgumentException.
        missionLookup = new Dictionary<string, Mission>();
        foreach (var item in missionList)
        {
            missionLookup.Add(item.missionName, item);
        }
    }

    public Mission GetMission(string missionName)
    {
        Mission mission;
        missionLookup.TryGetValue(missionName, out mission);
        return mission;
    }

    public bool canUnlock(string missionName, Dictionary < ConditionKind, object> valueMap)
    {
        Mission mission;
        bool found = missionLookup.TryGetValue(missionName, out mission);
        if (!found)
        {
            return false;
        }

        return mission.canUnlock(valueMap);
    }
    
    [Button]
    public void TestPassMission()
    {
        // Re-caching first lets this inspector button run even when Awake has not built the
        // lookup.
        CacheMissionByName();
        string missionName = "M1";
        Dictionary<ConditionKind, object> valueMap = new Dictionary<ConditionKind, object>();
        valueMap.Add(ConditionKind.UserRank, 1);
        valueMap.Add(ConditionKind.AircraftKindOwn, "AC1;AC3");
        print("TestPassMission for " + missionName);
        print("Status " + canUnlock(missionName, valueMap));
    }
}
