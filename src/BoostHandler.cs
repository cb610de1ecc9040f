/*
 * Holds one BoostInfo per BoosterKind, read from BoostWrapper in Start, and mirrors them into
 * listBoosters as a server payload whose id is a string. GetBoost loads lazily and range-checks
 * the kind, while ChooseBoost indexes directly and returns the result of PrepareToPlay.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

public class BoostHandler : Singleton<BoostHandler>
{
    List<BoostInfo> listBoost;
    public List<BoostInfoServer> listBoosters;
    
    //make a list of boosterInfo and data that server need
    public void SetDataForServer()
    {
        listBoosters = new List<BoostInfoServer>();
        for (int i = 0; i < listBoost.Count; i++)
        {
            BoostInfoServer booster = new BoostInfoServer();
            booster.id = listBoost[i].id.ToString();
            booster.numberOfBoost = listBoost[i].numberOfBoost;
            booster.value = listBoost[i].value;
            listBoosters.Add(booster);
        }
    }

    //update data that sever need when player buy booster or use boost
    public void UpdateBoostServer(string id)
    {
        for (int i = 0; i < listBoosters.Count; i++)
        {
            // Entries are matched by string id, and the refreshed values come from the same
            // position i in listBoost, which lines up because SetDataForServer builds both lists
            // in the same order.
            if (listBoosters[i].id == id)
            {
                listBoosters[i].id = listBoost[i].id.ToString();
                listBoosters[i].numberOfBoost = listBoost[i].numberOfBoost;
                listBoosters[i].value = listBoost[i].value;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        InitData();
    }

    private void InitData()
    {
        listBoost = new List<BoostInfo>();
        for (int i = 0; i < Enum.GetNames(typeof(BoosterKind)).Length; i++)
        {
            var boostInfo = BoostWrapper.GetBoostInfo(i);
            listBoost.Add(boostInfo);
        }
        SetDataForServer();
    }

    public BoostInfo GetBoost(BoosterKind kind)
    {
        if (listBoost == null)
            InitData();

        // An out-of-range kind logs an error and returns null instead of throwing.
        if ((int) kind < 0 || (int) kind >= listBoost.Count)
        {
            Debug.LogError("There is no Boost you wanna get");
            return null;
        }

        return listBoost[(int) kind];
    }

    public bool ChooseBoost(BoosterKind kind)
    {
        // Unlike GetBoost, does no lazy load or range check.
        return listBoost[(int) kind].PrepareToPlay();
    }
}
