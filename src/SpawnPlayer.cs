using MoreMountains.Tools;
using SkyGameKit;
using UnityEngine;

/// <summary>
/// Holds the player's aircraft of the level, with its wingmen and device under it.
/// </summary>
public class SpawnPlayer : Singleton<SpawnPlayer>
{
    public PlayerHealth player;

    /// <summary>
    /// After a paid continue in the combat event, brings the aircraft and its equipment back into
    /// the fight with full health.
    /// </summary>
    public void ActiveCombatEventEquipment()
    {
        player.gameObject.SetActive(true);
        player.CurrentHP = player.maxHP;
    }
}
