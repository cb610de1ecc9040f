/*
 * Tracks one campaign chapter: its name from the chapter sheet, its lock state, its levels, and
 * how many supply containers have been opened. Stars count only from passed levels.
 * GetNumberOfBoxCanOpen compares earned stars against the containers already opened, and
 * IsReadyOpenContainerSupply builds on that check. The level list starts null and is created on
 * the first AddLevelToChapter, so levels must be added before the level queries run.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

public class CampainChapter
{
    public string name;
    public List<CampainLevel> listLevelInChapter;
    /// <summary>
    /// Set by ClaimContainerSupply, cleared by Init, and read by GetNumberOfBoxCanOpen.
    /// </summary>
    bool isClaimSupplyBox;
    private int numberOfBoxOpened = 0;

    public CampainChapter() { }

    public LevelStateData state { get; private set; }

    /// <summary>
    /// Resets the name, state and claim flag from the sheet entry for this number, but keeps the
    /// level list and the opened count.
    /// </summary>
    public void Init(int number)
    {
        name = ChapterInitSheet.Get(number).name;
        state = LevelStateData.Locking;
        isClaimSupplyBox = false;
    }

    /// <summary>
    /// Empties the list but keeps the same instance, so later adds reuse it.
    /// </summary>
    public void ResetListLevel()
    {
        if (listLevelInChapter != null && listLevelInChapter.Count > 0)
        {
            listLevelInChapter.Clear();
        }
    }

    public int GetNumberOfLevel(int number)
    {
        return ChapterInitSheet.Get(number).numberOfLevelInChapter;
    }

    public void AddLevelToChapter(CampainLevel level)
    {
        if (listLevelInChapter == null)
        {
            listLevelInChapter = new List<CampainLevel>();
        }
        listLevelInChapter.Add(level);
    }

    public void UnlockChapter()
    {
        state = LevelStateData.Unlocked;
    }

    public void CompleteChapter()
    {
        state = LevelStateData.Passed;
    }

    /// <summary>
    /// Returns the opened count while it is below 3, giving 0, 1, 2, and stays at 2 from the third
    /// opened container on.
    /// </summary>
    public int GetCurrentContainerBox()
    {
        if (numberOfBoxOpened < 3)
        {
            return numberOfBoxOpened; //Special Box
        }
        else
        {
            return 2; //Normal Box
        }
    }

    /// <summary>
    /// Returns true for an empty list; any level that is not Passed gives false.
    /// </summary>
    public bool IsPassedAllLevel()
    {
        for (int i = listLevelInChapter.Count, j = 0; j < i; j++)
        {
            if (listLevelInChapter[j].state != LevelStateData.Passed)
            {
                return false;
            }
        }
        return true;
    }

    public int NumberOfUnlockedLevel()
    {
        int count = 0;
        for (int i = listLevelInChapter.Count, j = 0; j < i; j++)
        {
            if (listLevelInChapter[j].state == LevelStateData.Passed || listLevelInChapter[j].state == LevelStateData.Unlocked)
            {
                count++;
            }
        }
        return count;
    }

    public bool IsReadyOpenContainerSupply()
    {
        if (GetNumberOfBoxCanOpen() > 0 || IsClaimContainerSupply())
        {
            return true;
        }

        return false;
    }

    public bool IsClaimContainerSupply()
    {
        return numberOfBoxOpened >= GameDataInfo.MAX_CONTAINER_EACH_CHAPTER;
    }

    public void ClaimContainerSupply()
    {
        numberOfBoxOpened++;
        isClaimSupplyBox = true;
    }

    /// <summary>
    /// Divides the stars by the per-container star cost using integer division, then subtracts the
    /// containers opened. For a cost of 10 with 25 stars and one container opened, 25/10 - 1 = 1.
    /// When the claim flag is set and nothing has been opened, the count is first bumped to 1, so
    /// this call can change state.
    /// </summary>
    public int GetNumberOfBoxCanOpen()
    {
        if (isClaimSupplyBox && numberOfBoxOpened == 0)
        {
            numberOfBoxOpened++;
        }
        return GetStarChapter() / GameDataInfo.MAX_STAR_OPEN_CONTAINER_SUPPLY - numberOfBoxOpened;
    }

    /// <summary>
    /// Returns the stars left after subtracting the cost of every opened container.
    /// </summary>
    public int GetStarToOpenNextContainer()
    {
        return GetStarChapter() - (GameDataInfo.MAX_STAR_OPEN_CONTAINER_SUPPLY * numberOfBoxOpened);
    }

    public int GetStarChapter()
    {
        var numberOfStarInChapter = 0;

        for (int i = 0; i < listLevelInChapter.Count; i++)
        {
            if (listLevelInChapter[i].state == LevelStateData.Passed)
            {
                numberOfStarInChapter += listLevelInChapter[i].numberOfStar;
            }
        }
        return numberOfStarInChapter;
    }

    public void SetState(LevelStateData st)
    {
        this.state = st;
    }

    public void SetNumberOfBoxOpened(int number)
    {
        this.numberOfBoxOpened = number;
    }

    public int GetNumberOfBoxOpened()
    {
        return numberOfBoxOpened;
    }
}
