// The start: does the host's part for the game. It points the save folder at a folder of its own (unless the
// environment names one), builds what the game's scenes hold, runs frames and prints what came up: the boot, the
// menu, one campaign level played by the game's own scripts with no input, and the way back to the menu.
using System;
using System.IO;
using System.Linq;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// One frame at 60 frames a second; each Host.Step below advances the game by this much, so 600
    /// steps are ten seconds of game time.
    /// </summary>
    const float Frame = 1f / 60f;

    public static void Main(string[] args)
    {
        // The save folder is named before Host.Reset and before any game script runs, and only
        // when the environment leaves the variable unset or empty; the default folder sits beside
        // the program.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(Application.DataPathVariable)))
            Environment.SetEnvironmentVariable(Application.DataPathVariable, Path.Combine(AppContext.BaseDirectory, "PersistentData"));
        Host.Reset();
        // Scenes are registered before the boot, since the first scene's loader goes on to load
        // the intro or the menu by name.
        Scenes.Register();
        // Read before the first scene is built, so it reports whether the folder already held this
        // key when the run began.
        bool firstStart = !SaveLoadHandler.Exist("TimeFirstOpenGame");
        Scenes.BuildFirstScene();
        Scenes.BuildBoot();
        // Steps frame by frame until the boot reaches the menu or the intro, stopping after 600
        // frames at most, then runs one more second in whatever scene is active.
        for (int i = 0; i < 600 && SceneManager.GetActiveScene().name != GameDataInfo.SCENE_NAME_MENU && SceneManager.GetActiveScene().name != GameDataInfo.SCENE_NAME_INTRO; i++) Host.Step(Frame);
        Host.Run(1f);

        var wallet = GameUnitWrapper.Instance;
        Console.WriteLine("Save folder: " + Application.persistentDataPath + (firstStart ? " (first start)" : " (saved game)"));
        Console.WriteLine("Boot: frame rate " + Application.targetFrameRate + ", vSync " + QualitySettings.vSyncCount + ", Unity logging " + (Debug.unityLogger.logEnabled ? "on" : "off")
            + "; GameMasterController made " + UnityEngine.Object.FindObjectOfType<GameMasterController>().transform.childCount + " handlers; scene now " + SceneManager.GetActiveScene().name);
        // Finds every type in the game's assembly whose name ends in Sheet and calls its static
        // parameterless GetDictionary, whose result must be an ICollection, to print the row
        // counts sorted by type name.
        Console.WriteLine("  sheets filled from the data file (rows): " + string.Join(", ", typeof(GameInit).Assembly.GetTypes().Where(t => t.Name.EndsWith("Sheet")).OrderBy(t => t.Name)
            .Select(t => t.Name + " " + ((System.Collections.ICollection)t.GetMethod("GetDictionary").Invoke(null, null)).Count)));
        Console.WriteLine("  wallet: money " + wallet.Money + ", gem " + wallet.Gem + ", energy " + wallet.Energy + "; pilot rank " + UserInfoHandler.Instance.UserInfo.pilotRank
            + "; campaign levels unlocked " + CampainLevelManager.Instance.GetCampainChapter(0).NumberOfUnlockedLevel());
        PrintMenu();

        LoadingManager.Instance.LoadingSceneWithAnimation(Scenes.LevelScene);
        // One frame is stepped before Scenes.Level is read, since that field is assigned by the
        // level scene's builder when the load takes place.
        Host.Step(Frame);
        var run = Scenes.Level;
        float start = Time.time;
        bool pressed = false;
        // Plays until the level leaves the Playing state or 60 seconds of game time have passed
        // since the load began.
        while (run.level.State == LevelState.Playing && Time.time - start < 60f)
        {
            // The device is pressed once: on the first frame past timeRemainButtonDevice seconds
            // that also has an enemy alive; with a value of 3 and no enemy until 4 s, the press
            // comes at 4 s.
            if (!pressed && Time.time - start > run.play.timeRemainButtonDevice && run.level.AliveEnemy.Count > 0)
            {
                run.events.Add($"{Time.timeSinceLevelLoad,5:0.0}s  B-52 device pressed ({run.level.AliveEnemy.Count} enemies alive)");
                run.play.OnClickDevice();
                pressed = true;
            }
            Host.Step(Frame);
        }
        var statistic = GameStatistic.Instance;
        // Enemies neither killed nor alive are reported as flown off: 15 spawned, 9 killed and 2
        // alive give 4.
        int killed = statistic.enemyAircraftKilledNumber, spawned = run.Spawned, alive = run.level.AliveEnemy.Count;
        Console.WriteLine($"Level {Scenes.LevelScene}: {Time.time - start:0.0} s of play");
        run.events.ForEach(e => Console.WriteLine("  " + e));
        Console.WriteLine($"  waves started {run.level.GetComponentsInChildren<SequenceWave>().Count(w => w.State != WaveState.NotStarted)}, ended {run.level.GetComponentsInChildren<SequenceWave>().Count(w => w.State == WaveState.Ended)}; scroll wave {run.scroll.State}");
        Console.WriteLine($"  enemies spawned {spawned}, killed by the player {killed}, flown off screen {spawned - killed - alive}, alive {alive}");
        Console.WriteLine($"  player HP {run.player.CurrentHP}/{run.player.maxHP} (lost {run.hpLost}, healed {run.hpHealed})");
        Console.WriteLine($"  coins collected: money {statistic.money} (HUD shows \"{run.goldLabel.text}\", {run.moneyChanges} changes); score: none kept in a campaign level (the game adds kill scores only in Bombarding and Protect levels)");
        Console.WriteLine("  level end state: " + run.level.State);

        LoadingManager.Instance.LoadingSceneWithAnimation(GameDataInfo.SCENE_NAME_MENU);
        Host.Run(1f);
        Console.Write("Back: ");
        PrintMenu();
        // Lists at most the first five caught exceptions, each as its type name and message.
        Console.WriteLine(Host.exceptions.Count == 0 ? "No exceptions in the game's callbacks." : "Exceptions caught in the game's callbacks: " + Host.exceptions.Count
            + string.Concat(Host.exceptions.Take(5).Select(e => "\n  " + e.GetType().Name + ": " + e.Message)));
    }

    static void PrintMenu()
    {
        // Prints nothing outside the menu scene, so if the way back did not reach the menu, the
        // Back: prefix is followed directly by the exception line.
        if (SceneManager.GetActiveScene().name != GameDataInfo.SCENE_NAME_MENU) return;
        var menu = UIMenuManager.Instance;
        Console.WriteLine("Menu: page " + menu.scrollSnap.actualIndex + " of the scroll view, open menus: "
            + string.Join(", ", ZUIManager.Instance.AllMenus.Where(m => m.gameObject.activeSelf).Select(m => m.name)) + "; run statistics reset (money " + GameStatistic.Instance.money + ")");
    }
}
