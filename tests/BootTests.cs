/*
 * Checks GameInit, built as the first scene builds it: its engine settings, every data sheet
 * filled, its survival across a scene load that removes other objects, and a second GameInit
 * removing itself without filling the sheets again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void GameInitSetsUpTheEngineFillsEverySheetAndSurvivesASceneLoad()
    {
        var gameInit = Scenes.BuildFirstScene();

        // Logging off, 60 frames a second and vsync every frame are the settings GameInit is
        // expected to apply.
        Assert.False(Debug.unityLogger.logEnabled);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Equal(26, AircraftInfoInitSheet.GetDictionary().Count);
        Assert.Equal(110, GameUnitToUpgradeAircraftSheet.GetDictionary().Count);
        Assert.Equal(11, GameDataInfo.GetUserMaxRank());
        // Every type in the game's assembly whose name ends in Sheet has its static GetDictionary
        // called by reflection, and each returned collection must have entries.
        foreach (var sheet in typeof(GameInit).Assembly.GetTypes())
            if (sheet.Name.EndsWith("Sheet"))
                Assert.NotEmpty((System.Collections.ICollection)sheet.GetMethod("GetDictionary").Invoke(null, null));

        var other = new GameObject("Other");
        SceneManager.LoadScene(GameDataInfo.SCENE_NAME_MENU);
        // One 60 Hz step lets the scene load take effect.
        Host.Step(1f / 60f);

        Assert.Equal(GameDataInfo.SCENE_NAME_MENU, SceneManager.GetActiveScene().name);
        // Unity objects compare equal to null once destroyed, so these checks use != and == rather
        // than Assert.NotNull: GameInit survived the load and Other went with the old scene.
        Assert.True(gameInit != null);
        Assert.True(other == null);
        Assert.Same(gameInit, PersistentSingleton<GameInit>.Instance);
    }

    [Fact]
    public void ASecondGameInitDestroysItself()
    {
        var first = Scenes.BuildFirstScene();
        var second = Scenes.BuildFirstScene();
        Host.Step(1f / 60f);

        Assert.True(first != null);
        Assert.True(second == null);
        // Still 26 aircraft entries: the second GameInit did not fill the sheets again.
        Assert.Equal(26, AircraftInfoInitSheet.GetDictionary().Count);
    }
}
