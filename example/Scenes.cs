// What the game's scenes hold, built in code as the scene files and their prefabs would have them: the first scene, the
// menu and one campaign level. Each piece is the game's own script; only the objects, their fields and places are set here.
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using ScrollSnapExtension;
using SkyGameKit;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static EnemyBehavior;
using Unit = SkyGameKit.EnemySettings.ActionUnit;

/// <summary>What one played level holds that the start reads back, and what its listeners heard.</summary>
public class LevelRun
{
    /// <summary>
    /// Read for the level's state, its alive enemies and the wave components under it.
    /// </summary>
    public LevelManager level;
    public UIStatePlayInGame play;
    public PlayerHealth player;
    public GunWingmanXF85 wingman;
    public ScrollWave scroll;
    public TextMeshProUGUI goldLabel;
    /// <summary>
    /// Every turn made by Turn for this level, in build order; Spawned sums over them.
    /// </summary>
    public List<TurnManager> turns = new List<TurnManager>();
    /// <summary>
    /// Lines added by the listeners attached at the end of BuildLevel and by the start's device
    /// press, each prefixed with the seconds since the level loaded.
    /// </summary>
    public List<string> events = new List<string>();
    /// <summary>
    /// Changed only by those listeners: hpLost and hpHealed add up the size of each HP change, and
    /// moneyChanges counts the money change events.
    /// </summary>
    public int hpLost, hpHealed, moneyChanges;

    /// <summary>
    /// Sums each turn's EnemyList count at the moment of reading; the level built here has three
    /// turns, so it adds three lists.
    /// </summary>
    public int Spawned => turns.Sum(t => t.EnemyList.Count);
}

public static class Scenes
{
    /// <summary>
    /// The one name used both to register the level's builder and to load the level.
    /// </summary>
    public const string LevelScene = "Level_1";

    /// <summary>The level built by the last load of LevelScene.</summary>
    public static LevelRun Level;

    /// <summary>The scenes the game loads by name: the intro (its contents are not built), the menu and one campaign level.</summary>
    public static void Register()
    {
        // An empty builder: loading the intro gives a scene with nothing built in it.
        Host.RegisterScene(GameDataInfo.SCENE_NAME_INTRO, () => { });
        Host.RegisterScene(GameDataInfo.SCENE_NAME_MENU, () => BuildMenu());
        // Each load of the level replaces Level with the run just built, so the start must read it
        // after the load has happened.
        Host.RegisterScene(LevelScene, () => Level = BuildLevel());
    }

