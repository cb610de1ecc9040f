using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;
using Xunit;

/// <summary>
/// Levels: a level built in code as its scene holds it (camera, pools, play state, the
/// LevelManager with its sequence waves and their turns), played through frames.
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>What every level scene holds besides its waves: the main camera (a view of about
    /// x ±2.8, y ±5 around the origin), the four pools and the play screen's state.</summary>
    static void BuildPlayScene()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        foreach (string pool in new[] { "EnemyPool", "ExplosionPool", "PathPool", "ItemPool" })
        {
            PoolManager.Pools.Create(pool);
        }
        new GameObject("UIStatePlayInGame").AddComponent<UIStatePlayInGame>();
    }

    /// <summary>An enemy prefab: the enemy script (with its splineMove) on an inactive root, its
    /// sheet id in the power editor, and a child hit box tagged "Enemy".</summary>
    static T EnemyPrefab<T>(string idEnemy = "Plane") where T : EnemyBehavior
    {
        var root = new GameObject(typeof(T).Name);
        root.SetActive(false);
        var enemy = root.AddComponent<T>();
        enemy.powerEnemyEditor = new EnemyBehavior.PowerEnemyEditor
        {
            IDEnemyChapter = idEnemy,
            damageEnemyEditors = new EnemyBehavior.DamageEnemyEditor[0]
        };
        var box = new GameObject("Box") { tag = "Enemy" };
        box.transform.SetParent(root.transform);
        box.AddComponent<BoxCollider2D>().isTrigger = true;
        box.AddComponent<EnemyHitDame>().enemyBehavior = enemy;
        return enemy;
    }

    /// <summary>A turn of type T in a new child object of parent, at position.</summary>
    static T Turn<T>(Transform parent, Vector2 position, BaseEnemy prefab, float timeToBegin) where T : TurnManager
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent);
        go.transform.position = position;
        var turn = go.AddComponent<T>();
        turn.enemyPrefab = prefab;
        turn.timeToBegin = timeToBegin;
        return turn;
    }

    static SequenceWave Wave(LevelManager level, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(level.transform);
        return go.AddComponent<SequenceWave>();
    }

    /// <summary>A player bullet of the given power hitting at position.</summary>
    static void Shoot(Vector3 position, int power)
    {
        var bullet = new GameObject("Bullet") { tag = "PlayerBullet" };
        bullet.transform.position = position;
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        bullet.AddComponent<BulletCore>().power = power;
    }

    [Fact]
    public void LevelRunsItsWavesInOrderAndEndsInVictory()
    {
        StartGame();
        BuildPlayScene();
        var prefab = EnemyPrefab<EnemyBehavior>();
        var level = new GameObject("LevelManager").AddComponent<LevelManager>();
        var wave1 = Wave(level, "Wave 1");
        var turn1 = Turn<SpawnByPosition>(wave1.transform, new Vector2(0f, 3f), prefab, 1f);
        turn1.position.AddRange(new[] { new Vector2(-1f, 0f), new Vector2(1f, 0f) });
        turn1.settings.units.Add(new EnemySettings.ActionUnit("started", "DoPlaySound", "Wave 1 enemy", 0f, EnemyBehavior.EventNewGroup.None));
        var wave2 = Wave(level, "Wave 2");
        var turn2 = Turn<SpawnByPosition>(wave2.transform, new Vector2(0f, -2f), prefab, 0.5f);
        turn2.position.Add(new Vector2(0f, 1f));
        turn2.settings.units.Add(new EnemySettings.ActionUnit("afterSecond", "DoPlaySound", "Wave 2 enemy", 0f, EnemyBehavior.EventNewGroup.None) { param = 0.5f });

        var waves = new List<SequenceWave>();
        int stateChanges = 0;
        level.OnNextSequenceWave += waves.Add;
        level.OnStateChange += () => stateChanges++;

        Host.Run(0.9f);
        Assert.Equal(new[] { wave1 }, waves);
        Assert.Empty(level.AliveEnemy);

        Host.Run(0.2f);
        Assert.Equal(2, level.AliveEnemy.Count);
        Assert.Equal(new Vector3(-1f, 3f, 0f), level.AliveEnemy[0].transform.position);
        Assert.Equal(new Vector3(1f, 3f, 0f), level.AliveEnemy[1].transform.position);
        Assert.All(level.AliveEnemy, x => Assert.True(PoolManager.Pools["EnemyPool"].IsSpawned(x.transform)));
        Assert.All(level.AliveEnemy, x => Assert.Equal(EnemyState.Started, x.State));
        Assert.Equal(100, level.AliveEnemy[0].CurrentHP);
        Assert.Equal(new[] { "Wave 1 enemy", "Wave 1 enemy" }, MasterAudio.playedSounds);

        Shoot(new Vector3(-1f, 3f, 0f), 60);
        Shoot(new Vector3(1f, 3f, 0f), 100);
        Host.Run(0.1f);
        Assert.Equal(40, level.AliveEnemy.Single().CurrentHP);
        Assert.Equal(WaveState.Started, wave1.State);

        Shoot(new Vector3(-1f, 3f, 0f), 60);
        Host.Run(0.1f);
        Assert.Empty(level.AliveEnemy);
        Assert.Equal(WaveState.Ended, wave1.State);
        Assert.Equal(new[] { wave1, wave2 }, waves);

        Host.Run(0.6f);
        var last = level.AliveEnemy.Single();
        Assert.Equal(new Vector3(0f, -1f, 0f), last.transform.position);
        Assert.Equal(2, MasterAudio.playedSounds.Count);
        Host.Run(0.5f);
        Assert.Equal("Wave 2 enemy", MasterAudio.playedSounds.Last());
        Assert.Equal(LevelState.Playing, level.State);
        Assert.Equal(0, stateChanges);

        Shoot(last.transform.position, 100);
        Host.Run(0.1f);
        Assert.Equal(WaveState.Ended, wave2.State);
        Assert.Equal(LevelState.Victory, level.State);
        Assert.Equal(1, stateChanges);
        Assert.Empty(Host.exceptions);
    }
}
