using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The stats of the aircraft it sits on (the player's, or a Doppelganger copy): the damage of each
/// open gun rank, of its skill and of a crash, and its rank, from the aircraft's upgrade table at
/// the level the scene gives it, as PlaneSupportP51 chooses: Level, Bombarding and Protect scenes
/// the owned level and rank, TryEquipment the trial ones, Introduce level 22 and rank 3, any other
/// scene level 0 and rank 0.
/// </summary>
public class PlayerStats : MonoBehaviour
{
    public AircraftKind kind;

    /// <summary>
    /// One damage per open gun rank, rank 1 first; a new array on every call.
    /// </summary>
    public int[] GetHittingDamage()
    {
        return AircraftUpgradeInfoWrapper.GetAircraftUpgradeInfo(kind, GetLevel()).hittingDamage;
    }

    public int GetHittingSkillDamage()
    {
        return AircraftUpgradeInfoWrapper.GetAircraftUpgradeInfo(kind, GetLevel()).skillDamage;
    }

    public int GetCrashingDamage()
    {
        return AircraftUpgradeInfoWrapper.GetAircraftUpgradeInfo(kind, GetLevel()).crashDamage;
    }

    public int GetRank()
    {
        var aircraftInfo = AircraftHandler.Instance.GetAircraftInfo(kind);
        string activeSceneName = SceneManager.GetActiveScene().name;
        if (activeSceneName.Contains("Level") || activeSceneName.Contains("Bombarding") || activeSceneName.Contains("Protect"))
        {
            return aircraftInfo.GetRank();
        }
        else if (activeSceneName.Contains("TryEquipment"))
        {
            return aircraftInfo.GetRankTry();
        }
        else if (activeSceneName.Contains("Introduce"))
        {
            return 3;
        }
        return 0;
    }

    private int GetLevel()
    {
        var aircraftInfo = AircraftHandler.Instance.GetAircraftInfo(kind);
        string activeSceneName = SceneManager.GetActiveScene().name;
        if (activeSceneName.Contains("Level") || activeSceneName.Contains("Bombarding") || activeSceneName.Contains("Protect"))
        {
            return aircraftInfo.GetLevel();
        }
        else if (activeSceneName.Contains("TryEquipment"))
        {
            return aircraftInfo.GetLevelTry();
        }
        else if (activeSceneName.Contains("Introduce"))
        {
            return 22;
        }
        return 0;
    }
}
