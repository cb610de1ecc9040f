/*
 * Plain data holder for a special level's number, stars, state and mission.
 */
using UnityEngine;

public class CampainSpecialLevel
{

    public int number;

    public int numberOfStar;

    public LevelStateData state;

    public string missionName;

    public CampainSpecialLevel() { }
}
