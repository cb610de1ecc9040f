/*
 * Checks the community popup, the Bombarding and Protect results screens, the level HUD counters
 * and a VR cursor, building each UI as its prefab or scene would. Child adds a named child holding
 * one component, With writes serialized fields by name through Host.Set, and objects are built
 * inactive and activated only after wiring. StartOn pins GameServer.UtcNow, boots and registers an
 * empty Menu scene so returning to the menu can load. Levels are registered as factories that
 * create their HUD when SceneManager loads them, and assertions read child texts by name, the
 * wallet, the Facebook state, logs and scene state.
 */
using System;
using System.Linq;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class CommunityResultsTests : GameTest
{
    /// <summary>A launch on a local date (2019-05-01: collect event on, combat event over; 2019-03-25: the other way round), then the menu.</summary>
    static void StartOn(int year, int month, int day)
    {
        // Noon local time on the given day, fixed for the whole test.
        var utc = new DateTime(year, month, day, 12, 0, 0, DateTimeKind.Local).ToUniversalTime();
        GameServer.UtcNow = () => utc;
        Boot();
        // An empty Menu scene is enough for OpenNextSceneChapter and for the menu reload in the
        // HUD test.
        Host.RegisterScene("Menu", () => { });
    }

    /// <summary>A child object holding one component, as the prefab holds it.</summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    /// <summary>Sets serialized fields as the scene does.</summary>
    static T With<T>(T target, params (string field, object value)[] fields)
    {
        // Returns the target so calls chain; it also fills plain objects such as the slot entries
        // made by Activator.
        foreach (var (field, value) in fields) Host.Set(target, field, value);
        return target;
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // Two frames give the new scene's objects time to start and update before the assertions.
        Frames(2);
    }

    /// <summary>
    /// Looks the text up by child name, as Child names them.
    /// </summary>
    static string Text(Component screen, string child) => screen.transform.Find(child).GetComponent<TextMeshProUGUI>().text;

    #region Community rewards
    /// <summary>The community popup as its prefab holds it: gold for like, group, Instagram, Twitter, share; gems for 1, 5, 10, 20 friends.</summary>
    static UICommunityFollow Community()
    {
        var go = new GameObject("UICommunityFollow");
        go.SetActive(false);
        // Nine rewards: indices 0 to 4 are gold and 5 to 8 are gems, as the shown texts confirm
        // (100 with sprite 2, 40 with sprite 3).
        int[] rewards = { 100, 200, 300, 400, 500, 10, 20, 30, 40 };
        var popup = With(go.AddComponent<UICommunityFollow>(), ("rewards", rewards), ("txtNotify", Child<TextMeshProUGUI>(go, "Notify")),
            ("avatar", Child<RawImage>(go, "Avatar")), ("txtRewards", rewards.Select((r, i) => Child<TextMeshProUGUI>(go, "Reward" + i)).ToArray()),
            ("txtShareFB", Child<TextMeshProUGUI>(go, "ShareText")), ("btnShareFB", Child<Button>(go, "Share")),
            ("txtClaimFriends", Enumerable.Range(0, 4).Select(i => Child<TextMeshProUGUI>(go, "ClaimText" + i)).ToArray()),
            ("btnClaimFriends", Enumerable.Range(0, 4).Select(i => Child<Button>(go, "Claim" + i)).ToArray()));
        // The four social buttons are set under field names equal to their child names.
        foreach (var button in new[] { "btnLikeFanpage", "btnJoinOurGroup", "btnFollowInstagram", "btnFollowTwitter" }) Host.Set(popup, button, Child<Button>(go, button));
        go.SetActive(true);
        // Two frames after activation let the popup fill its texts before the test reads them.
        Frames(2);
        return popup;
    }

    [Fact]
    public void SocialActionsPayTheirGoldOnceAndOpenTheirPagesSignedOutButtonsAskToSignIn()
    {
        StartGame();
        var wallet = GameUnitWrapper.Instance;
        int gold = wallet.Money;
        var popup = Community();
        Assert.Equal(new[] { "100 <sprite=2>", "40 <sprite=3>" }, new[] { popup.txtRewards[0].text, popup.txtRewards[8].text });
        Assert.Equal("community_info_status_notLoginFB", popup.txtNotify.text);
        Assert.False(popup.avatar.gameObject.activeSelf);
        Assert.All(popup.txtClaimFriends.Append(popup.txtShareFB), t => Assert.Equal("key_login", t.text));

        // Each button is clicked twice; gold rises by 1000 only once (100+200+300+400), while
        // every page opens on both clicks.
        foreach (var button in new[] { popup.btnLikeFanpage, popup.btnJoinOurGroup, popup.btnFollowInstagram, popup.btnFollowTwitter }.SelectMany(b => new[] { b, b })) button.onClick.Invoke();
        Assert.Equal(gold + 100 + 200 + 300 + 400, wallet.Money);
        var social = SocialManager.Instance;
        Assert.Equal(new[] { social.urlFanpage, social.urlGroup, social.urlInstagram, social.urlTwitter }.SelectMany(u => new[] { u, u }), Application.openedURLs);
        Assert.Contains("Gold +400 community", GameServer.Find(AccountManager.Instance.Code).logs);
        // A friend claim while signed out signs in rather than paying.
        popup.btnClaimFriends[0].onClick.Invoke();
        Assert.True(FB.IsLoggedIn);
    }

    [Fact]
    public void SignedInTheScreenShowsTheProfileFriendMilestonesPayGemsOnceAndAShareOnce()
    {
        StartGame();
        var wallet = GameUnitWrapper.Instance;
        int gold = wallet.Money, gems = wallet.Gem;
        FB.friends.AddRange(new[] { "Ann", "Bo", "Cy", "Di", "Ed" });
        var popup = Community();

        // The first share press signs in; one frame later the popup shows the friend notice, the
        // avatar and the share label.
        popup.btnShareFB.onClick.Invoke();
        Frames(1);
        Assert.Equal("community_info_friend_count", popup.txtNotify.text);
        Assert.True(popup.avatar.gameObject.activeSelf && popup.avatar.texture != null);
        Assert.Equal(Environment.UserName, UserInfoHandler.Instance.UserInfo.name);
        Assert.Equal("key_share", popup.txtShareFB.text);

        // Each claim is pressed twice. With five friends only the 1- and 5-friend milestones pay,
        // 10 and 20 gems once each, and the gem animation spawns.
        foreach (var button in popup.btnClaimFriends.Concat(popup.btnClaimFriends)) button.onClick.Invoke();
        Assert.Equal(gems + 10 + 20, wallet.Gem);
        Assert.Equal(new[] { "key_done", "key_done", "key_claim", "key_claim" }, popup.txtClaimFriends.Select(t => t.text));
        Assert.Equal("ItemGem", AnimationSpawnItemUI.Instance.transform.GetChild(0).name);

        popup.btnShareFB.onClick.Invoke();
        // Two shares pay the 500 gold once, but both links are shared.
        popup.btnShareFB.onClick.Invoke();
        Assert.Equal(gold + 500, wallet.Money);
        Assert.Equal(2, FB.sharedLinks.Count);
    }
    #endregion

    #region Mode results
    /// <summary>A results screen as its scene holds it: counters, three milestone ticks and three reward slots.</summary>
    static T Results<T>() where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        var screen = go.AddComponent<T>();
        // Only fields the screen type declares publicly are set, so one builder serves both
        // screens.
        foreach (var field in new[] { "txtScore", "txtMoney", "txtTotalDestroy", "txtRing", "txtEnergy", "txtTitle" })
            if (typeof(T).GetField(field) != null) Host.Set(screen, field, Child<TextMeshProUGUI>(go, field));
        // The slot type is the screen's nested UIGroupSlotReward; three entries are made by
        // reflection, each wired with its icon, progress and amount texts.
        var slotType = typeof(T).GetNestedType("UIGroupSlotReward");
        var slots = Array.CreateInstance(slotType, 3);
        for (int i = 0; i < 3; i++)
            slots.SetValue(With(Activator.CreateInstance(slotType), ("iconSlotItemObject", Child<Image>(go, "icon" + i)),
                ("txtProgess", Child<TextMeshProUGUI>(go, "progress" + i)), ("txtAmountItem", Child<TextMeshProUGUI>(go, "amount" + i))), i);
        With(screen, ("imgMoney", Child<Image>(go, "imgMoney")), ("RingCollect", new GameObject("RingCollect")), ("uiGruopSlotRewards", slots),
            ("combatEnergyCollect", new GameObject("combatEnergyCollect")), ("tick", Enumerable.Range(0, 3).Select(i => new GameObject("tick" + i).transform).ToArray()));
        // Activated without running a frame; callers step the host before reading results.
        go.SetActive(true);
        return screen;
    }

    /// <summary>A mode level whose play state adds the kills' score; its manager keeps the result.</summary>
    static void PlayMode(string scene, params int[] kills)
    {
        // The level factory adds the play state, and each kill score is then added through its
        // Instance.
        Host.RegisterScene(scene, () => new GameObject("HUD").AddComponent<UIStatePlayInGame>());
        Load(scene);
        foreach (int score in kills) UIStatePlayInGame.Instance.AddScoreEnemy(score);
    }

    [Fact]
    public void BombardingResultsPayTheRewardsReachedAndTheMoneyCountUpAndReturnToTheMenu()
    {
        StartOn(2019, 5, 1);
        // Two kills of 120 make the score 240.
        PlayMode("Bombarding", 120, 120);
        var wallet = GameUnitWrapper.Instance;
        int gold = wallet.Money, gems = wallet.Gem;
        Host.Set(BombardingLevelManager.Instance, "numberOfBaseDestroyed", 12);
        GameStatistic.Instance.ring = 100;
        EndBombarding.money = 50;

        var screen = Results<EndBombarding>();
        Frames(1);
        // After one frame, 12 bases pass the first two of three milestones (progress 5 and 15
        // shown on the first and last), and the wallet gains 1000 gold and 10 gems beside the
        // run's 50.
        Assert.Equal(new[] { gold + 1000 + 50, gems + 10 }, new[] { wallet.Money, wallet.Gem });
        Assert.Equal("Building Destroyed: 12", Text(screen, "txtTotalDestroy"));
        Assert.Equal(new[] { true, true, false }, screen.tick.Select(t => t.gameObject.activeSelf));
        Assert.Equal(new[] { "1000", "5", "1", "15" }, new[] { "amount0", "progress0", "amount2", "progress2" }.Select(c => Text(screen, c)));
        // The collect event runs on this date, so the ring counter shows and the combat energy
        // counter hides.
        Assert.True(screen.RingCollect.activeSelf && !screen.combatEnergyCollect.activeSelf);

        Host.Run(1f);
        // Money counts up over time: after one second it is partway and the score is not yet
        // written; five more seconds show the final values.
        Assert.InRange(int.Parse(Text(screen, "txtMoney")), 1, 49);
        Assert.Null(Text(screen, "txtScore"));
        Host.Run(5f);
        Assert.Equal(new[] { "50", "240", "100" }, new[] { "txtMoney", "txtScore", "txtRing" }.Select(c => Text(screen, c)));
        Assert.Equal(240, FakeLeaderboardHandler.Instance.GetUserLeaderboardScore(LeaderboardKind.Bombarding).score);
        Assert.Contains("end bombarding", GameServer.Find(AccountManager.Instance.Code).logs);

        Time.timeScale = 0f;
        // Returning with timeScale at 0 restores it to 1, loads the menu and sets keyMenu to 1,
        // with a click sound.
        screen.OpenNextSceneChapter();
        Frames(1);
        Assert.Equal(("Menu", 1, 1f), (SceneManager.GetActiveScene().name, AutoNextMenu.keyMenu, Time.timeScale));
        Assert.Contains("UiSfx_Click", DarkTonic.MasterAudio.MasterAudio.playedSounds);
    }

    [Fact]
    public void ProtectResultsShowTheHealthKeptItsTitleAndTheCombatEnergy()
    {
        // The combat event runs on this date, so the energy result is shown.
        StartOn(2019, 3, 25);
        PlayMode("Protect", 80);
        var wallet = GameUnitWrapper.Instance;
        int gold = wallet.Money;
        ProtectionLevelManager.Instance.SetRemainHp(75);
        GameStatistic.Instance.combatEnergy = 20;
        EndProtect.money = 40;

        var screen = Results<EndProtect>();
        Host.Run(5f);
        Assert.Equal(new[] { "Supply Aircraft Health: 75%", "key_mission_complete" }, new[] { "txtTotalDestroy", "txtTitle" }.Select(c => Text(screen, c)));
        Assert.Equal(gold + 1000 + 40, wallet.Money);
        // 75% health passes the 30% and 60% marks but not 90%; the full 1000 gold is paid beside
        // the 40.
        Assert.Equal(new[] { "30%", "60%", "90%" }, Enumerable.Range(0, 3).Select(i => Text(screen, "progress" + i)));
        Assert.Equal(new[] { true, true, false }, screen.tick.Select(t => t.gameObject.activeSelf));
        Assert.Equal(new[] { "40", "80", "20" }, new[] { "txtMoney", "txtScore", "txtEnergy" }.Select(c => Text(screen, c)));

        // The escorted aircraft was lost: no reward, the ticks stay as the scene set them.
        ProtectionLevelManager.Instance.SetRemainHp(0);
        gold = wallet.Money;
        screen = Results<EndProtect>();
        Frames(1);
        Assert.Equal(new[] { "Supply Aircraft Health: 0%", "key_mission_fail" }, new[] { "txtTotalDestroy", "txtTitle" }.Select(c => Text(screen, c)));
        // With the aircraft lost, only the run money is added and the title reads fail.
        Assert.Equal(gold + 40, wallet.Money);
        Assert.True(screen.tick.All(t => t.gameObject.activeSelf));

        (Time.timeScale, AutoNextMenu.keyMenu) = (0f, 3);
        screen.OpenNextSceneChapter();
        Frames(1);
        Assert.Equal(("Menu", 1, 1f), (SceneManager.GetActiveScene().name, AutoNextMenu.keyMenu, Time.timeScale));
    }
    #endregion

    #region HUD counters
    /// <summary>
    /// Set by the level factory each time a registered level loads, so they point at the latest
    /// scene's counters.
    /// </summary>
    TextMeshProUGUI gold, gem, rings, energy;

    /// <summary>A level scene's HUD: the play state and the three counters (gold and gem labels hidden until they change).</summary>
    void RegisterLevel(string scene)
    {
        Host.RegisterScene(scene, () =>
        {
            var hud = new GameObject("HUD");
            // The HUD stays inactive until all three counters are wired.
            hud.SetActive(false);
            hud.AddComponent<UIStatePlayInGame>();
            (gold, gem, rings, energy) = (Child<TextMeshProUGUI>(hud, "Gold"), Child<TextMeshProUGUI>(hud, "Gem"), Child<TextMeshProUGUI>(hud, "Ring"), Child<TextMeshProUGUI>(hud, "Energy"));
            gold.gameObject.SetActive(false);
            gem.gameObject.SetActive(false);
            With(hud.AddComponent<NumberMoney>(), ("txtNumberGold", gold), ("txtNumberGem", gem));
            With(hud.AddComponent<NumberRing>(), ("txtNumberRing", rings), ("imgRing", Child<Image>(rings.gameObject, "Icon")));
            With(hud.AddComponent<NumberCombatEnergy>(), ("txtNumberCombatEnergy", energy), ("imgCombatEnergy", Child<Image>(energy.gameObject, "Icon")));
            hud.SetActive(true);
        });
    }

    /// <summary>
    /// A counter counts as shown when both its label and its icon child are active.
    /// </summary>
    static bool Shown(TextMeshProUGUI counter) => counter.gameObject.activeSelf && counter.transform.GetChild(0).gameObject.activeSelf;

    [Fact]
    public void HudCountersShowByEventAndLevelAndFollowTheRunCounters()
    {
        StartOn(2019, 5, 1);
        RegisterLevel("Level2");
        Load("Level2");
        // Level 2 shows neither rings nor energy.
        Assert.False(rings.gameObject.activeSelf || energy.gameObject.activeSelf);

        // Four completed normal easy levels make Level5 show the ring counter while the collect
        // event runs.
        for (int i = 0; i < 4; i++) CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
        RegisterLevel("Level5");
        Load("Level5");
        Assert.True(Shown(rings));
        Assert.False(energy.gameObject.activeSelf || gold.gameObject.activeSelf);
        GameStatistic.Instance.money += 30;
        GameStatistic.Instance.ring += 4;
        GameStatistic.Instance.combatEnergy += 2;
        Frames(1);
        // Changes to the run counters appear after one frame; the gold label shows once money
        // changes, while the gem label stays hidden.
        Assert.Equal(new[] { "30", "4", "2" }, new[] { gold.text, rings.text, energy.text });
        Assert.True(gold.gameObject.activeSelf && !gem.gameObject.activeSelf);

        // In the combat event the energy counter shows instead, in levels only.
        GameServer.UtcNow = () => new DateTime(2019, 3, 25, 12, 0, 0, DateTimeKind.Utc);
        // Loading the menu and then the level rebuilds the HUD under the combat-event clock; the
        // energy counter shows and rings hide.
        Load("Menu");
        Load("Level5");
        Assert.True(Shown(energy) && !rings.gameObject.activeSelf);
        RegisterLevel("TryEquipment_mapbien");
        Load("TryEquipment_mapbien");
        Assert.False(energy.gameObject.activeSelf);
    }
    #endregion

    [Fact]
    public void VrCursorFollowsTheMouseAndReportsEnterSubmitAndExit()
    {
        var cursor = new GameObject("Cursor");
        cursor.transform.position = new Vector3(0f, 0f, 2f);
        var vr = cursor.AddComponent<VRCursor>();
        // Both asserted cursor positions fit screen x times xSens and screen y times ySens less
        // one: (300, 500) gives (3, 4), the button's place, and (0, 0) gives (0, -1).
        vr.xSens = vr.ySens = 0.01f;
        // A small trigger sphere lets the cursor touch the button's collider.
        With(cursor.AddComponent<SphereCollider>(), ("isTrigger", true), ("radius", 0.1f));
        var button = new GameObject("Button");
        button.transform.position = new Vector3(3f, 4f, 2f);
        button.AddComponent<BoxCollider>();

        Host.Tap(new Vector2(300f, 500f));
        Frames(2);
        Assert.Equal(new Vector3(3f, 4f, 2f), VRInputModule.cursorPosition);
        Host.Tap(new Vector2(300f, 500f));
        Frames(2);
        // The first tap over the button yields Enter, and the second yields Submit.
        Assert.Equal(new[] { "Enter", "Submit" }, VRInputModule.pointerEvents.Select(e => e.Key));

        Host.Tap(new Vector2(0f, 0f));
        Frames(2);
        Assert.Equal(new Vector3(0f, -1f, 2f), cursor.transform.position);
        // Moving away yields Exit, and every event names the button.
        Assert.Equal("Exit", VRInputModule.pointerEvents.Last().Key);
        Assert.All(VRInputModule.pointerEvents, e => Assert.Same(button, e.Value));
    }
}