    /// <summary>
    /// An object made inactive keeps its components from waking while their fields are filled, and
    /// the caller activates it afterwards; passing false to SetParent keeps the new object's local
    /// values instead of adjusting them to hold its world place.
    /// </summary>
    static GameObject Obj(string name, Component parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Tags the object and adds a trigger collider of type T; callers then set its size or radius
    /// on the returned collider.
    /// </summary>
    static T Trigger<T>(GameObject go, string tag) where T : Collider2D
    {
        go.tag = tag;
        var collider = go.AddComponent<T>();
        collider.isTrigger = true;
        return collider;
    }

    /// <summary>
    /// Adding a RectTransform to a fresh object replaces its plain Transform, so every node made
    /// here gets rect layout; Add and Btn each put one component on such a node.
    /// </summary>
    static RectTransform Node(Transform parent, string name) { var rect = new GameObject(name).AddComponent<RectTransform>(); rect.SetParent(parent, false); return rect; }
    static T Add<T>(Transform parent, string name) where T : Component => Node(parent, name).gameObject.AddComponent<T>();
    static Button Btn(Transform parent, string name = "Button") => Add<Button>(parent, name);

    /// <summary>The first scene: one object holding GameInit, whose data set is the asset the scene references.</summary>
    public static GameInit BuildFirstScene()
    {
        var holder = new GameObject("GameInit");
        // The holder stays inactive until GameInit is given its data set, so GameInit wakes only
        // on the activation below, with that field already filled.
        holder.SetActive(false);
        var gameInit = holder.AddComponent<GameInit>();
        Host.Set(gameInit, "set", Resources.Load<SerializableSet>("SerializableSet"));
        holder.SetActive(true);
        return gameInit;
    }

    /// <summary>The first scene's loader: DelayCreateInitObjects makes the GameMasterController prefab (kept across
    /// scenes), which makes the handler prefabs under it; then the loader loads the intro or the menu.</summary>
    public static void BuildBoot()
    {
        // Inactive, so none of the objects under it wake; they serve only as templates for the
        // game to copy.
        var prefabs = Obj("Prefabs", null, false);
        UnityEngine.Object.DontDestroyOnLoad(prefabs);   // prefabs are assets: no scene load removes them
        // Twelve handler templates, one component per object, each named after its type and handed
        // to the controller in this order.
        var handlers = new[] { typeof(GameStatistic), typeof(GameUnitWrapper), typeof(UserInfoHandler), typeof(AircraftHandler), typeof(WingmanHandler), typeof(DeviceHandler),
            typeof(SlotHandler), typeof(BoostHandler), typeof(ShopHandler), typeof(CombatEventManager), typeof(XmasEventManager), typeof(FakeLeaderboardHandler) }
            .Select(type => { var prefab = Obj(type.Name, prefabs.transform); prefab.AddComponent(type); return prefab; }).ToArray();
        // The controller template sits under the same inactive holder, so it too acts only in the
        // copy the loader makes.
        var master = Obj("GameMasterController", prefabs.transform);
        master.AddComponent<DonotDestroyOnLoad>();
        Host.Set(master.AddComponent<GameMasterController>(), "prefabHandlers", handlers);
        // The loader is given its one prefab while inactive and woken at the end, which starts the
        // boot.
        var loader = Obj("DelayCreateInitObjects", null, false);
        Host.Set(loader.AddComponent<DelayCreateInitObjects>(), "prefabs", new[] { master });
        loader.SetActive(true);
    }

    /// <summary>The menu scene: a 1080×1920 canvas with the ZUI menus (main menu with the five-page scroll view starting
    /// on page 2, profile, chapter select, slot upgrade), the quit popup, the border lights and the menu manager, whose
    /// page prefabs wait under an inactive holder.</summary>
    public static UIMenuManager BuildMenu(bool turnOnTutorial = true)
    {
        // A parentless UI node serves as the canvas root, with its 1080 by 1920 size set directly.
        var canvas = Node(null, "Canvas");
        canvas.sizeDelta = new Vector2(1080f, 1920f);
        var zui = new GameObject("ZUIManager").AddComponent<ZUIManager>();
        var main = Add<Menu>(canvas, "MainMenu");
        // The order matters: the main menu comes first for the loop below, and indexes 2 and 3 are
        // later handed to the menu manager as the chapter select and upgrade roots.
        zui.AllMenus = new List<Menu> { main, Add<Menu>(canvas, "UIProfile"), Add<Menu>(canvas, "UISelectChapterManager"), Add<Menu>(canvas, "UISlotUpgrade") };
        // Every menu except the main one starts hidden and leads back to the main menu.
        foreach (var other in zui.AllMenus.Skip(1))
        {
            other.PreviousMenu = main;
            other.gameObject.SetActive(false);
        }
        var scroll = Add<ScrollSnapMenu>(main.transform, "ScrollMenu");
        // Page 2 is the aircraft field page, because pages[2] becomes that page's root below.
        scroll.startingIndex = 2;
        var content = Node(scroll.transform, "Content");
        content.gameObject.AddComponent<GridLayoutGroup>();
        // The ScrollRect on the scroll object scrolls Content, and the manager is handed this same
        // ScrollRect.
        scroll.GetComponent<ScrollRect>().content = content;
        var pages = Enumerable.Range(0, 5).Select(i => Node(content, "Page" + i)).ToArray();

        // Nothing under this inactive holder wakes; the manager is given these objects as its page
        // prefabs.
        var prefabs = Node(null, "Prefabs");
        prefabs.gameObject.SetActive(false);
        // turnOnTutorial comes from the caller and defaults to on, which is what Register's
        // builder uses.
        var tutorial = Add<TutorialSystem>(prefabs, "UITutorialSystem");
        (tutorial.turnOnTutorial, tutorial.panelTutorial) = (turnOnTutorial, Node(tutorial.transform, "Panel").gameObject);
        var field = Add<AircraftField>(prefabs, "UIAircraftField");
        field.slotFields = new[] { Add<SlotField>(field.transform, "Slot0"), Add<SlotField>(field.transform, "Slot1") };
        foreach (var slot in field.slotFields) slot.btnSelectSlot = Btn(slot.transform);
        field.btnPlayGame = Btn(field.transform, "Play");
        var upgrade = Add<UISlotUpgrade>(prefabs, "UISlotUpgrade");
        // Three upgrade tab buttons, named Tab0 to Tab2.
        upgrade.btnOpenTabUpgrades = Enumerable.Range(0, 3).Select(i => Btn(upgrade.transform, "Tab" + i)).ToArray();
        (upgrade.btnCloseUpgrade, upgrade.btnOpenShopMoney) = (Btn(upgrade.transform, "Close"), Btn(upgrade.transform, "ShopMoney"));
        (upgrade.uiSelectAircraftManager = Add<UISelectAircraftManager>(upgrade.transform, "Aircrafts")).btnUseAircraft = Btn(upgrade.transform);
        (upgrade.uiSelectWingmanManager = Add<UISelectWingmanManager>(upgrade.transform, "Wingmen")).btnUseWingman = Btn(upgrade.transform);
        (upgrade.uiSelectDeviceManager = Add<UISelectDeviceManager>(upgrade.transform, "Devices")).btnUseDevice = Btn(upgrade.transform);
        var chapters = Add<UIChapterManager>(prefabs, "UIChapterManager");
        (chapters.btnCloseSelectChapter, chapters.groupButtonNavUIChapterManager) = (Btn(chapters.transform, "Close"), Node(chapters.transform, "Nav"));
        var chapter = Add<ItemChapter>(chapters.transform, "Chapter1");
        // One chapter with four level selectors, each holding its own button.
        chapter.uiSelectLevels = Enumerable.Range(0, 4).Select(i => Add<UISelectLevel>(chapter.transform, "Level" + i)).ToArray();
        foreach (var level in chapter.uiSelectLevels) level.btnSelectLevel = Btn(level.transform);
        chapters.itemChapters = new[] { chapter };
        var news = Add<UINotifyNews>(prefabs, "UINotifyNews");
        (news.popupNewsToDay = Add<Popup>(news.transform, "PopupNews")).gameObject.SetActive(false);
        var offers = Add<UIOfferManager>(prefabs, "UIOfferManager");
        (offers.backgroundPurchaseCompletes, offers.boxItemPurchaseCompletes) = (new RectTransform[0], new UIOfferManager.BoxItemPurchaseComplete[0]);

        // The manager's object stays inactive while every field below is set, and is woken at the
        // end so it wakes with all of them filled.
        var go = Node(canvas, "UIMenuManager").gameObject;
        go.SetActive(false);
        // Scroll pages 0, 1, 2 and 4 become the shop, quest, aircraft field and event roots, and
        // page 3 gets no role; the RectTransform casts hold because Node and Add put one on every
        // object they make.
        var menu = go.AddComponent<UIMenuManager>();
        (menu.canvasRoot, menu.scrollRectMenu, menu.scrollSnap) = (canvas, scroll.GetComponent<ScrollRect>(), scroll);
        (menu.rootParentUIShop, menu.rootParentUIQuest, menu.rootParentUIAircraftField, menu.rootParentUIEvent) = (pages[0], pages[1], pages[2], pages[4]);
        (menu.rootParentUISelectChapter, menu.rootParentUIUpgrade) = ((RectTransform)zui.AllMenus[2].transform, (RectTransform)zui.AllMenus[3].transform);
        (menu.rootParentUINotifyNews, menu.rootParentHUD) = (canvas, Node(canvas, "HUD"));
        (menu.uiTutorialSystemObject, menu.UINotificationManagerObject, menu.uiProfiler) = ((RectTransform)tutorial.transform, Node(prefabs, "UINotificationManager"), Node(prefabs, "UIProfiler"));
        (menu.uiAircraftField, menu.uiShop, menu.uiQuestManager, menu.uiEventManager) = ((RectTransform)field.transform, Node(prefabs, "UIShop"), Node(prefabs, "UIQuest"), Node(prefabs, "UIEvent"));
        (menu.uiUpgrade, menu.uiChapterManager, menu.uiNotifyNews) = ((RectTransform)upgrade.transform, (RectTransform)chapters.transform, (RectTransform)news.transform);
        menu.UIAnimationSpawnItemUIObject = (RectTransform)Add<AnimationSpawnItemUI>(prefabs, "UIAnimationSpawnItemUI").transform;
        menu.UIOfferManagerObject = (RectTransform)offers.transform;
        (menu.popupQuitGame = Add<Popup>(canvas, "PopupQuitGame")).gameObject.SetActive(false);
        (menu.hideObject1, menu.hideObject2) = (Node(canvas, "Hide1").gameObject, Node(canvas, "Hide2").gameObject);
        (menu.borderLightAircraftFieldLeft, menu.borderLightAircraftFieldRight) = (Add<Animator>(canvas, "LightLeft"), Add<Animator>(canvas, "LightRight"));
        (menu.masterAudioMenu, menu.playlistMenu) = (Node(prefabs, "MasterAudio_Menu").gameObject, Node(prefabs, "PlaylistController_Menu").gameObject);
        // Waking the manager here is the last step of the menu build.
        go.SetActive(true);
        return menu;
    }

    /// <summary>A bullet prefab: the library's bullet, a trigger box and the game's bullet script with its hit effect.</summary>
    static GameObject Bullet(Component prefabs, string name, string tag, GameObject hit)
    {
        // Made under the inactive prefabs holder, so a bullet acts only in its copies.
        var bullet = Obj(name, prefabs);
        bullet.AddComponent<UbhBullet>();
        // A 0.15 by 0.3 trigger box carrying the given tag, which tells the two kinds of bullet
        // apart: EnemyBullet for the enemy's shots and PlayerBullet for the player's.
        Trigger<BoxCollider2D>(bullet, tag).size = new Vector2(0.15f, 0.3f);
        bullet.AddComponent<BulletBehavior>().explosionPrefab = hit;
        return bullet;
    }

    /// <summary>A gun: a shot controller whose one fan of ways bullets leaves every afterDelay seconds.</summary>
    static UbhShotCtrl Gun(Component parent, GameObject bullet, int ways, float angle, float speed, float afterDelay, bool autoStart)
    {
        var gun = Obj("Gun", parent).AddComponent<UbhShotCtrl>();
        // The between-angle is fixed at 8 for every gun; only the way count, centre angle and
        // speed differ from gun to gun.
        var shot = gun.gameObject.AddComponent<UbhNwayShot>();
        (shot.m_bulletPrefab, shot.m_wayNum, shot.m_centerAngle, shot.m_betweenAngle, shot.m_bulletSpeed) = (bullet, ways, angle, 8f, speed);
        // One shot entry with afterDelay as its delay; autoStart decides whether the gun begins on
        // its own.
        gun.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = shot, m_afterDelay = afterDelay });
        gun.m_autoStart = autoStart;
        return gun;
    }

    /// <summary>A turn of type T under the wave at position, spawning prefab: it flies the path and starts firing half a second in.</summary>
    static T Turn<T>(LevelRun run, Component wave, Vector2 position, BaseEnemy prefab, SWS.PathManager path) where T : TurnManager
    {
        // Every turn gets timeToBegin 0.5 and spawns the given enemy template.
        var turn = Obj(typeof(T).Name, wave).AddComponent<T>();
        (turn.transform.position, turn.enemyPrefab, turn.timeToBegin) = (position, prefab, 0.5f);
        // The started unit passes the path and 1.5 to SetBaseMovementPath; the afterSecond unit,
        // with param 0.5, names ShotBullet, and the enemy gun relies on that call because it is
        // not set to start by itself.
        turn.settings.units.Add(new Unit("started", "SetBaseMovementPath", path, 1.5f));
        turn.settings.units.Add(new Unit("afterSecond", "ShotBullet") { param = 0.5f });
        // Recorded so that Spawned counts this turn's enemies.
        run.turns.Add(turn);
        return turn;
    }

    /// <summary>
    /// A campaign level scene: the camera (view x ±2.8, y ±5), the four pools, the play state, the dead zone round the
    /// view, the LevelManager with two sequence waves of "Plane" enemies (EnemyEx, 2 coins each) flying a path down the
    /// screen and firing, the background (DecorationManager, a scroll wave of clouds), the player's P-26 at (0, -4) with
    /// its guns firing by themselves, its item magnet, an XF-85 wingman and a B-52 device, and the HUD's gold and gem counters.
    /// </summary>
    public static LevelRun BuildLevel()
    {
        var run = new LevelRun();
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // Ten units back on z, facing the plane at z 0 where the level's objects are placed.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // The four pools are created anew with every build of the level.
        foreach (string pool in new[] { "EnemyPool", "ExplosionPool", "PathPool", "ItemPool" }) PoolManager.Pools.Create(pool);
        run.play = new GameObject("UIStatePlayInGame").AddComponent<UIStatePlayInGame>();
        var deadZone = Obj("DeadZone", null, false);
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        deadZone.layer = 2;
        // An 8 by 15 box around a 5.6 by 10 view: it reaches 1.2 past each side and 2.5 past the
        // top and bottom.
        Trigger<BoxCollider2D>(deadZone, "DeadZone").size = new Vector2(8f, 15f);
        deadZone.AddComponent<DeadZone>();
        deadZone.SetActive(true);

        // Templates again: the coin, enemy, bullets, hit effect and bomber under this holder never
        // wake on their own.
        var prefabs = Obj("Prefabs", null, false);
        var hit = Obj("Hit", prefabs.transform);
        // The coin is money worth 10, with normalSpeed 2, hitPlayerSpeed 8 and a straight 0-to-1
        // curve.
        var coin = Obj("Coin", prefabs.transform).AddComponent<Money>();
        coin.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
        (coin.kind, coin.value, coin.curve, coin.normalSpeed, coin.hitPlayerSpeed) = (GameStatistic.ItemKind.Money, 10, AnimationCurve.Linear(0f, 0f, 1f, 1f), 2f, 8f);
        var enemy = Obj("Plane", prefabs.transform).AddComponent<EnemyEx>();
        // The enemy's hit box is a child tagged Enemy, whose EnemyHitDame points back at the enemy
        // it belongs to.
        var box = Obj("Box", enemy);
        Trigger<BoxCollider2D>(box, "Enemy").size = new Vector2(0.8f, 0.8f);
        box.AddComponent<EnemyHitDame>().enemyBehavior = enemy;
        // One way at angle 180, speed 4, every 1.5 seconds, and not self-starting; the turn's
        // ShotBullet unit is what sets it going.
        var enemyGun = Gun(enemy, Bullet(prefabs.transform, "EnemyBullet", "EnemyBullet", hit), 1, 180f, 4f, 1.5f, false);
        // The power entry ties the Plane chapter id to this same gun.
        enemy.powerEnemyEditor = new PowerEnemyEditor { IDEnemyChapter = "Plane", damageEnemyEditors = new[] { new DamageEnemyEditor { ubhShotCtrl = enemyGun } } };
        (enemy.id, enemy.score, enemy.dieExplosion, enemy.boxEnemy, enemy.ubhShotCtrl, enemy.money) = ("Plane", 100, hit, box, enemyGun, new[] { coin.gameObject });

        // Four waypoints placed relative to the path object, lowering y by 4, 5 and 5 while x
        // swings right, left and back to 0.
        var path = Obj("Path Down").AddComponent<SWS.PathManager>();
        foreach (var point in new[] { Vector2.zero, new Vector2(0.8f, -4f), new Vector2(-0.8f, -9f), new Vector2(0f, -14f) })
            Obj("Waypoint", path).transform.localPosition = point;
        run.level = new GameObject("LevelManager").AddComponent<LevelManager>();
        var wave1 = Obj("Wave 1", run.level).AddComponent<SequenceWave>();
        // Wave 1 is one position-spawning turn at (0, 6) with three offsets: left, centre raised
        // by 0.6, and right.
        Turn<SpawnByPosition>(run, wave1, new Vector2(0f, 6f), enemy, path).position.AddRange(new[] { new Vector2(-1.5f, 0f), new Vector2(0f, 0.6f), new Vector2(1.5f, 0f) });
        var wave2 = Obj("Wave 2", run.level).AddComponent<SequenceWave>();
        // Wave 2 has two number-spawning turns at x -1 and 1, each with number 6 and
        // timeToNextEnemy 5; together with wave 1's turn, run.turns ends up with three entries.
        foreach (float x in new[] { -1f, 1f })
        {
            var turn = Turn<SpawnByNumber>(run, wave2, new Vector2(x, 6f), enemy, path);
            (turn.number, turn.timeToNextEnemy) = (6, 5f);
        }

        // The decoration manager is given empty parallax arrays and speed 1 before it wakes.
        var decoration = Obj("DecorationManager", null, false).AddComponent<DecorationManager>();
        (decoration.parallaxDynamics, decoration.freeParallaxIdles, decoration.speed) = (new DecorationManager.ParallaxDynamic[0], new FreeParallax[0], 1f);
        decoration.gameObject.SetActive(true);
        // The scroll wave sits at y 7, two units above the top of the view, with a Clouds child as
        // its decoration object.
        run.scroll = Obj("Scroll Wave", null, false).AddComponent<ScrollWave>();
        (run.scroll.transform.position, run.scroll.decorationObject) = (new Vector3(0f, 7f), Obj("Clouds", run.scroll));
        run.scroll.gameObject.SetActive(true);

        // Stays inactive until every component and field below is in place; it is activated at the
        // end of this block.
        var player = Obj("Player", null, false);
        (player.tag, player.transform.position) = ("Player", new Vector3(0f, -4f));
        player.AddComponent<PlayerStats>().kind = AircraftKind.BoeingP26Peashooter;
        var guns = player.AddComponent<PlayerShotManager>();
        var playerBullet = Bullet(prefabs.transform, "PlayerBullet", "PlayerBullet", hit);
        // Three gun slots: only rank 1 is active at the start, firing three ways every 0.3 s at
        // speed 10; the power-up slot (seven ways every 0.15 s) and the skill slot (nine ways
        // every 0.1 s at speed 12) wait inactive.
        var slots = new[] { Obj("GunRank1", guns), Obj("GunPowerUp", guns, false), Obj("GunSkill", guns, false) };
        guns.totalGunPlayer = slots;
        guns.ubhShotCtrls = new[] { Gun(slots[0].transform, playerBullet, 3, 0f, 10f, 0.3f, true) };
        guns.ubhShotCtrlsPowerUp = new[] { Gun(slots[1].transform, playerBullet, 7, 0f, 10f, 0.15f, true) };
        guns.ubhShotCtrlsSkill = new[] { Gun(slots[2].transform, playerBullet, 9, 0f, 12f, 0.1f, true) };
        (guns.ubhShotCtrls_2, guns.ubhShotCtrls_3, guns.GunPlayer) = (new UbhShotCtrl[0], new UbhShotCtrl[0], new GameObject[0]);
        run.player = player.AddComponent<PlayerHealth>();
        run.player.maxHP = 1000;
        player.AddComponent<PlayerController>();
        // The player's body is a 0.4 trigger circle, while the item magnet below is three times
        // wider at 1.2.
        Trigger<CircleCollider2D>(player, "Player").radius = 0.4f;
        player.AddComponent<PlayerCollectItem>().playerShotManager = guns;
        var magnet = Obj("ItemCheck", player.transform);
        magnet.layer = 2;
        Trigger<CircleCollider2D>(magnet, "ItemCheck").radius = 1.2f;
        run.wingman = Obj("Wingman", player.transform).AddComponent<GunWingmanXF85>();
        // As a child of the player, the wingman keeps this place relative to it: 1.6 to the left
        // and 0.8 up.
        run.wingman.transform.localPosition = new Vector3(-1.6f, 0.8f);
        // wingmanKind is set by name through Host.Set.
        Host.Set(run.wingman, "wingmanKind", WingmanKind.XF85Goblin);
        (run.wingman.Gun, run.wingman.laser) = (Obj("Beam", run.wingman), run.wingman.gameObject.AddComponent<ReflectiveLaser>());
        // The B-52 template has one inactive blast object and one position, its own transform; the
        // device under the player holds this template.
        var bomber = Obj("B52", prefabs.transform).AddComponent<ExploseB52>();
        (bomber.explose, bomber.pos) = (new[] { Obj("Blast", bomber, false) }, new[] { bomber.transform });
        Obj("Device", player.transform).AddComponent<DeviceB52>().exploseB52 = bomber.gameObject;
        // SpawnPlayer is given the player's health component.
        new GameObject("SpawnPlayer").AddComponent<SpawnPlayer>().player = run.player;
        player.SetActive(true);

        // The HUD stays inactive while its gold and gem labels are set by name, so it wakes with
        // both in place.
        var hud = Obj("HUD", null, false).AddComponent<NumberMoney>();
        run.goldLabel = Obj("Gold", hud, false).AddComponent<TextMeshProUGUI>();
        Host.Set(hud, "txtNumberGold", run.goldLabel);
        Host.Set(hud, "txtNumberGem", Obj("Gem", hud, false).AddComponent<TextMeshProUGUI>());
        hud.gameObject.SetActive(true);

        // Event lines begin with the seconds since the level loaded, five characters wide with one
        // decimal, as in "  3.5s  Wave 1 started".
        run.level.OnNextSequenceWave += wave => run.events.Add($"{Time.timeSinceLevelLoad,5:0.0}s  {wave.name} started");
        run.level.OnStateChange += () => run.events.Add($"{Time.timeSinceLevelLoad,5:0.0}s  level {run.level.State}");
        run.play.OnChangeMoney += () => run.moneyChanges++;
        // A change of -50 adds 50 to hpLost; a change of zero goes to hpHealed and adds nothing.
        run.player.onCurrentHPChange += change => { if (change < 0) run.hpLost -= change; else run.hpHealed += change; };
        return run;
    }
}
