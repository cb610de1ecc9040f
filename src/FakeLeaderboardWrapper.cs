/*
 * Builds fake leaderboard entrants and ranks them. GetFakeUserLeaderboard picks a random profile
 * from the fake-user sheet and a pilot rank within the range for the given type. It then adds a
 * score, plus random achievements and aircraft based on that rank. FakeUserLeaderboardAndDate
 * holds these entries, and SortLeaderboard reorders them by score, setting each rank and a
 * movement state against the previous rank. AchievementInfo keeps per-leaderboard medal totals
 * plus pending counts that ClaimReward merges in.
 */
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;

public class FakeLeaderboardWrapper
{
    public FakeLeaderboardWrapper() { }

    public static FakeUserLeaderboardInfo GetFakeUserLeaderboard(int type)
    {
        var item = new FakeUserLeaderboardInfo();
        // Random.Range with ints excludes the max, so the id lies between 0 and count-1, and each
        // sheet lookup below uses that same id.
        int fakeUserId = Random.Range(0, LeaderboardFakeUserDataSheet.GetDictionary().Count);
        item.name = LeaderboardFakeUserDataSheet.Get(fakeUserId).name;
        item.sex = LeaderboardFakeUserDataSheet.Get(fakeUserId).sex;
        item.country = LeaderboardFakeUserDataSheet.Get(fakeUserId).country;
        item.avatarIndex = Random.Range(0, ResourceChapter.Instance.spriteAvatarPilots.Length);
        // The +1 makes the sheet maximum reachable; the result is then capped at
        // MAX_FAKE_USER_RANK.
        int rank = Random.Range(LeaderboardFakeDataSheet.Get(type).rankPilotMin, LeaderboardFakeDataSheet.Get(type).rankPilotMax + 1);
        if (rank > GameDataInfo.MAX_FAKE_USER_RANK)
        {
            rank = GameDataInfo.MAX_FAKE_USER_RANK;
        }
        item.pilotRank = rank;
        item.score = Random.Range(0, 50);
        item.isUser = false;
        // Must run after pilotRank is set, because the aircraft slot count is read from that rank.
        item.FakeAchievementInfo();
        return item;
    }
}

public class FakeUserLeaderboardAndDate
{
    public System.DateTime startLeaderboardDate;
    public System.DateTime lastTimeUpdate;
    public List<FakeUserLeaderboardInfo> listLeaderboard;

    public FakeUserLeaderboardAndDate()
    {
        listLeaderboard = new List<FakeUserLeaderboardInfo>();
    }

    /// <summary>
    /// Sorts by score ascending and then reverses, so the highest score comes first; because
    /// OrderBy is stable, tied entries end up in the reverse of their earlier order.
    /// </summary>
    public void SortLeaderboard(bool isUpdateUserScore = false)
    {
        var total = this.listLeaderboard.Count;
        List<RankMovementState> lstRankState = new List<RankMovementState>();
        listLeaderboard = listLeaderboard.OrderBy(x => x.score).Reverse().ToList();
        int previousRank = -1;

        for (int i = 0; i < total; i++)
        {
            if (listLeaderboard[i].leaderboardRank == 0) //Assume every user start with 0 so random from 1st to 20s
            {
                listLeaderboard[i].leaderboardRank = UnityEngine.Random.Range(1, 21);
            }
            // The old rank is saved before it is overwritten, so the offset and the movement state
            // compare old against new.
            previousRank = this.listLeaderboard[i].leaderboardRank;
            // Ties share the rank of the entry above, and all others take their position plus one:
            // scores 50, 40, 40 give ranks 1, 2, 2.
            if (i > 0 && listLeaderboard[i].score == listLeaderboard[i - 1].score)
            {
                listLeaderboard[i].leaderboardRank = listLeaderboard[i - 1].leaderboardRank;
            }
            else
            {
                listLeaderboard[i].leaderboardRank = i + 1;
            }
            listLeaderboard[i].offset = Mathf.Abs(listLeaderboard[i].leaderboardRank - previousRank);
            if (previousRank < listLeaderboard[i].leaderboardRank)
            { //Go down leaderboard
                lstRankState.Add(RankMovementState.Down);
            }
            else if (previousRank > listLeaderboard[i].leaderboardRank)
            {   //Go up leaderboard
                lstRankState.Add(RankMovementState.Up);
            }
            else
            {
                lstRankState.Add(RankMovementState.Unchanged);
            }
        }

        // Movement states are written only if at least one entry moved; when nothing moved, each
        // entry keeps its previous rankState.
        if (lstRankState.Contains(RankMovementState.Down) || lstRankState.Contains(RankMovementState.Up))
        {
            for (int i = 0; i < total; i++)
            {
                listLeaderboard[i].rankState = lstRankState[i];
            }
        }
    }
}

