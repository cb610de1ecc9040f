// Stand-in for Uni Bullet Hell's UbhShotCtrl: its shot routine fires the shots of m_shotList in order, waiting each one's after-delay, and starts over until stopped.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour
{
    [Serializable]
    public class ShotInfo
    {
        public UbhBaseShot m_shotObj;
        /// <summary>Seconds waited after this shot before the next one.</summary>
        public float m_afterDelay;
    }

    public List<ShotInfo> m_shotList = new List<ShotInfo>();

    /// <summary>Fires by itself whenever the object is enabled (the library's auto-start option; the player's guns have it on).</summary>
    public bool m_autoStart;

    Coroutine m_shotRoutine;

    void OnEnable()
    {
        if (m_autoStart) StartShotRoutine();
    }

    /// <summary>Starts firing after startDelay seconds; a routine already running goes on alone.</summary>
    public void StartShotRoutine(float startDelay = 0f)
    {
        if (m_shotRoutine != null) return;
        m_shotRoutine = StartCoroutine(ShotCoroutine(startDelay));
    }

    /// <summary>Stops firing; bullets already out keep flying.</summary>
    public void StopShotRoutine()
    {
        if (m_shotRoutine != null) StopCoroutine(m_shotRoutine);
        m_shotRoutine = null;
    }

    IEnumerator ShotCoroutine(float startDelay)
    {
        if (startDelay > 0f) yield return new WaitForSeconds(startDelay);
        while (true)
        {
            float waited = 0f;
            for (int i = 0; i < m_shotList.Count; i++)
            {
                ShotInfo info = m_shotList[i];
                if (info.m_shotObj != null) info.m_shotObj.Shot();
                if (info.m_afterDelay > 0f)
                {
                    waited += info.m_afterDelay;
                    yield return new WaitForSeconds(info.m_afterDelay);
                }
            }
            // A list with no delay at all fires once a frame.
            if (waited <= 0f) yield return null;
        }
    }

    /// <summary>Deactivation ends the routine, as it ends every coroutine of the object.</summary>
    void OnDisable()
    {
        m_shotRoutine = null;
    }
}
