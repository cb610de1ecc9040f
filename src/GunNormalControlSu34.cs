/*
 * A pulsing laser gun that takes its hit damage from the player's skill damage at Awake, when
 * stats are assigned. On disable it only detaches the laser hit handler.
 */
using SkyGameKit;
using UnityEngine;

public class GunNormalControlSu34 : LaserControlOnOff
{
    #region VARIABLE
    public PlayerStats playerStats ;
    public ReflectiveLaser[] reflectiveLasers;


    #endregion

    #region UNITY CALL
    void Awake()
    {
        if (playerStats !=null)
        {
            takeDameEnemy = playerStats.GetHittingSkillDamage();
        }
    }

    protected override void OnDisable()
    {
        laser.onHit -= Onhit;
    }

    private void Update()
    {
    }
    #endregion
}