public class FakeUserLeaderboardInfo
{
    public string name;
    public string sex;
    public string country;
    public int fakeUserType;
    /// <summary>
    /// Holds the absolute distance between the previous and the new leaderboard rank, set by
    /// SortLeaderboard.
    /// </summary>
    public int offset;
    public int leaderboardRank;   // leaderboard rank
    public int pilotRank;    // pilot rank
    public int avatarIndex;
    public int score;
    public int[] aircraftInSlots;
    public List<AchievementInfo> lstAchievenmentInfo;
    public RankMovementState rankState;
    public UserTypeCompareUser typeCompare;

    public bool isUser;

    public int code;
    public FakeUserLeaderboardInfo() { }

    public void UpdateScore(int score)
    {
        this.score = score;
    }

    /// <summary>
    /// Creates medal counts of 0 to 2 for each leaderboard kind, starting from the enum's second
    /// entry, then fills the slots with aircraft indices.
    /// </summary>
    public void FakeAchievementInfo()
    {
        lstAchievenmentInfo = new List<AchievementInfo>();
        for (int i = 1; i < System.Enum.GetNames(typeof(LeaderboardKind)).Length; i++)
        {
            AchievementInfo item = new AchievementInfo();
            item.leaderboardKind = (LeaderboardKind)i;
            item.numberOfGoldAchievement = Random.Range(0, 3);
            item.numberOfSilverAchievement = Random.Range(0, 3);
            item.numberOfBronzeAchievement = Random.Range(0, 3);
            lstAchievenmentInfo.Add(item);
        }

        //Fake aircraft
        aircraftInSlots = new int[GameDataInfo.NUMBER_OF_SLOT];
        // Slots below this count get distinct random aircraft indices from the in-game list and
        // the rest hold -1; the retry loop needs at least this many distinct indices to finish.
        int totalSlot = PilotRankSheet.Get(pilotRank).numberOfSlotCanUnlock;
        List<int> listAvoidFake = new List<int>();
        for (int i = 0; i < GameDataInfo.NUMBER_OF_SLOT; i++)
        {
            if (i < totalSlot)
            {
                do
                {
                    aircraftInSlots[i] =
                        AircraftHandler.Instance.GetAircraftIndexThatUsingInGame()[
                            Random.Range(0, AircraftHandler.Instance.GetAircraftIndexThatUsingInGame().Length)];
                }
                while (listAvoidFake.Contains(aircraftInSlots[i]));
                listAvoidFake.Add(aircraftInSlots[i]);
            }
            else
            {
                aircraftInSlots[i] = -1;
            }
        }
    }
    public enum UserTypeCompareUser
    { //Based on user
        Higher,
        Equal,
        Lower
    };
}

public class AchievementInfo
{
    public LeaderboardKind leaderboardKind;
    public int numberOfGoldAchievement;
    public int numberOfSilverAchievement;
    public int numberOfBronzeAchievement;

    /// <summary>
    /// Pending medals that ClaimReward adds to the totals.
    /// </summary>
    public int tempNumberOfGoldAchievement;
    public int tempNumberOfSilverAchievement;
    public int tempNumberOfBronzeAchievement;

    public AchievementInfo()
    {
        this.numberOfGoldAchievement = 0;
        this.numberOfSilverAchievement = 0;
        this.numberOfBronzeAchievement = 0;

        this.tempNumberOfGoldAchievement = 0;
        this.tempNumberOfSilverAchievement = 0;
        this.tempNumberOfBronzeAchievement = 0;
    }

    /// <summary>
    /// Zeroes the pending counts after merging, so a second call adds nothing.
    /// </summary>
    public void ClaimReward()
    {
        numberOfGoldAchievement += tempNumberOfGoldAchievement;
        numberOfSilverAchievement += tempNumberOfSilverAchievement;
        numberOfBronzeAchievement += tempNumberOfBronzeAchievement;
        tempNumberOfGoldAchievement = tempNumberOfSilverAchievement = tempNumberOfBronzeAchievement = 0;
    }
}
