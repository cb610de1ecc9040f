using System.Collections.Generic;
using MoreMountains.Tools;

/// <summary>
/// Owns the campaign: one CampainChapter per ChapterInitSheet row, each holding its levels, and
/// totalNormalLevel, every level in play order (chapter 0's levels, then chapter 1's, ...), so a
/// level's number is its index there. Levels are saved under GameDataInfo.LEVEL_INFO with their
/// number, chapters under CHAPTER_INFO with theirs, the current level and chapter under
/// CURRENT_LEVEL and CURRENT_CHAPTER. Without a save, chapter 0 and level 0 start unlocked and
/// everything else locked; each new record is saved at once.
/// </summary>
public class CampainLevelManager : Singleton<CampainLevelManager>
{
    private List<CampainChapter> listChapter;

    public List<CampainLevel> totalNormalLevel;

    public int totalNumberOfChapter;

    public int CurrentLevel { get; private set; }

    public int CurrentChapter { get; private set; }

    public DifficultKind CurrentDifficult { get; private set; }

    /// <summary>
    /// Number of the last level that is not locked. A fresh campaign gives 0; completing level 0
    /// unlocks level 1 and gives 1.
    /// </summary>
    public int HighestLevel
    {
        get
        {
            for (int i = totalNormalLevel.Count - 1; i >= 0; i--)
            {
                if (totalNormalLevel[i].state != LevelStateData.Locking)
                {
                    return i;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Chapter of the highest level, so level 10 (the first of the second chapter) gives 1.
    /// </summary>
    public int HighestChapter
    {
        get { return totalNormalLevel[HighestLevel].chapterNumber; }
    }

    protected override void Awake()
    {
        base.Awake();
        InitData();
    }

    private void InitData()
    {
        totalNumberOfChapter = ChapterInitSheet.GetDictionary().Count;
        listChapter = new List<CampainChapter>();
        totalNormalLevel = new List<CampainLevel>();
        for (int i = 0; i < totalNumberOfChapter; i++)
        {
            var chapterKey = string.Format(GameDataInfo.CHAPTER_INFO, i);
            bool isNewChapter = !SaveLoadHandler.Exist(chapterKey);
            CampainChapter chapter;
            if (isNewChapter)
            {
                chapter = new CampainChapter();
                chapter.Init(i);
                if (i == 0)
                {
                    chapter.UnlockChapter();
                }
            }
            else
            {
                chapter = SaveLoadHandler.Load<CampainChapter>(chapterKey);
                // The levels are saved on their own records, so the copies saved with the chapter
                // are dropped and the list is filled again below.
                chapter.ResetListLevel();
            }

            for (int j = 0, len = chapter.GetNumberOfLevel(i); j < len; j++)
            {
                int number = totalNormalLevel.Count;
                var levelKey = string.Format(GameDataInfo.LEVEL_INFO, number);
                CampainLevel level;
                if (SaveLoadHandler.Exist(levelKey))
                {
                    level = SaveLoadHandler.Load<CampainLevel>(levelKey);
                }
                else
                {
                    level = new CampainLevel();
                    level.Init(number);
                    level.chapterNumber = i;
                    level.numberInChapter = j;
                    if (number == 0)
                    {
                        level.UnlockLevel();
                    }
                    SaveLevel(level);
                }
                chapter.AddLevelToChapter(level);
                totalNormalLevel.Add(level);
            }

            listChapter.Add(chapter);
            if (isNewChapter)
            {
                SaveChapter(i);
            }
        }

        CurrentLevel = SaveLoadHandler.Exist(GameDataInfo.CURRENT_LEVEL) ? SaveLoadHandler.Load<int>(GameDataInfo.CURRENT_LEVEL) : 0;
        CurrentChapter = SaveLoadHandler.Exist(GameDataInfo.CURRENT_CHAPTER) ? SaveLoadHandler.Load<int>(GameDataInfo.CURRENT_CHAPTER) : 0;
    }

    public CampainChapter GetCampainChapter(int index)
    {
        return listChapter[index];
    }

    public void SetChapter(int chapter)
    {
        CurrentChapter = chapter;
        SaveLoadHandler.Save(GameDataInfo.CURRENT_CHAPTER, CurrentChapter);
    }

    /// <summary>
    /// Marks the level passed at that difficulty (stars never drop) and unlocks the next level.
    /// When every level of its chapter is passed, the chapter is passed and the next chapter
    /// unlocks. Everything changed is saved.
    /// </summary>
    public void CompleteLevel(LevelKind levelKind, DifficultKind difficult, int index)
    {
        if (levelKind == LevelKind.CampainNormal)
        {
            var level = totalNormalLevel[index];
            level.CompleteLevel(difficult);
            SaveLevel(level);

            if (index + 1 < totalNormalLevel.Count && totalNormalLevel[index + 1].state == LevelStateData.Locking)
            {
                totalNormalLevel[index + 1].UnlockLevel();
                SaveLevel(totalNormalLevel[index + 1]);
            }

            int chapterNumber = level.chapterNumber;
            if (listChapter[chapterNumber].IsPassedAllLevel())
            {
                listChapter[chapterNumber].CompleteChapter();
                if (chapterNumber + 1 < totalNumberOfChapter && listChapter[chapterNumber + 1].state == LevelStateData.Locking)
                {
                    listChapter[chapterNumber + 1].UnlockChapter();
                    SaveChapter(chapterNumber + 1);
                }
            }
            SaveChapter(chapterNumber);
        }
    }

    private void SaveLevel(CampainLevel level)
    {
        SaveLoadHandler.Save(string.Format(GameDataInfo.LEVEL_INFO, level.number), level);
    }

    private void SaveChapter(int index)
    {
        SaveLoadHandler.Save(string.Format(GameDataInfo.CHAPTER_INFO, index), listChapter[index]);
    }
}
