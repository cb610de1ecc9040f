/*
 * Holds one unlock requirement edited in the Odin inspector and checks a player value against it.
 * Picking a `name` fires OnConditionKindChanged, which clears the visibility flags and then sets
 * valueType, compareType and one flag, so only the matching value field is shown. At runtime
 * canUnlock switches on valueType and hands the object to one typed comparer. The caller must pass
 * a value of the matching runtime type, such as a List<AircraftKind> for AIRCRAFT or something
 * whose text parses as an int for INT.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using System;

[System.Serializable]
public class Condition
{
    /*
     * Name : ConditionKind , ValueType : T of ?
     * UserRank : Int
     * GameUnit_Money : Int
     * GameUnit_Gem : Int
     * GameUnit_Energy : Int
     * AircraftKindOwn : Aircraft[]
     * AircraftNumberOwn : Int
     * WingmanKindOwn : Wingman[]
     * WingmanNumberOwn : Int
     * DeviceKindOwn : Device[]
     * DeviceNumberOwn : Int
     * NumberLevelPass : Int
     * NumberChapterPass : Int
     */
    
    [OnValueChanged("OnConditionKindChanged")]
    public ConditionKind name;

    #region AircraftKind
    [ShowIf("isConditionAircraftKind")]
    public List<AircraftKind> valueListAircraft;

    /// <summary>
    /// Private flag read by the ShowIf on valueListAircraft; OnConditionKindChanged is the only
    /// method that sets it, and ResetAllBooleanField clears it.
    /// </summary>
    private bool isConditionAircraftKind = false;
    #endregion

    #region WingmanKind
    [ShowIf("isConditionWingmanKind")]
    public List<WingmanKind> valueListWingman;

    private bool isConditionWingmanKind = false;
    #endregion

    #region DeviceKind
    [ShowIf("isConditionDeviceKind")]
    public List<DeviceKind> valueListDevice;
    
    private bool isConditionDeviceKind = false;
    #endregion

    #region String
    [ShowIf("isStringKind")]
    public string valueString;

    private bool isStringKind = false;
    #endregion

    #region Int
    [ShowIf("isIntKind")]
    public int valueInt;

    private bool isIntKind = false;
    #endregion


    /// <summary>
    /// Selects the comparer that canUnlock uses. OnConditionKindChanged overwrites it, and STRING
    /// is the default, so a condition whose kind was never changed in the inspector compares as a
    /// string.
    /// </summary>
    [EnumToggleButtons]
    public ValueType valueType = ValueType.STRING;

    [EnumToggleButtons]
    public CompareType compareType;

    /// <summary>
    /// A comparer returns false for any CompareType it does not handle, for example GREATERTHAN on
    /// a string or EQUALS on an aircraft list.
    /// </summary>
    public enum CompareType
    {
        EQUALS,
        GREATERTHAN,
        LESSTHAN,
        CONTAINS
    }

    public enum ValueType
    {
        INT,
        STRING,
        AIRCRAFT,
        WINGMAN,
        DEVICE
    }

    public bool canUnlock(object o)
    {
        switch (valueType)
        {
            case ValueType.STRING:
                return canUnlockString(o);
            case ValueType.INT:
                return canUnlockInt(o);
            case ValueType.AIRCRAFT:
                return canUnlockAircraft(o);
            case ValueType.WINGMAN:
                return canUnlockWingman(o);
            case ValueType.DEVICE:
                return canUnlockDevice(o);
            default:
                return false;
        }
    }

    /// <summary>
    /// Odin calls this when `name` changes, and it replaces any hand-picked valueType and
    /// compareType. For example, choosing GameUnit_Gem gives INT with GREATERTHAN, so a valueInt of
    /// 100 is met only at 101 gems or more. Kinds not listed fall back to a string EQUALS check.
    /// </summary>
    void OnConditionKindChanged()
    {
        ResetAllBooleanField();
        switch (name)
        {
            case ConditionKind.UserRank:
            case ConditionKind.GameUnit_Money:
            case ConditionKind.GameUnit_Gem:
            case ConditionKind.GameUnit_Energy:
            case ConditionKind.AircraftNumberOwn:
            case ConditionKind.WingmanNumberOwn:
            case ConditionKind.DeviceNumberOwn:
            case ConditionKind.NumberLevelPass:
            case ConditionKind.NumberChapterPass:
                valueType = ValueType.INT;
                compareType = CompareType.GREATERTHAN;
                isIntKind = true;
                break;
            case ConditionKind.AircraftKindOwn:
                valueType = ValueType.AIRCRAFT;
                compareType = CompareType.CONTAINS;
                isConditionAircraftKind = true;
                break;
            case ConditionKind.WingmanKindOwn:
                valueType = ValueType.WINGMAN;
                compareType = CompareType.CONTAINS;
                isConditionWingmanKind = true;
                break;
            case ConditionKind.DeviceKindOwn:
                valueType = ValueType.DEVICE;
                compareType = CompareType.CONTAINS;
                isConditionDeviceKind = true;
                break;
            default:
                valueType = ValueType.STRING;
                compareType = CompareType.EQUALS;
                isStringKind = true;
                break;
        }
    }

    void ResetAllBooleanField()
    {
        isConditionAircraftKind = false;
        isConditionWingmanKind = false;
        isConditionDeviceKind = false;
        isConditionDeviceKind = false;
        isIntKind = false;
        isStringKind = false;
    }

    /// <summary>
    /// Works on the argument's ToString text. EQUALS is an exact ordinal match, while CONTAINS
    /// passes when valueString occurs inside the input: input "AC1;AC3" with valueString "AC3"
    /// gives true.
    /// </summary>
    public bool canUnlockString(object o)
    {
        string val = o.ToString();
        switch (compareType)
        {
            case CompareType.EQUALS:
                return valueString == val;
            case CompareType.CONTAINS:
                return val.Contains(valueString);
            default:
                return false;
        }
    }

    public bool canUnlockInt(object o)
    {
        // Parsing the text accepts a boxed int or a numeric string alike; text that is not an
        // integer makes int.Parse throw FormatException. The comparisons are strict, so with
        // valueInt 5, GREATERTHAN needs 6 or more.
        int val = int.Parse(o.ToString());
        switch (compareType)
        {
            case CompareType.EQUALS:
                return valueInt == val;
            case CompareType.GREATERTHAN:
                return val > valueInt;
            case CompareType.LESSTHAN:
                return val < valueInt;
            default:
                return false;
        }
    }

    /// <summary>
    /// Casts the argument to List&lt;AircraftKind&gt;, and any other type throws
    /// InvalidCastException. CONTAINS passes only if every configured kind is in the player's list:
    /// configured [A, B] against owned [A, B, C] is true, against [A] it is false, and an empty
    /// configured list is always true.
    /// </summary>
    public bool canUnlockAircraft(object o)
    {
        List<AircraftKind> val = (List < AircraftKind>) o;
        switch (compareType)
        {
            case CompareType.CONTAINS:
                for (int i = 0; i < valueListAircraft.Count; i++)
                {
                    if (!val.Contains(valueListAircraft[i]))
                        return false;
                }
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Same subset test as canUnlockAircraft, over wingman kinds.
    /// </summary>
    public bool canUnlockWingman(object o)
    {
        List<WingmanKind> val = (List<WingmanKind>)o;
        switch (compareType)
        {
            case CompareType.CONTAINS:
                for (int i = 0; i < valueListWingman.Count; i++)
                {
                    if (!val.Contains(valueListWingman[i]))
                        return false;
                }
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Same subset test over device kinds, with valueListDevice as the required set.
    /// </summary>
    public bool canUnlockDevice(object o)
    {
        List<DeviceKind> val = (List<DeviceKind>)o;
        switch (compareType)
        {
            case CompareType.CONTAINS:
                for (int i = 0; i < valueListDevice.Count; i++)
                {
                    if (!val.Contains(valueListDevice[i]))
                        return false;
                }
                return true;
            default:
                return false;
        }
    }
}
