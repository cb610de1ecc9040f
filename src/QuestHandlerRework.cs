using System.Collections.Generic;
using MoreMountains.Tools;

/// <summary>
/// Counts the progress of each quest. The counts are loaded from GameDataInfo.KEY_LIST_QUEST on
/// first use and saved there after every change.
/// </summary>
public class QuestHandlerRework : Singleton<QuestHandlerRework>
{
    /// <summary>
    /// Progress by quest; a quest not yet done has no entry.
    /// </summary>
    public Dictionary<QuestName, int> listQuest;

    /// <summary>
    /// Adds amount to the quest's progress and saves.
    /// </summary>
    public void DoTheQuest(QuestName quest, int amount)
    {
        if (listQuest == null)
            InitData();
        int progress;
        listQuest.TryGetValue(quest, out progress);
        listQuest[quest] = progress + amount;
        SaveLoadHandler.Save(GameDataInfo.KEY_LIST_QUEST, listQuest);
    }

    private void InitData()
    {
        if (SaveLoadHandler.Exist(GameDataInfo.KEY_LIST_QUEST))
        {
            listQuest = SaveLoadHandler.Load<Dictionary<QuestName, int>>(GameDataInfo.KEY_LIST_QUEST);
        }
        else
        {
            listQuest = new Dictionary<QuestName, int>();
        }
    }
}
