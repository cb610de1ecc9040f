/*
 * Loads the campaign level scene by name, turns the wingman off and runs 480 frames, counting as
 * picked up each ItemPool coin that goes inactive after being seen active within 1 unit of the
 * player. Three enemies must spawn and one to three must die, and every picked coin adds 10 gold
 * both to GameStatistic and to the gold label.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start's campaign level (example/Scenes.cs), loaded by name and played a few seconds with no input.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void PlayerBulletsKillTheWavesEnemiesAndTheRunCountsTheCoinsPickedUp()
    {
        StartGame();
        Scenes.Register();
        SceneManager.LoadScene(Scenes.LevelScene);
        Frames(1);
        var run = Scenes.Level;
        run.wingman.gameObject.SetActive(false);   // only the aircraft's own guns fire; the device stays unpressed
        Transform player = run.player.transform, items = PoolManager.Pools["ItemPool"].transform;
        var near = new HashSet<Transform>();
        int picked = 0;
        for (int i = 0; i < 480; i++)
        {
            Frames(1);
            foreach (Transform coin in items)
            {
                // A coin deactivated far from the player never entered near, so it is not counted.
                if (coin.gameObject.activeSelf && (coin.position - player.position).magnitude < 1f) near.Add(coin);
                else if (!coin.gameObject.activeSelf && near.Remove(coin)) picked++;
            }
        }

        Assert.Equal(3, run.Spawned);
        Assert.InRange(GameStatistic.Instance.enemyAircraftKilledNumber, 1, 3);
        Assert.InRange(picked, 1, 6);
        Assert.Equal(10 * picked, GameStatistic.Instance.money);
        Assert.Equal((10 * picked).ToString(), run.goldLabel.text);
        Assert.Empty(Host.exceptions);
    }
}
