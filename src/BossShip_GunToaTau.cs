/*
 * Starts the mine burn effect, then reparents the cached burn object onto each alive
 * BossShip_GunToaTau whose CustomID is "guntoa", so the burn follows that ship. If several ships
 * match, the last one in AliveEnemy ends up holding it.
 */
using UnityEngine;
using SkyGameKit;
public class BossShip_GunToaTau : BossShip
{
    [EnemyField]
    public string CustomID;
    private string guntoa = "guntoa";

    [EnemyAction]
    public void ActiveBurn()
    {
        ActiveMineBurn();
        foreach (BaseEnemy enemy in LevelManager.Instance.AliveEnemy)
        {
            var ship = enemy as BossShip_GunToaTau;
            if (ship != null)
            {
                if (ship.CustomID != null && ship.CustomID == guntoa)
                {
                    cacheBurnObject.transform.SetParent(ship.transform);
                }
            }
        }
    }
}
