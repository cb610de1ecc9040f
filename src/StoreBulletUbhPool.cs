/*
 * Holds, per aircraft kind and per wingman kind, the bullet prefabs and how many of each to
 * pre-create. InsertStoreBulletSlot reads the aircraft and wingman held in each of the four slots
 * from SlotHandler. It then appends a pool entry for every bullet of those kinds to the given
 * UbhObjectPool. The inspector callback GetKind renumbers the arrays so that each entry's position
 * matches its kind, which lets the insert step use the kind's integer value as an array index.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using System;

public class StoreBulletUbhPool : Singleton<StoreBulletUbhPool>
{

    #region OLD Code
    [OnInspectorGUI("GetKind")]
    public StoreBulletAircraft[] storeBulletAircrafts;
    public StoreBulletWingman[] storeBulletWingmans;
    /// <summary>
    /// Kind values collected from the slots on the last insert call; both lists are cleared when
    /// the call starts.
    /// </summary>
    [HideInInspector] public List<int> indexBulletAircraft = new List<int>();
    [HideInInspector] public List<int> indexBulletWingman = new List<int>();


    #region New Slot System
    /// <summary>
    /// Number of slots read from SlotHandler, numbered 0 to 3.
    /// </summary>
    private int countSlot = GameDataInfo.NUMBER_OF_SLOT;
    #endregion

    #region Debug Method Inpsector
    /// <summary>
    /// Runs while the inspector draws and overwrites each entry's kind with its array position, so
    /// the first aircraft entry gets AircraftKind value 0, the second value 1, and so on.
    /// </summary>
    private void GetKind()
    {
        int lenghtAircraft = storeBulletAircrafts.Length;
        int lenghtWingman = storeBulletWingmans.Length;
        if (lenghtAircraft > 0)
        {
            for (int aircraft = 0; aircraft < lenghtAircraft; aircraft++)
            {
                storeBulletAircrafts[aircraft].aircraftKind = (AircraftKind)aircraft;
            }
        }
        if (lenghtWingman > 0)
        {
            for (int wingman = 0; wingman < lenghtWingman; wingman++)
            {
                storeBulletWingmans[wingman].wingmanKind = (WingmanKind)wingman;
            }
        }
    }
    #endregion

    #region New Code

    #region Debug List Pool New
    public void InsertStoreBulletSlot(UbhObjectPool pool)
    { 

        indexBulletAircraft.Clear();
        indexBulletWingman.Clear();

        for (int i = 0; i < countSlot; i++)
        {
            // Get Slot
            var slot = SlotHandler.Instance.GetSlot(i);
            // Empty slots hold null and add nothing; two slots holding the same kind add that kind
            // twice.
            if (slot.aircraftHolding != null)
            {
                indexBulletAircraft.Add((int)slot.aircraftHolding.Value);
            }

            if (slot.wingmanHolding != null)
            {
                indexBulletWingman.Add((int)slot.wingmanHolding.Value);
            }
        }

        int lenghtIndexAircraft = indexBulletAircraft.Count;
        int lenghtIndexWingman = indexBulletWingman.Count;

        if (lenghtIndexAircraft > 0)
        {
            for (int aircraft = 0; aircraft < lenghtIndexAircraft; aircraft++)
            {

                // The kind's integer value indexes the array directly: a slot holding aircraft
                // kind 2 reads storeBulletAircrafts[2], so the array needs an entry for every kind
                // a slot can hold.
                var store = storeBulletAircrafts[indexBulletAircraft[aircraft]];
                int lenghtPoolBullet = store.poolBullets.Length;
                // Each prefab becomes one new entry appended after whatever the pool list already
                // holds, so calling this twice on the same pool adds the entries again.
                for (int index = 0; index < lenghtPoolBullet; index++)
                {


                    // Insert Pool
                    pool.m_initializePoolList.Add(new UbhObjectPool.InitializePool
                    {
                        m_bulletPrefab = store.poolBullets[index].prefabBullet,
                        m_initialPoolNum = store.poolBullets[index].value
                    });
                    
                }
            }
        }

        if (lenghtIndexWingman > 0)
        {
            for (int wingman = 0; wingman < lenghtIndexWingman; wingman++)
            {

                var store = storeBulletWingmans[indexBulletWingman[wingman]];
                int lenghtPoolBullet = store.poolBullets.Length;
                for (int index = 0; index < lenghtPoolBullet; index++)
                {

                    // Insert Pool
                    pool.m_initializePoolList.Add(new UbhObjectPool.InitializePool
                    {
                        m_bulletPrefab = store.poolBullets[index].prefabBullet,
                        m_initialPoolNum = store.poolBullets[index].value
                    });

                }
            }
        }

        Debug.Log("CALLBACK STORE POOL UNI BULLET HELL PLAYER !!! " + this.name);
    }
    #endregion

    #endregion

    #endregion

    [System.Serializable]
    public class PoolBullet
    {
        public GameObject prefabBullet;
        /// <summary>
        /// Pre-created count for the prefab when none is set in the inspector.
        /// </summary>
        public int value = 69;
    }

    [System.Serializable]
    public class StoreBulletAircraft
    {
        public AircraftKind aircraftKind;
        public PoolBullet[] poolBullets;
    }

    [System.Serializable]
    public class StoreBulletWingman
    {
        public WingmanKind wingmanKind;
        public PoolBullet[] poolBullets;
    }
}
