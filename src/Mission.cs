using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Mission
{
    /*
     * Mission must be unlocked when all its Conditions unlocked
     */
    public string missionName;
    public List<Condition> conditionList = new List<Condition>();
    
    /*
     * ValueMap :<ConditionKind, value>
     * Value : if type ... of
     * INT : int
     * STRING : string
     * AIRCRAFT : List<AircraftKind>
     * WINGMAN : List<WingmanKind>
     * DEVICE : List<DeviceKind>
     */
    public bool canUnlock(Dictionary<ConditionKind, object> valueMap)
    {
        foreach (var item in conditionList)
        {
            object value;
            bool found = valueMap.TryGetValue(item.name, out value);
            if(!found)
            {
                Debug.Log("[Mission] Value Does not exist for condition:" + item.name);
                return false;
            }

            if (!item.canUnlock(value))
            {
                Debug.Log("[Condition] "+ item.name + " Return false");
                return false;
            }
            Debug.Log("[Condition] "+ item.name + " Return true");
        }

        return true;
    }
}
