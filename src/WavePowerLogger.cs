/*
 * Keeps plain-text logs of per-wave damage and duration in PlayerPrefs under KEY_LOG_WAVE_POWER
 * and KEY_LOG_WAVE_TIME. Start loads the stored text, so new lines add to those from earlier
 * sessions. It listens to the same waves and player health hook as WavePowerFireBaseLogger. Each
 * damage line is the wave name followed by hit amounts separated by \r\t, and it ends with \r\n.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SkyGameKit;
using UnityEngine.UI;

public class WavePowerLogger : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys for the accumulated damage and duration logs.
    /// </summary>
    public const string KEY_LOG_WAVE_POWER = "WavePower";
    public const string KEY_LOG_WAVE_TIME = "WaveTime";

    string currentWaveName;
    [SerializeField] PlayerHealth playerHealth;
    [SerializeField] SequenceWave[] waves;
    List<SequenceWave> listWavesMustListen;
    string wavesInfo;
    string wavesTimeInfo;
    int hpLost;
    List<int> listHpLost;
    bool isPlayerDead;
    float startWaveTime, endWaveTime;

    private void Start()
    {
        // On a first run the key is created from the still-null wavesInfo, and later runs load the
        // stored text. String concatenation treats the null as empty.
        if (!PlayerPrefs.HasKey(KEY_LOG_WAVE_POWER)) PlayerPrefs.SetString(KEY_LOG_WAVE_POWER, wavesInfo);
        else wavesInfo = PlayerPrefs.GetString(KEY_LOG_WAVE_POWER);

        if (!PlayerPrefs.HasKey(KEY_LOG_WAVE_TIME)) PlayerPrefs.SetString(KEY_LOG_WAVE_TIME, wavesTimeInfo);
        else wavesTimeInfo = PlayerPrefs.GetString(KEY_LOG_WAVE_TIME);

        listWavesMustListen = new List<SequenceWave>();
        listHpLost = new List<int>();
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
    }

    IEnumerator CoroutineGetInfo()
    {
        yield return new WaitForSeconds(0.5f);
        playerHealth = FindObjectOfType<PlayerHealth>();
        playerHealth.onCurrentHPChange += OnCurrentHPChanged;
    }

    void OnCurrentHPChanged(int damageTaken)
    {
        if (playerHealth.CurrentHP <= 0)
        {
            if (isPlayerDead) return;
            isPlayerDead = true;
            // A lethal hit records its amount and flushes the wave's line to PlayerPrefs at once.
            hpLost = damageTaken * -1;
            listHpLost.Add(hpLost);
            string info = currentWaveName;
            for (int i = 0; i < listHpLost.Count; i++)
            {
                info += "\r\t" + listHpLost[i];
            }
            wavesInfo += info + "\r\n";
            listHpLost.Clear();
            PlayerPrefs.SetString(KEY_LOG_WAVE_POWER, wavesInfo);
        }
        else if (damageTaken < 0){
            hpLost = damageTaken * -1;
            listHpLost.Add(hpLost);
            // Refilling HP after each non-lethal hit keeps the player alive, so every hit in a
            // wave is logged as its own entry.
            playerHealth.CurrentHP = playerHealth.maxHP;
        }
    }

    void OnEndWave()
    {
        string info = currentWaveName;
        // A wave with no hits logs a single 0, as Wave1\r\t0\r\n, while hits of 20 and 35 give
        // Wave1\r\t20\r\t35\r\n.
        if (listHpLost.Count == 0)
            listHpLost.Add(0);
        for (int i = 0; i < listHpLost.Count; i++)
        {
            info += "\r\t" + listHpLost[i];
        }
        wavesInfo += info + "\r\n";
        listHpLost.Clear();
        Debug.Log("Wave Power: " + info);
        PlayerPrefs.SetString(KEY_LOG_WAVE_POWER, wavesInfo);
        hpLost = 0;

        endWaveTime = Time.time;
        // The duration is the Time.time elapsed since OnStartWave: a start of 12.5 and an end of
        // 40.0 log 27.5.
        float timeSpan = endWaveTime - startWaveTime;
        string timeInfo = currentWaveName + "\r\t" + timeSpan;
        Debug.Log("Wave Time: " + timeInfo);
        wavesTimeInfo += timeInfo + "\r\n";
        PlayerPrefs.SetString(KEY_LOG_WAVE_TIME, wavesTimeInfo);
    }

    void OnStartWave()
    {
        currentWaveName = LevelManager.Instance.CurrentSequenceWave.name;
        hpLost = 0;
        startWaveTime = Time.time;
    }

    private void OnDestroy()
    {
        for (int i = 0; i < listWavesMustListen.Count; i++)
        {
            listWavesMustListen[i].onStartWave -= OnStartWave;
            listWavesMustListen[i].onEndWave -= OnEndWave;
        }
        playerHealth.onCurrentHPChange -= OnCurrentHPChanged;
    }
}

public class WavePowerInfo
{
    public string waveName;
    public int hpLost;
}
