/*
 * Collects per-wave damage records into GameStatistic.Instance.listWavePowerInfoFireBase. Start
 * clears the list and subscribes to level state changes and to the start and end events of every
 * SequenceWave whose name lacks "NextWave". The player health hook is added by a coroutine 0.5 s
 * later. OnStartWave resets the counters and HP changes add to them, while both wave end and
 * defeat append a record. OnDestroy removes the same handlers.
 */
using System.Collections;
using System.Collections.Generic;
using SkyGameKit;
using UnityEngine;

public class WavePowerFireBaseLogger : MonoBehaviour
{
    string currentWaveName;
    [SerializeField] PlayerHealth playerHealth;
    [SerializeField] SequenceWave[] waves;
    List<SequenceWave> listWavesMustListen;
    int hpLost;
    bool isPlayerDead;
    /// <summary>
    /// A lethal change at or below this value counts as a death-bullet hit, not as HP lost. A
    /// lethal -30 adds 30 to hpLost, while -10000000 adds one to playerHitDeathBulletTimes.
    /// </summary>
    int damageKillPlayer = -10000000;
    int playerHitDeathBulletTimes;

    private void Start()
    {
        GameStatistic.Instance.listWavePowerInfoFireBase.Clear();
        listWavesMustListen = new List<SequenceWave>();
        waves = FindObjectsOfType<SequenceWave>();
        isPlayerDead = false;
        for (int i = 0; i < waves.Length; i++)
        {
            if (waves[i].name.Contains("NextWave")) continue;
            listWavesMustListen.Add(waves[i]);
            waves[i].onStartWave += OnStartWave;
            waves[i].onEndWave += OnEndWave;
        }
        StartCoroutine(CoroutineGetInfo());
        LevelManager.Instance.OnStateChange += OnStateLevelChanged;
    }

    void OnStateLevelChanged()
    {
        if (   LevelManager.Instance.State == LevelState.Defeat)
        {
            // Defeat appends the current wave's totals as a record of its own.
            WavePowerInfoFirebase info = new WavePowerInfoFirebase(currentWaveName, hpLost, playerHitDeathBulletTimes);
            GameStatistic.Instance.listWavePowerInfoFireBase.Add(info);
        }
    }
    IEnumerator CoroutineGetInfo()
    {
        yield return new WaitForSeconds(0.5f);
        playerHealth = FindObjectOfType<PlayerHealth>();
        playerHealth.onCurrentHPChange += OnCurrentHPChanged;
    }

    /// <summary>
    /// Damage arrives as a negative number and is stored as its positive amount; positive changes
    /// are ignored. isPlayerDead lets only the first lethal change count, and only Start sets it
    /// back to false.
    /// </summary>
    void OnCurrentHPChanged(int damageTaken)
    {
        if (playerHealth.CurrentHP <= 0)
        {
            if (isPlayerDead) return;
            isPlayerDead = true;
            if (damageTaken > damageKillPlayer) hpLost += damageTaken * -1;
            else playerHitDeathBulletTimes++;
        }
        else if (damageTaken < 0) {
            hpLost += damageTaken * -1;
        }
    }

    void OnEndWave()
    {
        WavePowerInfoFirebase info = new WavePowerInfoFirebase(currentWaveName, hpLost, playerHitDeathBulletTimes);
        GameStatistic.Instance.listWavePowerInfoFireBase.Add(info);
        hpLost = 0;
    }

    void OnStartWave()
    {  
        currentWaveName = LevelManager.Instance.CurrentSequenceWave.name;
        hpLost = 0;
        playerHitDeathBulletTimes = 0;
    }

    private void OnDestroy()
    {
        for (int i = 0; i < listWavesMustListen.Count; i++)
        {
            listWavesMustListen[i].onStartWave -= OnStartWave;
            listWavesMustListen[i].onEndWave -= OnEndWave;
        }
        playerHealth.onCurrentHPChange -= OnCurrentHPChanged;
        LevelManager.Instance.OnStateChange -= OnStateLevelChanged;
    }
}
public class WavePowerInfoFirebase
{
    public string Name;
    public int Power;
    public int deathBulletNumber;
    public WavePowerInfoFirebase(string name, int power, int deathBulletNumber)
    {
        Name = name;
        Power = power;
        this.deathBulletNumber = deathBulletNumber;
    }
}
