/*
 * Tracks the player's league standing in three modes (Bombarding, Protect, Event): a running
 * score, a top-league score and gold, silver and bronze medal tallies for each mode, all persisted
 * through SaveLoadHandler and loaded lazily on first access. Score updates add to the running
 * total, mirror it into the top-league score and send the new total to the server. OpenTopLeague
 * and OpenYourLeague do one of two things: they send a request when the cached list is from
 * another day or older than sixty seconds, or they replay the cache on the next frame. Either way
 * a five-second timer runs and fires the fail callback unless ConvertTopLeague or
 * ConvertYourLeague stops it first, after turning the reply rows into cached
 * FakeUserLeaderboardInfo lists. Weekly rewards are paid either from a server reward list or from
 * the pending medal counts, and the claim records this week's Monday so the weekly popup check
 * stays false until the next week.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using OSNet;
using UnityEngine;

/// <summary>
/// Holds all leaderboard state for the game as a MoreMountains singleton; it uses StartCoroutine
/// and StopCoroutine, so it runs as a Unity component and callers reach it through Instance.
/// </summary>
public class FakeLeaderboardHandler : Singleton<FakeLeaderboardHandler>
{
    /// <summary>
    /// Storage key for the persisted Bombarding UserLeaderboardScore; it is read in
    /// InitDataRealUser and rewritten after every change to bombardingUserScore.
    /// </summary>
    private const string KEY_USER_BOMBARDING_SCORE = "KeyUserBombardingScore";
    /// <summary>
    /// Storage key for the persisted Protect UserLeaderboardScore; it is used the same way as the
    /// Bombarding key.
    /// </summary>
    private const string KEY_USER_PROTECT_SCORE    = "KeyUserProtectScore";
    /// <summary>
    /// Storage key for the persisted Event UserLeaderboardScore; it is used the same way as the
    /// Bombarding key.
    /// </summary>
    private const string KEY_USER_EVENT_SCORE = "KeyUserEventScore";
    
    private const string KEY_PRE_LEADERBOARD      = "FakeLeaderboard_{0}";
    /// <summary>
    /// Format pattern filled with the enum name of a LeaderboardKind, so Bombarding's medal record
    /// is stored under "UserLeaderboardReward_Bombarding".
    /// </summary>
    private const string KEY_PRE_USER_LEADERBOARD_REWARD = "UserLeaderboardReward_{0}";
    
    /// <summary>
    /// With the nine equal-tier entries and the five lower-tier entries, GetNewLeaderboard builds 5
    /// + 9 + 5 = 19 generated rows plus the real player, giving 20 rows in all.
    /// </summary>
    private const int number_higher_user          = 5;
    private const int number_lower_user           = 5;
    private const int number_equal_user           = 9;
    private const int default_delta_bombarding_score = 20;
    private const int default_delta_protect_score    = 50;
    private const int default_delta_event_score    = 50;
    private const int percent_user_default        = 0;
    /// <summary>
    /// Gems paid per pending gold medal in the parameterless ClaimReward; for example, one pending
    /// gold and two pending bronze pay 100 + 2 × 50 = 200 gems.
    /// </summary>
    public const  int gem_reward_when_get_gold    = 100;
    public const  int gem_reward_when_get_silver  = 75;
    public const  int gem_reward_when_get_bronze  = 50;
    private const int max_bombarding_fake_score_each_day    = 450;
    private const int max_protect_fake_score_each_day    = 2500;
    private const int max_event_fake_score_each_day    = 3000;
    /// <summary>
    /// Passed to TimeSpan.FromSeconds, so a cached league list is reused only while it is at most
    /// 60 seconds old and still from the same calendar day.
    /// </summary>
    private const int time_min_to_load_league_again = 60;
    /// <summary>
    /// Passed to WaitForSeconds, so a league load counts as failed 5 seconds after it starts unless
    /// its timer is stopped.
    /// </summary>
    private const int time_out_min_to_load = 5;

    /// <summary>
    /// Null until InitDataRealUser loads or creates it; GetNewLeaderboard, CheckYourLeagueReward
    /// and SetBombardingTopLeagueScore replace it with a new object.
    /// </summary>
    private UserLeaderboardScore bombardingUserScore;
    private UserLeaderboardScore protectUserScore;
    private UserLeaderboardScore eventUserScore;
    
    /// <summary>
    /// Loads or creates the persisted medal record for the kind and assigns it to that kind's
    /// achievement field, replacing any record already in memory. It loads the kind's score object
    /// only when the field is still null, so an in-memory score with unsaved changes is kept. For
    /// PvP, Steal or any other kind, the medal record is still created or loaded and saved, but no
    /// field receives it.
    /// </summary>
    private void InitDataRealUser(LeaderboardKind kind)
    {
        // For example, LeaderboardKind.Protect gives the key "UserLeaderboardReward_Protect", the
        // same key the Set*Achievement methods and SaveUserLeaderboardAchievement write to.
        string keyPreLoad = String.Format(KEY_PRE_USER_LEADERBOARD_REWARD, kind.ToString());
        AchievementInfo achievement = null;
        // On the first run the empty record is saved straight away, so later loads for this kind
        // always find a stored record.
        if (!SaveLoadHandler.Exist(keyPreLoad))
        {
            achievement = new AchievementInfo();
            achievement.leaderboardKind = kind;
            SaveLoadHandler.Save(keyPreLoad, achievement);
        }
        else
        {
            achievement = SaveLoadHandler.Load<AchievementInfo>(keyPreLoad);
        }
        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                bombardingAchievement = achievement;
                // Only a null score is loaded from storage; a score already held in memory may
                // carry changes that a reload would discard.
                if (bombardingUserScore == null)
                {
                    // When no score is stored yet, a zeroed object is created and saved so the key
                    // exists for every later load.
                    if (SaveLoadHandler.Exist(KEY_USER_BOMBARDING_SCORE))
                    {
                        bombardingUserScore = SaveLoadHandler.Load<UserLeaderboardScore>(KEY_USER_BOMBARDING_SCORE);
                    }
                    else
                    {
                        bombardingUserScore = new UserLeaderboardScore();
                        SaveLoadHandler.Save(KEY_USER_BOMBARDING_SCORE, bombardingUserScore);
                    }
                }
                break;
            case LeaderboardKind.Protect:
                protectAchievement = achievement;
                if (protectUserScore == null)
                {
                    if (SaveLoadHandler.Exist(KEY_USER_PROTECT_SCORE))
                    {
                        protectUserScore = SaveLoadHandler.Load<UserLeaderboardScore>(KEY_USER_PROTECT_SCORE);
                    }
                    else
                    {
                        protectUserScore = new UserLeaderboardScore();
                        SaveLoadHandler.Save(KEY_USER_PROTECT_SCORE, protectUserScore);
                    }
                }
                break;
            case LeaderboardKind.Event:
                eventAchievement = achievement;
                if (eventUserScore == null)
                {
                    if (SaveLoadHandler.Exist(KEY_USER_EVENT_SCORE))
                    {
                        eventUserScore = SaveLoadHandler.Load<UserLeaderboardScore>(KEY_USER_EVENT_SCORE);
                    }
                    else
                    {
                        eventUserScore = new UserLeaderboardScore();
                        SaveLoadHandler.Save(KEY_USER_EVENT_SCORE, eventUserScore);
                    }
                }
                break;
            default:
                break;
        }
        
    }

    #region get set
    /// <summary>
    /// The value -1 marks "not loaded yet". The first access through the getter or setter calls
    /// InitTopLeagueData, which loads all three top-league scores at once, not just this one.
    /// </summary>
    public int BombardingTopLeagueScore
    {
        get
        {
            if (bombardingTopLeagueScore < 0)
            {
                InitTopLeagueData();
            }
            return bombardingTopLeagueScore;
        }
        set
        {
            // Loading before the assignment matters because InitTopLeagueData overwrites all three
            // fields. Without it, a later first access to another mode's property would replace
            // this new value with the stored one. The setter itself does not persist; callers save
            // the value separately.
            if (bombardingTopLeagueScore < 0)
            {
                InitTopLeagueData();
            }

            bombardingTopLeagueScore = value;
        }
    }
    
    /// <summary>
    /// Works the same way as BombardingTopLeagueScore, using protectTopLeagueScore and its -1
    /// marker.
    /// </summary>
    public int ProtectTopLeagueScore
    {
        get
        {
            if (protectTopLeagueScore < 0)
            {
                InitTopLeagueData();
            }
            return protectTopLeagueScore;
        }
        set
        {
            if (protectTopLeagueScore < 0)
            {
                InitTopLeagueData();
            }

            protectTopLeagueScore = value;
        }
    }

    /// <summary>
    /// Works the same way as BombardingTopLeagueScore, using eventTopLeagueScore and its -1 marker.
    /// </summary>
    public int EventTopLeagueScore
    {
        get
        {
            if (eventTopLeagueScore < 0)
            {
                InitTopLeagueData();
            }
            return eventTopLeagueScore;
        }
        set
        {
            if (eventTopLeagueScore < 0)
            {
                InitTopLeagueData();
            }

            eventTopLeagueScore = value;
        }
    }
    
    /// <summary>
    /// Year 1993 is the field's initial value and also the clamp floor in SetCurrentMondayOfWeek,
    /// so it is read as "nothing set yet", and the getter loads the stored "LastMondayOpenGame"
    /// value when one exists.
    /// </summary>
    public DateTime CurrentMondayOfWeek
    {
        get
        {
            // If the stored value is itself in 1993, it loads again on each access but returns the
            // same date.
            if (currentMondayOfWeek.Year == 1993 && SaveLoadHandler.Exist("LastMondayOpenGame"))
            {
                currentMondayOfWeek = SaveLoadHandler.Load<DateTime>("LastMondayOpenGame");
            }
            return currentMondayOfWeek;
        }
        
    }

    /// <summary>
    /// Takes a Windows file time (100-nanosecond ticks since 1601 UTC), which DateTime.FromFileTime
    /// turns into local time; a negative value throws ArgumentOutOfRangeException.
    /// </summary>
    public void SetCurrentMondayOfWeek(long time)
    {
        currentMondayOfWeek = DateTime.FromFileTime(time);
        // Any date earlier than 1993 is raised to 1993-01-01 midnight. For example, a file time of
        // 0 (year 1601) becomes the 1993 marker, which the getter treats as unset.
        if (currentMondayOfWeek.Year < 1993)
        {
            currentMondayOfWeek = new DateTime(1993, 1, 1, 0, 0, 0);
        }
        SaveCurrentMondayOfWeek();
    }

    /// <summary>
    /// Persists the current week marker so IsFirsTimeOpenThisWeek gives the same answer after a
    /// restart.
    /// </summary>
    public void SaveCurrentMondayOfWeek()
    {
        SaveLoadHandler.Save("LastMondayOpenGame", currentMondayOfWeek);
    }

    /// <summary>
    /// Loads lazily. Going through InitDataRealUser also loads the Bombarding score object when it
    /// is still null.
    /// </summary>
    public AchievementInfo BombardingAchievement
    {
        get
        {
            if (bombardingAchievement == null)
            {
                InitDataRealUser(LeaderboardKind.Bombarding);
            }
            return bombardingAchievement;
        }
    }

    /// <summary>
    /// Replaces the whole Bombarding record with the counts received, covering both the running
    /// totals and the pending temp counts that the parameterless ClaimReward pays out, then saves
    /// it under the kind's key. A null argument throws NullReferenceException at the first field
    /// read.
    /// </summary>
    public void SetBombardingAchievement(AchievementInfoServer achievement)
    {
        bombardingAchievement = new AchievementInfo();
        bombardingAchievement.leaderboardKind = LeaderboardKind.Bombarding;
        bombardingAchievement.numberOfGoldAchievement = achievement.gold;
        bombardingAchievement.numberOfSilverAchievement = achievement.silver;
        bombardingAchievement.numberOfBronzeAchievement = achievement.bronze;
        bombardingAchievement.tempNumberOfGoldAchievement = achievement.tempGold;
        bombardingAchievement.tempNumberOfSilverAchievement = achievement.tempSilver;
        bombardingAchievement.tempNumberOfBronzeAchievement = achievement.tempBronze;
        string keyPreLoad = String.Format(KEY_PRE_USER_LEADERBOARD_REWARD, bombardingAchievement.leaderboardKind.ToString());
        SaveLoadHandler.Save(keyPreLoad, bombardingAchievement);
    }
    
    /// <summary>
    /// Loads the Protect medal record lazily, and with it the Protect score when that is still
    /// null.
    /// </summary>
    public AchievementInfo ProtectAchievement
    {
        get
        {
            if (protectAchievement == null)
            {
                InitDataRealUser(LeaderboardKind.Protect);
            }
            return protectAchievement;
        }
    }

    /// <summary>
    /// Works the same way as SetBombardingAchievement, for the Protect record and its storage key.
    /// </summary>
    public void SetProtectAchievement(AchievementInfoServer achievement)
    {
        protectAchievement = new AchievementInfo();
        protectAchievement.leaderboardKind = LeaderboardKind.Protect;
        protectAchievement.numberOfGoldAchievement = achievement.gold;
        protectAchievement.numberOfSilverAchievement = achievement.silver;
        protectAchievement.numberOfBronzeAchievement = achievement.bronze;
        protectAchievement.tempNumberOfGoldAchievement = achievement.tempGold;
        protectAchievement.tempNumberOfSilverAchievement = achievement.tempSilver;
        protectAchievement.tempNumberOfBronzeAchievement = achievement.tempBronze;
        string keyPreLoad = String.Format(KEY_PRE_USER_LEADERBOARD_REWARD, protectAchievement.leaderboardKind.ToString());
        SaveLoadHandler.Save(keyPreLoad, protectAchievement);
    }
    
    /// <summary>
    /// Loads the Event medal record lazily, and with it the Event score when that is still null.
    /// </summary>
    public AchievementInfo EventAchievement
    {
        get
        {
            if (eventAchievement == null)
            {
                InitDataRealUser(LeaderboardKind.Event);
            }
            return eventAchievement;
        }
    }

    /// <summary>
    /// Works the same way as SetBombardingAchievement, for the Event record and its storage key.
    /// </summary>
    public void SetEventAchievement(AchievementInfoServer achievement)
    {
        eventAchievement = new AchievementInfo();
        eventAchievement.leaderboardKind = LeaderboardKind.Event;
        eventAchievement.numberOfGoldAchievement = achievement.gold;
        eventAchievement.numberOfSilverAchievement = achievement.silver;
        eventAchievement.numberOfBronzeAchievement = achievement.bronze;
        eventAchievement.tempNumberOfGoldAchievement = achievement.tempGold;
        eventAchievement.tempNumberOfSilverAchievement = achievement.tempSilver;
        eventAchievement.tempNumberOfBronzeAchievement = achievement.tempBronze;
        string keyPreLoad = String.Format(KEY_PRE_USER_LEADERBOARD_REWARD, eventAchievement.leaderboardKind.ToString());
        SaveLoadHandler.Save(keyPreLoad, eventAchievement);
    }
    
    #endregion
    
    private bool isCreateNewLeaderboard = false;

    /// <summary>
    /// These three fields stay null until the matching property or InitDataRealUser fills them.
    /// Code in this class reads them through the properties, so they are never used while null.
    /// </summary>
    private AchievementInfo bombardingAchievement = null;
    private AchievementInfo protectAchievement    = null;
    private AchievementInfo eventAchievement    = null;

    /// <summary>
    /// For each of the three modes, loads the stored top-league score, or stores 0 when none
    /// exists. After this the three fields hold real values instead of the -1 marker, so the
    /// property guards stop calling it.
    /// </summary>
    public void InitTopLeagueData()
    {
        if (!SaveLoadHandler.Exist("BombardingTopLeagueScore"))
        {
            bombardingTopLeagueScore = 0;
            SaveLoadHandler.Save("BombardingTopLeagueScore", bombardingTopLeagueScore);
        }
        else
        {
            bombardingTopLeagueScore = SaveLoadHandler.Load<int>("BombardingTopLeagueScore");
        }
    
        if (!SaveLoadHandler.Exist("ProtectTopLeagueScore"))
        {
            protectTopLeagueScore = 0;
            SaveLoadHandler.Save("ProtectTopLeagueScore", protectTopLeagueScore);
        }
        else
        {
            protectTopLeagueScore = SaveLoadHandler.Load<int>("ProtectTopLeagueScore");
        }

        if (!SaveLoadHandler.Exist("EventTopLeagueScore"))
        {
            eventTopLeagueScore = 0;
            SaveLoadHandler.Save("EventTopLeagueScore", eventTopLeagueScore);
        }
        else
        {
            eventTopLeagueScore = SaveLoadHandler.Load<int>("EventTopLeagueScore");
        }
    }

    /// <summary>
    /// Sets the top-league score and rebuilds the running score with that total and a delta of
    /// zero, then saves both, so the two stored values agree.
    /// </summary>
    public void SetBombardingTopLeagueScore(int score)
    {
        bombardingTopLeagueScore =  score;
        bombardingUserScore = new UserLeaderboardScore();
        bombardingUserScore.score = score;
        
        SaveLoadHandler.Save("BombardingTopLeagueScore", bombardingTopLeagueScore);
        SaveLoadHandler.Save(KEY_USER_BOMBARDING_SCORE, bombardingUserScore);
    }

    /// <summary>
    /// Works the same way as SetBombardingTopLeagueScore, for the Protect mode and its two storage
    /// keys.
    /// </summary>
    public void SetProtectTopLeagueScore(int score)
    {
        protectTopLeagueScore = score;
        protectUserScore = new UserLeaderboardScore();
        protectUserScore.score = score;
        
        SaveLoadHandler.Save("ProtectTopLeagueScore", protectTopLeagueScore);
        SaveLoadHandler.Save(KEY_USER_PROTECT_SCORE, protectUserScore);
    }

    /// <summary>
    /// Works the same way as SetBombardingTopLeagueScore, for the Event mode and its two storage
    /// keys.
    /// </summary>
    public void SetEventTopLeagueScore(int score)
    {
        eventTopLeagueScore = score;
        eventUserScore = new UserLeaderboardScore();
        eventUserScore.score = score;
        
        SaveLoadHandler.Save("EventTopLeagueScore", eventTopLeagueScore);
        SaveLoadHandler.Save(KEY_USER_EVENT_SCORE, eventUserScore);
    }
    
    /// <summary>
    /// Returns the live score object for Bombarding, Protect or Event, loading it first if needed,
    /// and null for PvP, Steal or any other kind. Because it returns the field itself, changes a
    /// caller makes show up here at once but are not saved until an Update* or reset method writes
    /// the key.
    /// </summary>
    public UserLeaderboardScore GetUserLeaderboardScore(LeaderboardKind kind)
    {
        UserLeaderboardScore result = null;
        switch (kind)
        {
            case LeaderboardKind.PvP:
                break;
            case LeaderboardKind.Bombarding:
                if (bombardingUserScore == null)
                {
                    InitDataRealUser(kind);
                }
                result = bombardingUserScore;
                break;
            case LeaderboardKind.Protect:
                if (protectUserScore == null)
                {
                    InitDataRealUser(kind);
                }

                result = protectUserScore;
                break;
            case LeaderboardKind.Steal:
                break;
            case LeaderboardKind.Event:
                if (eventUserScore == null)
                {
                    InitDataRealUser(kind);
                }
                
                result = eventUserScore;
                break;
            default:
                break;
                
        }
        return result;
    }
    
    //bạn vượt qua 1 số người, các bạn sàn sàn bạn, bị 1 số người vượt mặt
    public  FakeUserLeaderboardAndDate GetNewLeaderboard(LeaderboardKind kind)
    {
        FakeUserLeaderboardAndDate newLeaderboard = new FakeUserLeaderboardAndDate();
        // The board is stamped with the Monday that starts the current week and with today's date,
        // both taken from DateTime1945.Now.
        newLeaderboard.startLeaderboardDate = DateTimeExtensions.StartOfWeek(DateTime1945.Now, DayOfWeek.Monday);
        newLeaderboard.lastTimeUpdate = DateTime1945.Now.Date;
        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                bombardingUserScore = new UserLeaderboardScore();
                SaveLoadHandler.Save(KEY_USER_BOMBARDING_SCORE, bombardingUserScore);
                break;
            case LeaderboardKind.Protect:
                protectUserScore = new UserLeaderboardScore();
                SaveLoadHandler.Save(KEY_USER_PROTECT_SCORE, protectUserScore);
                break;
            case LeaderboardKind.Event:
                eventUserScore = new UserLeaderboardScore();
                SaveLoadHandler.Save(KEY_USER_EVENT_SCORE, eventUserScore);
                break;
        }
        
        int userRankId = 0;
        // userRankId stays 0 when no row's pilot range holds the player's pilotRank, so an
        // unmatched player draws from the first row.
        int countRank = LeaderboardFakeDataSheet.GetDictionary().Count;
        int numberPilotRank = MoreMountains.Tools.Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank;
        // The loop never breaks, so when ranges overlap the last matching row wins. For example,
        // if rows 2 and 3 both cover pilotRank 7, userRankId becomes 3.
        for (int i = 0; i < countRank; i++)
        {
            if (LeaderboardFakeDataSheet.Get(i).rankPilotMin <= numberPilotRank && numberPilotRank <= LeaderboardFakeDataSheet.Get(i).rankPilotMax)
            {
                userRankId = i;
            }
           
        }
        // Neighbour tiers are clamped to the sheet. With 4 rows and the player in row 3, the
        // higher tier stays 3; with the player in row 0, the lower tier stays 0, so every index
        // passed to GetFakeUserLeaderboard is a valid row.
        int higherRankId = userRankId == countRank - 1?userRankId:userRankId + 1;
        int lowerRankId =userRankId == 0 ? userRankId: userRankId - 1;
        
        for (int i = 0; i < number_higher_user; i++)
        {
            FakeUserLeaderboardInfo info = FakeLeaderboardWrapper.GetFakeUserLeaderboard(higherRankId);
            info.typeCompare = FakeUserLeaderboardInfo.UserTypeCompareUser.Higher;
            newLeaderboard.listLeaderboard.Add(info);
        }
        
        for (int i = 0; i < number_equal_user; i++)
        {
            FakeUserLeaderboardInfo info = FakeLeaderboardWrapper.GetFakeUserLeaderboard(userRankId);
            info.typeCompare = FakeUserLeaderboardInfo.UserTypeCompareUser.Equal;
            newLeaderboard.listLeaderboard.Add(info);
        }
        
        for (int i = 0; i < number_lower_user; i++)
        {
            FakeUserLeaderboardInfo info = FakeLeaderboardWrapper.GetFakeUserLeaderboard(lowerRankId);
            info.typeCompare = FakeUserLeaderboardInfo.UserTypeCompareUser.Lower;
            newLeaderboard.listLeaderboard.Add(info);
        }
        
        // The real player is added last, after the 19 generated rows, with medal records taken
        // from the persisted achievements.
        FakeUserLeaderboardInfo infoUser = CreateFakeUserForRealUser();
        
        newLeaderboard.listLeaderboard.Add(infoUser);

        isCreateNewLeaderboard = true;
        
        return newLeaderboard;
    }

    /// <summary>
    /// Returns false while the highest campaign level is below 6 (a highest level of 5 gives
    /// false). Otherwise it returns true only when this week's Monday differs from the stored one.
    /// </summary>
    public bool IsShowPopupOpenLeaderboard()
    {
        if (CampainLevelManager.Instance.HighestLevel < 6)
        {
            return false;
        }
        return IsFirsTimeOpenThisWeek();
    }
    /// <summary>
    /// Builds the real player's row from UserInfoHandler. The medal list holds Bombarding, Protect
    /// and Event in that order, the same order ConvertTopLeague and ConvertYourLeague use for
    /// server rows. Reading the three properties may load their records from storage first.
    /// </summary>
    public FakeUserLeaderboardInfo CreateFakeUserForRealUser()
    {
        FakeUserLeaderboardInfo infoUser = new FakeUserLeaderboardInfo();
        infoUser.name = MoreMountains.Tools.Singleton<UserInfoHandler>.Instance.UserInfo.name;
        infoUser.pilotRank = MoreMountains.Tools.Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank;
        infoUser.isUser = true;
        infoUser.lstAchievenmentInfo = new List<AchievementInfo>();
        infoUser.lstAchievenmentInfo.Add(BombardingAchievement);
        infoUser.lstAchievenmentInfo.Add(ProtectAchievement);
        infoUser.lstAchievenmentInfo.Add(EventAchievement);

        return infoUser;
    }
    
    /// <summary>
    /// Adds the amount to both the running total and the delta, copies the new total into the
    /// top-league score, saves both and sends the total (not the amount) to the server. For
    /// example, a score of 120 plus an amount of 30 saves and sends 150. A negative amount lowers
    /// all of these values.
    /// </summary>
    public void UpdateBombardingUserScore(int amount)
    {
        if (bombardingUserScore == null)
        {
            InitDataRealUser(LeaderboardKind.Bombarding);
        }
        bombardingUserScore.score += amount;
        bombardingUserScore.deltaScore += amount;
        // Going through the property ensures InitTopLeagueData has run, so the other two modes'
        // top scores are loaded from storage before this value is written and saved.
        BombardingTopLeagueScore = bombardingUserScore.score;
        SaveLoadHandler.Save(KEY_USER_BOMBARDING_SCORE, bombardingUserScore);
        SaveLoadHandler.Save("BombardingTopLeagueScore", BombardingTopLeagueScore);

        Debug.LogError("Bombarding: " + bombardingUserScore.score);
        new CSUpdateLeagueScore(LeaderboardType.Bombarding, bombardingUserScore.score).Send();

    }

    /// <summary>
    /// Works the same way as UpdateBombardingUserScore for the Protect mode: adds to the total and
    /// delta, mirrors the total, saves both keys and sends the new total.
    /// </summary>
    public void UpdateProtectUserScore(int amount)
    {
        if (protectUserScore == null)
        {
            InitDataRealUser(LeaderboardKind.Protect);
        }
        protectUserScore.score += amount;
        protectUserScore.deltaScore += amount;
        ProtectTopLeagueScore = protectUserScore.score;
        SaveLoadHandler.Save(KEY_USER_PROTECT_SCORE, protectUserScore);
        SaveLoadHandler.Save("ProtectTopLeagueScore", ProtectTopLeagueScore);
        new CSUpdateLeagueScore(LeaderboardType.Protect, protectUserScore.score).Send();

    }

    /// <summary>
    /// Works the same way as UpdateBombardingUserScore for the Event mode: adds to the total and
    /// delta, mirrors the total, saves both keys and sends the new total.
    /// </summary>
    public void UpdateEventUserScore(int amount)
    {
        if (eventUserScore == null)
        {
            InitDataRealUser(LeaderboardKind.Event);
        }
        eventUserScore.score += amount;
        eventUserScore.deltaScore += amount;
        EventTopLeagueScore = eventUserScore.score;
        SaveLoadHandler.Save(KEY_USER_EVENT_SCORE, eventUserScore);
        SaveLoadHandler.Save("EventTopLeagueScore", EventTopLeagueScore);
        new CSUpdateLeagueScore(LeaderboardType.Event, eventUserScore.score).Send();

    }

    /// <summary>
    /// Finds the first row flagged isUser in the cached your-league list for the kind and returns
    /// its server rank and movement state. When no row is flagged, or the kind is PvP, Steal or
    /// another kind, it returns (0, Unchanged), so 0 means "not found".
    /// </summary>
    public Tuple<int, RankMovementState> GetRankOfUserInLeaderboard(LeaderboardKind kind)
    {
        int rank = 0;
        RankMovementState state = RankMovementState.Unchanged;
        switch (kind)
        {
            case LeaderboardKind.PvP:
                break;
            case LeaderboardKind.Bombarding:
                for (int i = 0; i < listCacheBombardingYourLeague.Count; i++)
                {
                    if (listCacheBombardingYourLeague[i].isUser)
                    {
                        rank = listCacheBombardingYourLeague[i].leaderboardRank;
                        state = listCacheBombardingYourLeague[i].rankState;
                        break;
                    }
                }
                break;
            case LeaderboardKind.Protect:
                for (int i = 0; i < listCacheProtectYourLeague.Count; i++)
                {
                    if (listCacheProtectYourLeague[i].isUser)
                    {
                        rank = listCacheProtectYourLeague[i].leaderboardRank;
                        state = listCacheProtectYourLeague[i].rankState;
                        break;
                    }
                }
                break;
            case LeaderboardKind.Steal:
                break;
            case LeaderboardKind.Event:
                for (int i = 0; i < listCacheEventYourLeague.Count; i++)
                {
                    if (listCacheEventYourLeague[i].isUser)
                    {
                        rank = listCacheEventYourLeague[i].leaderboardRank;
                        state = listCacheEventYourLeague[i].rankState;
                        break;
                    }
                }
                break;
            default:
                break;
        }

        return new Tuple<int, RankMovementState>(rank, state);
    }

    /// <summary>
    /// Gives the midnight that starts the next week: the Monday week start from StartOfWeek, cut to
    /// its date, plus seven days. It is based on DateTime1945.UTCNow, while the other week-start
    /// calculations here use DateTime1945.Now.
    /// </summary>
    public DateTime GetEndDate()
    {
        
        return DateTimeExtensions.StartOfWeek(DateTime1945.UTCNow, DayOfWeek.Monday).Date.AddDays(7);
    }

    /// <summary>
    /// Compares only the date parts of this week's Monday and the stored week marker. When nothing
    /// has been stored, the marker is the 1993 default, so the first check always returns true.
    /// Both ClaimReward overloads that take a list set the marker to this Monday, which makes the
    /// check false until the next Monday.
    /// </summary>
    public bool IsFirsTimeOpenThisWeek()
    {
        DateTime startDate =  DateTimeExtensions.StartOfWeek(DateTime1945.Now, DayOfWeek.Monday);
        DateTime oldDate = CurrentMondayOfWeek;
        
        if (startDate.Date != oldDate.Date)
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Resets the running score of all three modes to zero and saves them, then asks the server for
    /// league rewards with a false flag. The top-league score fields and the week marker are left
    /// unchanged.
    /// </summary>
    public void CheckYourLeagueReward()
    {
        bombardingUserScore = new UserLeaderboardScore();
        SaveLoadHandler.Save(KEY_USER_BOMBARDING_SCORE, bombardingUserScore);
        protectUserScore = new UserLeaderboardScore();
        SaveLoadHandler.Save(KEY_USER_PROTECT_SCORE, protectUserScore);
        eventUserScore = new UserLeaderboardScore();
        SaveLoadHandler.Save(KEY_USER_EVENT_SCORE, eventUserScore);
        new CSCheckYourLeagueReward(false).Send();
    }
    
    /// <summary>
    /// Pays out the server's reward list. A null or empty list only records this week's Monday.
    /// Otherwise each entry adds one medal to its mode's tally, adds its gems and logs them.
    /// Afterwards the tallies are saved, OnHasReward receives one (kind, medal) pair per entry, the
    /// Monday is recorded, the server gets a true flag, and a positive gem total is added to the
    /// statistics log and sent.
    /// </summary>
    public void ClaimReward(List<LeagueReward> reward)
    {
        if (reward == null || reward.Count == 0)
        {
            currentMondayOfWeek = DateTimeExtensions.StartOfWeek(DateTime1945.Now, DayOfWeek.Monday).Date;
            SaveCurrentMondayOfWeek();
            return;
        }

        var listEvent = new List<Tuple<LeaderboardKind, LeaderboardMedal>>();
        int totalGem = 0;
        for (int i = 0; i < reward.Count; i++)
        {
            // Rank 1 to 3 maps to medal index 0 to 2, and the tally code below credits index 0 to
            // gold, so rank 1 counts as gold. A rank outside 1 to 3 throws
            // IndexOutOfRangeException at the array write on the next line but one.
            LeaderboardMedal medal = (LeaderboardMedal)(reward[i].rank - 1);
            LeaderboardKind kind = LeaderboardKind.Bombarding;
            // Holds a single 1 at the won medal's slot, so the three additions below raise exactly
            // one tally. For example, rank 2 gives [0, 1, 0], a silver.
            int[] medalsWon = new int[3];
            medalsWon[reward[i].rank - 1] = 1;
            // For a type other than the three modes, no tally changes and the pair still reports
            // Bombarding, but the entry's gems are still added and logged.
            switch ((LeaderboardType)(reward[i].type))
            {
                case LeaderboardType.Bombarding:
                    kind = LeaderboardKind.Bombarding;
                    BombardingAchievement.numberOfGoldAchievement += medalsWon[0];
                    BombardingAchievement.numberOfSilverAchievement += medalsWon[1];
                    BombardingAchievement.numberOfBronzeAchievement += medalsWon[2];
                    break;
                case LeaderboardType.Protect:
                    kind = LeaderboardKind.Protect;
                    ProtectAchievement.numberOfGoldAchievement += medalsWon[0];
                    ProtectAchievement.numberOfSilverAchievement += medalsWon[1];
                    ProtectAchievement.numberOfBronzeAchievement += medalsWon[2];
                    break;
                case LeaderboardType.Event:
                    kind = LeaderboardKind.Event;
                    EventAchievement.numberOfGoldAchievement += medalsWon[0];
                    EventAchievement.numberOfSilverAchievement += medalsWon[1];
                    EventAchievement.numberOfBronzeAchievement += medalsWon[2];
                    break;
            }

            var tuple = new Tuple<LeaderboardKind, LeaderboardMedal>(kind, medal);
            listEvent.Add(tuple);
            
            // Gems are added one entry at a time. If a later entry throws, the gems already added
            // stay, but the save and the week marker at the end are not reached.
            MoreMountains.Tools.Singleton<GameUnitWrapper>.Instance.AddGem(reward[i].gem);
            totalGem += reward[i].gem;
            LogResourceManager.LogResource("source", "top_leaderboard", "leaderboard_" + (LeaderboardType) reward[i].type, "gem", reward[i].gem);
            
        }
        SaveUserLeaderboardAchievement();
        OnHasReward.Invoke(listEvent);
        // The week marker is written only after the rewards are applied, so
        // IsShowPopupOpenLeaderboard turns false for the rest of the week.
        currentMondayOfWeek = DateTimeExtensions.StartOfWeek(DateTime1945.Now, DayOfWeek.Monday).Date;
        SaveCurrentMondayOfWeek();
        
        new CSCheckYourLeagueReward(true).Send();
        if (totalGem > 0)
        {
            PersistentSingleton<GameStatistic>.Instance.logForServer += "Gem +" + totalGem +" fake leaderboard";
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
        }
    }

    /// <summary>
    /// Pays out the pending (temp) medal counts of all three modes at 100, 75 and 50 gems each. For
    /// each mode it adds at most one pair to the event list, naming its best pending medal, with
    /// gold over silver over bronze. For example, Bombarding with 0 gold, 2 silver and 1 bronze
    /// pays 150 + 50 = 200 gems and reports one (Bombarding, Silver) pair. Unlike the list
    /// overload, it does not touch the week marker or send a server message.
    /// </summary>
    public void ClaimReward()
    {
        int totalGem = 0;

        var listEvent = new List<Tuple<LeaderboardKind, LeaderboardMedal>>();
        totalGem +=  gem_reward_when_get_gold * BombardingAchievement.tempNumberOfGoldAchievement;
        totalGem +=  gem_reward_when_get_silver * BombardingAchievement.tempNumberOfSilverAchievement;
        totalGem +=  gem_reward_when_get_bronze * BombardingAchievement.tempNumberOfBronzeAchievement;
        // The same amounts are granted through three AddGem calls per mode, and some of these may
        // be zero.
        MoreMountains.Tools.Singleton<GameUnitWrapper>.Instance.AddGem( gem_reward_when_get_gold * BombardingAchievement.tempNumberOfGoldAchievement);
        MoreMountains.Tools.Singleton<GameUnitWrapper>.Instance.AddGem(gem_reward_when_get_silver * BombardingAchievement.tempNumberOfSilverAchievement);
        MoreMountains.Tools.Singleton<GameUnitWrapper>.Instance.AddGem(gem_reward_when_get_bronze * BombardingAchievement.tempNumberOfBronzeAchievement);
        if (BombardingAchievement.tempNumberOfGoldAchievement > 0)
        {
            var tuple = new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Bombarding, LeaderboardMedal.Gold);
            listEvent.Add(tuple);
        }
        else
        {
            if (BombardingAchievement.tempNumberOfSilverAchievement > 0)
            {
                var tuple = new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Bombarding, LeaderboardMedal.Silver);
                listEvent.Add(tuple);
            }
            else
            {
                if (BombardingAchievement.tempNumberOfBronzeAchievement > 0)
                {
                    var tuple = new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Bombarding, LeaderboardMedal.Bronze);
                    listEvent.Add(tuple);
                }
            }
        }
        
        // Every read of Bombarding's temp counts, for both the gem totals and the medal pair, is
        // done before this call.
        BombardingAchievement.ClaimReward();
        
        totalGem +=  gem_reward_when_get_gold * ProtectAchievement.tempNumberOfGoldAchievement;
        totalGem +=  gem_reward_when_get_silver * ProtectAchievement.tempNumberOfSilverAchievement;
        totalGem +=  gem_reward_when_get_bronze *ProtectAchievement.tempNumberOfBronzeAchievement;
        MoreMountains.Tools.Singleton<GameUnitWrapper>.Instance.AddGem( gem_reward_when_get_gold * ProtectAchievement.tempNumberOfGoldAchievement);
        MoreMountains.Tools.Singleton<GameUnitWrapper>.Instance.AddGem(gem_reward_when_get_silver * ProtectAchievement.tempNumberOfSilverAchievement);
        MoreMountains.Tools.Singleton<GameUnitWrapper>.Instance.AddGem(gem_reward_when_get_bronze * ProtectAchievement.tempNumberOfBronzeAchievement);
        if (ProtectAchievement.tempNumberOfGoldAchievement > 0)
        {
            var tuple = new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Protect, LeaderboardMedal.Gold);
            listEvent.Add(tuple);
        }
        else
        {
            if (ProtectAchievement.tempNumberOfSilverAchievement > 0)
            {
                var tuple = new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Protect, LeaderboardMedal.Silver);
                listEvent.Add(tuple);
            }
            else
            {
                if (ProtectAchievement.tempNumberOfBronzeAchievement > 0)
                {
                    var tuple = new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Protect, LeaderboardMedal.Bronze);
                    listEvent.Add(tuple);
                }
            }
        }
        // Protect's temp counts are read for gems and its medal pair before this call, as with
        // Bombarding.
        ProtectAchievement.ClaimReward();
        
        totalGem +=  gem_reward_when_get_gold * EventAchievement.tempNumberOfGoldAchievement;
        totalGem +=  gem_reward_when_get_silver * EventAchievement.tempNumberOfSilverAchievement;
        totalGem += gem_reward_when_get_bronze *EventAchievement.tempNumberOfBronzeAchievement;
        MoreMountains.Tools.Singleton<GameUnitWrapper>.Instance.AddGem( gem_reward_when_get_gold * EventAchievement.tempNumberOfGoldAchievement);
        MoreMountains.Tools.Singleton<GameUnitWrapper>.Instance.AddGem(gem_reward_when_get_silver * EventAchievement.tempNumberOfSilverAchievement);
        MoreMountains.Tools.Singleton<GameUnitWrapper>.Instance.AddGem(gem_reward_when_get_bronze * EventAchievement.tempNumberOfBronzeAchievement);
        if (EventAchievement.tempNumberOfGoldAchievement > 0)
        {
            var tuple = new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Event, LeaderboardMedal.Gold);
            listEvent.Add(tuple);
        }
        else
        {
            if (EventAchievement.tempNumberOfSilverAchievement > 0)
            {
                var tuple = new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Event, LeaderboardMedal.Silver);
                listEvent.Add(tuple);
            }
            else
            {
                if (EventAchievement.tempNumberOfBronzeAchievement > 0)
                {
                    var tuple = new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Event, LeaderboardMedal.Bronze);
                    listEvent.Add(tuple);
                }
            }
        }
        // Event's temp counts are read for gems and its medal pair before this call, as with the
        // other two modes.
        EventAchievement.ClaimReward();
        
        
        // The updated records of all three modes are saved before listeners are notified.
        SaveUserLeaderboardAchievement();
        OnHasReward.Invoke(listEvent);
        
        if (totalGem > 0)
        {
            PersistentSingleton<GameStatistic>.Instance.logForServer += "Gem +" + totalGem +" fake leaderboard";
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
        }

    }
    
    #region top league
    
    /// <summary>
    /// Starts as an empty delegate, so Invoke works with no subscribers. It receives the kind, the
    /// player's rank as the server reported it, and the list of rows.
    /// </summary>
    public Action<LeaderboardKind, int, List<FakeUserLeaderboardInfo>> OnGotTopLeague = delegate(LeaderboardKind arg1, int arg2, List<FakeUserLeaderboardInfo> arg3)
    {
        
    };
    /// <summary>
    /// Fired by the top-league timer five seconds after OpenTopLeague starts it, unless the timer
    /// is stopped first.
    /// </summary>
    public Action<LeaderboardKind> OnGetTopLeagueFail = delegate(LeaderboardKind arg1)
    {
        
    };

    /// <summary>
    /// Records the kind most recently opened in the top-league view; this class writes it but never
    /// reads it.
    /// </summary>
    public LeaderboardKind currentTopLeaderboard = LeaderboardKind.Bombarding;
    /// <summary>
    /// A single timer handle shared by all top-league kinds; OpenTopLeague,
    /// CoroutineCallOnGotTopLeague and ConvertTopLeague all stop the coroutine it refers to.
    /// </summary>
    private Coroutine coroutineLoadTopLeagueFail = null;

    /// <summary>
    /// These caches are filled by ConvertTopLeague and replayed by OpenTopLeague while still fresh.
    /// </summary>
    public List<FakeUserLeaderboardInfo> listCacheBombardingTopLeague = null;
    public List<FakeUserLeaderboardInfo> listCacheProtectTopLeague = null;
    public List<FakeUserLeaderboardInfo> listCacheEventTopLeague = null;
    /// <summary>
    /// Starts at DateTime.MinValue, whose date never equals today's, so the first open of each kind
    /// always sends a request.
    /// </summary>
    public DateTime lastTimeLoadBombardingTopLeague;
    public DateTime lastTimeLoadProtectTopLeague;
    public DateTime lastTimeLoadEventTopLeague;
    
    /// <summary>
    /// Each your-league kind has its own timer, so loads for different kinds time out separately.
    /// </summary>
    private Coroutine coroutineLoadBombardingYourLeagueFail = null;
    private Coroutine coroutineLoadProtectYourLeagueFail = null;
    private Coroutine coroutineLoadEventYourLeagueFail = null;
    
    /// <summary>
    /// The player's rank from the last top-league reply of each kind; it is passed again when the
    /// cached list is replayed.
    /// </summary>
    public int topleagueUserRankBombarding = 0;
    public int topleagueUserRankProtect = 0;
    public int topleagueUserRankEvent = 0;
    
    /// <summary>
    /// Starts the five-second failure timer, then, for the three modes, either sends a CSTopLeague
    /// request or replays the cache one frame later. For PvP or Steal nothing is sent and nothing
    /// is replayed, so OnGetTopLeagueFail fires after five seconds.
    /// </summary>
    public void OpenTopLeague(LeaderboardKind kind)
    {
        currentTopLeaderboard = kind;
        // An earlier open still waiting gives way, so only the newest timer holds the handle.
        if (coroutineLoadTopLeagueFail != null)
        {
            StopCoroutine(coroutineLoadTopLeagueFail);
        }
        coroutineLoadTopLeagueFail = StartCoroutine(CoroutineLoadTopLeagueFail(kind));
        switch (kind)
        {
            case LeaderboardKind.PvP:
                break;
            case LeaderboardKind.Bombarding:
                // Fresh means the same date and no more than 60 seconds old. Loaded 30 seconds
                // ago: the cache is replayed. Loaded 90 seconds ago: a request is sent. Loaded at
                // 23:59:50 and opened at 00:00:10: a request is sent, because the date changed.
                if (lastTimeLoadBombardingTopLeague.Date != DateTime1945.Now.Date
                    || DateTime1945.Now.Subtract(lastTimeLoadBombardingTopLeague) > TimeSpan.FromSeconds(time_min_to_load_league_again))
                {
                    new CSTopLeague(LeaderboardType.Bombarding).Send();
                }
                else
                {
                    StartCoroutine(CoroutineCallOnGotTopLeague(kind, topleagueUserRankBombarding,listCacheBombardingTopLeague ));

                }
                break;
            case LeaderboardKind.Protect:
                if (lastTimeLoadProtectTopLeague.Date != DateTime1945.Now.Date
                    || DateTime1945.Now.Subtract(lastTimeLoadProtectTopLeague) > TimeSpan.FromSeconds(time_min_to_load_league_again))
                {
                    new CSTopLeague(LeaderboardType.Protect).Send();
                }
                else
                {
                    StartCoroutine(CoroutineCallOnGotTopLeague(kind,topleagueUserRankProtect, listCacheProtectTopLeague));

                }
                break;
            case LeaderboardKind.Steal:
                break;
            case LeaderboardKind.Event:
                if (lastTimeLoadEventTopLeague.Date != DateTime1945.Now.Date
                    || DateTime1945.Now.Subtract(lastTimeLoadEventTopLeague) > TimeSpan.FromSeconds(time_min_to_load_league_again))
                {
                    new CSTopLeague(LeaderboardType.Event).Send();
                }
                else
                {
                    StartCoroutine(CoroutineCallOnGotTopLeague(kind,topleagueUserRankEvent, listCacheEventTopLeague));
                    

                }
                break;
        }
    }

    /// <summary>
    /// Waits one frame so the callback comes after OpenTopLeague has returned, as a server reply
    /// would. It then stops the shared timer and passes the cached list itself, so any change a
    /// listener makes to that list changes the cache.
    /// </summary>
    IEnumerator CoroutineCallOnGotTopLeague(LeaderboardKind kind, int userRank, List<FakeUserLeaderboardInfo> listCache)
    {
        yield return null;
        StopCoroutine(coroutineLoadTopLeagueFail);
        OnGotTopLeague.Invoke(kind, userRank, listCache);
    }

    //-------------------> time out load còn 5s báo lỗi
    IEnumerator CoroutineLoadTopLeagueFail(LeaderboardKind kind)
    {
        // When it is not stopped, the failure is reported for the kind that started this timer.
        yield return new WaitForSeconds(time_out_min_to_load);
        OnGetTopLeagueFail.Invoke(kind);
    }

    /// <summary>
    /// Handles a top-league reply. It stops the shared timer, then turns each LeaderData row into a
    /// FakeUserLeaderboardInfo: a positive rankChange becomes Up, a negative one becomes Down with
    /// the magnitude as offset, and zero becomes Unchanged. A row is flagged as the player when its
    /// code matches the account code. The rows stay in server order. The kind's cache and load time
    /// are updated, and listeners get the list.
    /// </summary>
    public void ConvertTopLeague(LeaderboardType type, int myRank, List<LeaderData> data)
    {
        if (coroutineLoadTopLeagueFail != null)
        {
            StopCoroutine(coroutineLoadTopLeagueFail);
        }
        var listData = new List<FakeUserLeaderboardInfo>();
        //convert
        int count = data.Count;
        for (int i = 0; i < count; i++)
        {
            var convert = new FakeUserLeaderboardInfo();
            
            convert.name = data[i].name;
            convert.avatarIndex = data[i].idAvatar;
            convert.leaderboardRank = data[i].rank;
            convert.score = data[i].score;
            convert.pilotRank = data[i].pilotRank;
            convert.code = data[i].code;
            // For example, a rankChange of -3 gives Down with offset 3, and a rankChange of 4
            // gives Up with offset 4.
            if (data[i].rankChange > 0)
            {
                convert.rankState = RankMovementState.Up;
                convert.offset = data[i].rankChange;
            }
            else if (data[i].rankChange < 0)
            {
                convert.rankState = RankMovementState.Down;
                convert.offset = -data[i].rankChange;
            }
            else
            {
                convert.rankState = RankMovementState.Unchanged;
                convert.offset = data[i].rankChange;
            }
            
            if (AccountManager.Instance.Code == data[i].code)
            {
                convert.isUser = true;
            }
            else
            {
                convert.isUser = false;
            }
            // Each row's slots must hold at least GameDataInfo.NUMBER_OF_SLOT entries; fewer
            // throws when the loop below indexes them.
            convert.aircraftInSlots = new int[GameDataInfo.NUMBER_OF_SLOT];
            for (int j = 0; j < GameDataInfo.NUMBER_OF_SLOT; j++)
            {
                convert.aircraftInSlots[j] = data[i].slots[j].aircraftHoldingByInt;
            }

            // Medal records are added in the order Bombarding, Protect, Event, the same order
            // CreateFakeUserForRealUser uses for the real player.
            convert.lstAchievenmentInfo = new List<AchievementInfo>();
            AchievementInfo infoBomb = new AchievementInfo();
            infoBomb.leaderboardKind = LeaderboardKind.Bombarding;
            infoBomb.numberOfGoldAchievement = data[i].achievement.bombardingAchieve.gold;
            infoBomb.numberOfSilverAchievement = data[i].achievement.bombardingAchieve.silver;
            infoBomb.numberOfBronzeAchievement = data[i].achievement.bombardingAchieve.bronze;
            
            convert.lstAchievenmentInfo.Add(infoBomb);
            
            AchievementInfo infoProtect = new AchievementInfo();
            infoProtect.leaderboardKind = LeaderboardKind.Protect;
            infoProtect.numberOfGoldAchievement = data[i].achievement.protectAchieve.gold;
            infoProtect.numberOfSilverAchievement = data[i].achievement.protectAchieve.silver;
            infoProtect.numberOfBronzeAchievement = data[i].achievement.protectAchieve.bronze;
            convert.lstAchievenmentInfo.Add(infoProtect);
            
            AchievementInfo infoEvent = new AchievementInfo();
            infoEvent.leaderboardKind = LeaderboardKind.Event;
            infoEvent.numberOfGoldAchievement = data[i].achievement.eventAchieve.gold;
            infoEvent.numberOfSilverAchievement = data[i].achievement.eventAchieve.silver;
            infoEvent.numberOfBronzeAchievement = data[i].achievement.eventAchieve.bronze;
            convert.lstAchievenmentInfo.Add(infoEvent);

            listData.Add(convert);
        }

        // For a type other than the three modes, the rows are built but no cache, time stamp or
        // callback is updated.
        switch (type)
        {
            case LeaderboardType.Bombarding:
                topleagueUserRankBombarding = myRank;
                // The cache keeps its own list, so listeners that add or remove rows in the list
                // passed to them leave the cache unchanged; the row objects themselves are shared.
                listCacheBombardingTopLeague = new List<FakeUserLeaderboardInfo>(listData);
                lastTimeLoadBombardingTopLeague = DateTime1945.Now;
                OnGotTopLeague.Invoke(LeaderboardKind.Bombarding, myRank, listData);
                break;
            case LeaderboardType.Protect:
                topleagueUserRankProtect = myRank;
                listCacheProtectTopLeague = new List<FakeUserLeaderboardInfo>(listData);
                lastTimeLoadProtectTopLeague = DateTime1945.Now;
                OnGotTopLeague.Invoke(LeaderboardKind.Protect, myRank, listData);
                break;
            case LeaderboardType.Event:
                topleagueUserRankEvent = myRank;
                listCacheEventTopLeague = new List<FakeUserLeaderboardInfo>(listData);
                lastTimeLoadEventTopLeague = DateTime1945.Now;
                OnGotTopLeague.Invoke(LeaderboardKind.Event, myRank, listData);
                break;
        }
    }

    #endregion





    #region your league
    

    /// <summary>
    /// Starts as an empty delegate, so Invoke works with no subscribers. It receives the kind and
    /// the rows, sorted by rank.
    /// </summary>
    public Action<LeaderboardKind, List<FakeUserLeaderboardInfo>> OnGotYourLeague = delegate(LeaderboardKind arg1, List<FakeUserLeaderboardInfo> arg2)
    {
        
    };

    /// <summary>
    /// Fired by a your-league timer five seconds after OpenYourLeague starts it, unless that timer
    /// is stopped first.
    /// </summary>
    public Action<LeaderboardKind> OnGetYourLeagueFail = delegate(LeaderboardKind arg1)
    {
        
    };
    /// <summary>
    /// Records the kind most recently opened in the your-league view; this class writes it but
    /// never reads it.
    /// </summary>
    public LeaderboardKind currentYourLeaderboard = LeaderboardKind.Bombarding;
    /// <summary>
    /// The your-league caches are filled by ConvertYourLeague, already sorted by rank, and
    /// GetRankOfUserInLeaderboard searches them for the player's row.
    /// </summary>
    public List<FakeUserLeaderboardInfo> listCacheBombardingYourLeague = null;

    public List<FakeUserLeaderboardInfo> listCacheProtectYourLeague = null;

    public List<FakeUserLeaderboardInfo> listCacheEventYourLeague = null;
    
    /// <summary>
    /// Starts at DateTime.MinValue, so the first open of each kind always sends a request.
    /// </summary>
    public DateTime lastTimeLoadBombardingYourLeague;
    public DateTime lastTimeLoadProtectYourLeague;
    public DateTime lastTimeLoadEventYourLeague;
    
    

    /// <summary>
    /// Works like OpenTopLeague with a separate timer for each kind. When the cache is fresh, the
    /// timer is stopped straight away and the cache is replayed one frame later. When it is stale,
    /// a CSYourLeague request is sent and ConvertYourLeague stops the timer. PvP and Steal start no
    /// timer and send nothing.
    /// </summary>
    public void OpenYourLeague(LeaderboardKind kind)
    {
        currentYourLeaderboard = kind;
        switch (kind)
        {
            case LeaderboardKind.PvP:
                break;
            case LeaderboardKind.Bombarding:
                coroutineLoadBombardingYourLeagueFail = StartCoroutine(CoroutineLoadYourLeagueFail(kind));
                if (lastTimeLoadBombardingYourLeague.Date != DateTime1945.Now.Date
                    || DateTime1945.Now.Subtract(lastTimeLoadBombardingYourLeague) > TimeSpan.FromSeconds(time_min_to_load_league_again))
                {
                    new CSYourLeague(LeaderboardType.Bombarding).Send();
                }
                else
                {
                    StartCoroutine(CoroutineCallOnGotYourLeague(kind, listCacheBombardingYourLeague));
                    if (coroutineLoadBombardingYourLeagueFail != null)
                    {
                        StopCoroutine(coroutineLoadBombardingYourLeagueFail);
                    }
                }
                break;
            case LeaderboardKind.Protect:
                coroutineLoadProtectYourLeagueFail = StartCoroutine(CoroutineLoadYourLeagueFail(kind));
                if (lastTimeLoadProtectYourLeague.Date != DateTime1945.Now.Date
                    || DateTime1945.Now.Subtract(lastTimeLoadProtectYourLeague) > TimeSpan.FromSeconds(time_min_to_load_league_again))
                {
                    new CSYourLeague(LeaderboardType.Protect).Send();
                }
                else
                {
                    StartCoroutine(CoroutineCallOnGotYourLeague(kind, listCacheProtectYourLeague));
                    if (coroutineLoadProtectYourLeagueFail != null)
                    {
                        StopCoroutine(coroutineLoadProtectYourLeagueFail);
                    }
                }
                break;
            case LeaderboardKind.Steal:
                break;
            case LeaderboardKind.Event:
                coroutineLoadEventYourLeagueFail = StartCoroutine(CoroutineLoadYourLeagueFail(kind));
                if (lastTimeLoadEventYourLeague.Date != DateTime1945.Now.Date
                    || DateTime1945.Now.Subtract(lastTimeLoadEventYourLeague) > TimeSpan.FromSeconds(time_min_to_load_league_again))
                {
                    new CSYourLeague(LeaderboardType.Event).Send();
                }
                else
                {
                    StartCoroutine(CoroutineCallOnGotYourLeague(kind, listCacheEventYourLeague));
                    if (coroutineLoadEventYourLeagueFail != null)
                    {
                        StopCoroutine(coroutineLoadEventYourLeagueFail);
                    }
                }
                break;
        }
    }
    
    /// <summary>
    /// Waits one frame, then passes the cached list itself, so listener changes to the list reach
    /// the cache. The timer has already been stopped by the caller.
    /// </summary>
    IEnumerator CoroutineCallOnGotYourLeague(LeaderboardKind kind, List<FakeUserLeaderboardInfo> listCache)
    {
        yield return null;
        OnGotYourLeague.Invoke(kind, listCache);
    }

    //-------------------> time out load còn 5s báo lỗi
    IEnumerator CoroutineLoadYourLeagueFail(LeaderboardKind kind)
    {
        // When it is not stopped, the failure is reported for the kind that started this timer.
        yield return new WaitForSeconds(time_out_min_to_load);
        OnGetYourLeagueFail.Invoke(kind);
    }
    /// <summary>
    /// Handles a your-league reply. It stops the matching kind's timer and builds the rows the same
    /// way ConvertTopLeague does, then sorts them by ascending leaderboardRank before caching a
    /// copy, stamping the load time and notifying listeners.
    /// </summary>
    public void ConvertYourLeague(LeaderboardType type, List<LeaderData> data)
    {
        switch (type)
        {
            case LeaderboardType.Bombarding:
                if (coroutineLoadBombardingYourLeagueFail != null)
                {
                    StopCoroutine(coroutineLoadBombardingYourLeagueFail);
                }
                break;
            case LeaderboardType.Protect:
                if (coroutineLoadProtectYourLeagueFail != null)
                {
                    StopCoroutine(coroutineLoadProtectYourLeagueFail);
                }
                break;
            case LeaderboardType.Event:
                if (coroutineLoadEventYourLeagueFail != null)
                {
                    StopCoroutine(coroutineLoadEventYourLeagueFail);
                }
                break;
        }
        
        var listData = new List<FakeUserLeaderboardInfo>();
        //convert
        int count = data.Count;
        for (int i = 0; i < count; i++)
        {
            var convert = new FakeUserLeaderboardInfo();
            convert.name = data[i].name;
            convert.avatarIndex = data[i].idAvatar;
            convert.leaderboardRank = data[i].rank;
            convert.score = data[i].score;
            convert.pilotRank = data[i].pilotRank;
            convert.code = data[i].code;
            if (data[i].rankChange > 0)
            {
                convert.rankState = RankMovementState.Up;
                convert.offset = data[i].rankChange;
            }
            else if (data[i].rankChange < 0)
            {
                convert.rankState = RankMovementState.Down;
                convert.offset = -data[i].rankChange;
            }
            else
            {
                convert.rankState = RankMovementState.Unchanged;
                convert.offset = data[i].rankChange;
            }
            if (AccountManager.Instance.Code == data[i].code)
            {
                convert.isUser = true;
            }
            else
            {
                convert.isUser = false;
            }
            convert.aircraftInSlots = new int[GameDataInfo.NUMBER_OF_SLOT];
            for (int j = 0; j < GameDataInfo.NUMBER_OF_SLOT; j++)
            {
                convert.aircraftInSlots[j] = data[i].slots[j].aircraftHoldingByInt;
            }

            convert.lstAchievenmentInfo = new List<AchievementInfo>();
            AchievementInfo infoBomb = new AchievementInfo();
            infoBomb.leaderboardKind = LeaderboardKind.Bombarding;
            infoBomb.numberOfGoldAchievement = data[i].achievement.bombardingAchieve.gold;
            infoBomb.numberOfSilverAchievement = data[i].achievement.bombardingAchieve.silver;
            infoBomb.numberOfBronzeAchievement = data[i].achievement.bombardingAchieve.bronze;
            
            convert.lstAchievenmentInfo.Add(infoBomb);
            
            AchievementInfo infoProtect = new AchievementInfo();
            infoProtect.leaderboardKind = LeaderboardKind.Protect;
            infoProtect.numberOfGoldAchievement = data[i].achievement.protectAchieve.gold;
            infoProtect.numberOfSilverAchievement = data[i].achievement.protectAchieve.silver;
            infoProtect.numberOfBronzeAchievement = data[i].achievement.protectAchieve.bronze;
            convert.lstAchievenmentInfo.Add(infoProtect);

            AchievementInfo infoEvent = new AchievementInfo();
            infoEvent.leaderboardKind = LeaderboardKind.Event;
            infoEvent.numberOfGoldAchievement = data[i].achievement.eventAchieve.gold;
            infoEvent.numberOfSilverAchievement = data[i].achievement.eventAchieve.silver;
            infoEvent.numberOfBronzeAchievement = data[i].achievement.eventAchieve.bronze;
            convert.lstAchievenmentInfo.Add(infoEvent);
            
            listData.Add(convert);
        }
        
        // OrderBy is a stable sort, so rows arriving with ranks 3, 1, 2 become 1, 2, 3, and rows
        // with equal ranks keep their server order.
        listData = listData.OrderBy(x => x.leaderboardRank).ToList();
        switch (type)
        {
            case LeaderboardType.Bombarding:
                listCacheBombardingYourLeague = new List<FakeUserLeaderboardInfo>(listData);
                lastTimeLoadBombardingYourLeague = DateTime1945.Now;
                OnGotYourLeague.Invoke(LeaderboardKind.Bombarding, listData);
                break;
            case LeaderboardType.Protect:
                listCacheProtectYourLeague = new List<FakeUserLeaderboardInfo>(listData);
                lastTimeLoadProtectYourLeague = DateTime1945.Now;
                OnGotYourLeague.Invoke(LeaderboardKind.Protect, listData);
                break;
            case LeaderboardType.Event:
                listCacheEventYourLeague = new List<FakeUserLeaderboardInfo>(listData);
                lastTimeLoadEventYourLeague = DateTime1945.Now;
                OnGotYourLeague.Invoke(LeaderboardKind.Event, listData);
                break;
        }
    }
    #endregion
    
    #region achievemnt
    /// <summary>
    /// Saves all three medal records under their per-kind keys. Reading them through the properties
    /// first loads any record not yet in memory, and that record is then saved back unchanged.
    /// </summary>
    private void SaveUserLeaderboardAchievement()
    {
        string keyPreLoadBombarding = String.Format(KEY_PRE_USER_LEADERBOARD_REWARD, LeaderboardKind.Bombarding.ToString());
        SaveLoadHandler.Save(keyPreLoadBombarding, BombardingAchievement);
        string keyPreLoadProtect = String.Format(KEY_PRE_USER_LEADERBOARD_REWARD, LeaderboardKind.Protect.ToString());
        SaveLoadHandler.Save(keyPreLoadProtect, ProtectAchievement);
        string keyPreLoadEvent = String.Format(KEY_PRE_USER_LEADERBOARD_REWARD, LeaderboardKind.Event.ToString());
        SaveLoadHandler.Save(keyPreLoadEvent, EventAchievement);
    }
    #endregion
    
    #region onhas reward
    /// <summary>
    /// Starts as an empty delegate. It receives the (kind, medal) pairs from either ClaimReward
    /// overload after the medal records are saved.
    /// </summary>
    public Action<List<Tuple<LeaderboardKind, LeaderboardMedal>>> OnHasReward = delegate (List<Tuple<LeaderboardKind, LeaderboardMedal>> arg1)
    {

    };
    /// <summary>
    /// -1 is the "not loaded" marker checked by the top-league score properties; InitTopLeagueData
    /// replaces it with a stored value or 0.
    /// </summary>
    private int bombardingTopLeagueScore = -1;
    private int protectTopLeagueScore = -1;
    private int eventTopLeagueScore = -1;
    
    /// <summary>
    /// The 1993 value is the "unset" marker: the CurrentMondayOfWeek getter looks for it, and
    /// SetCurrentMondayOfWeek clamps earlier dates to it.
    /// </summary>
    private DateTime currentMondayOfWeek = new DateTime(1993, 1, 1, 0, 0, 0);
    #endregion

    /// <summary>
    /// A mode's running score: score is the total sent to the server, and deltaScore adds up the
    /// same increments. Both start at zero in every new instance, which is how the reset methods
    /// clear a mode.
    /// </summary>
    public class UserLeaderboardScore
    {
        public int deltaScore;
        public int score;
        
        public UserLeaderboardScore()
        {
            deltaScore = 0;
            score = 0;
        }
    }
}
