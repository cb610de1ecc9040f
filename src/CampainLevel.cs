/*
 * Holds one campaign level's number, position, star count and lock state, and moves the level from
 * Locking through Unlocked to Passed.
 */
using UnityEngine;
using MoreMountains.Tools;

public class CampainLevel
{

    public int chapterNumber;
    public int numberInChapter;

    public CampainLevel() { }

    public int number { get; private set; }

    public int numberOfStar { get; private set; }

    public LevelStateData state { get; private set; }

    public void Init(int number)
    {
        this.number = number;
        numberOfStar = 0;
        state = LevelStateData.Locking;
    }


    public void SetNumber(int number)
    {
        this.number = number;
    }

    public void SetNumberOfStar(int numberOfStar)
    {
        this.numberOfStar = numberOfStar;
    }

    public void SetState(LevelStateData state)
    {
        this.state = state;
    }

    public void UnlockLevel()
    {
        this.state = LevelStateData.Unlocked;
    }

    /// <summary>
    /// Stars become the difficulty index plus one but never drop: index 1 gives 2 stars, yet a
    /// level already at 3 stays at 3.
    /// </summary>
    public void CompleteLevel(DifficultKind difficult)
    {
        this.state = LevelStateData.Passed;
        if ((int)difficult + 1 >= numberOfStar)
        {
            numberOfStar = (int)difficult + 1;
        }
    }

    /// <summary>
    /// Casts the star count itself to a difficulty, clamped to the enum's index range; 2 stars maps
    /// to index 2.
    /// </summary>
    public DifficultKind HighestDifficult()
    {
        return (DifficultKind)Mathf.Clamp(numberOfStar, 0, System.Enum.GetNames(typeof(DifficultKind)).Length - 1);
    }

    /// <summary>
    /// return number of level in chapter - number of chapter (Start count number from 1 not 0)
    /// </summary>
    /// <returns></returns>
    public string GetNameOfLevel()
    {
        return string.Format("Level {0} - Chapter {1}", numberInChapter + 1, chapterNumber + 1);
    }
}
