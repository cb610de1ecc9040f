/*
 * Keeps the base hit handling and also reverses the sea-port boss's movement. When this trigger
 * touches an enemy whose id matches the left or right Gun2 id, it flips bossSeaPort.directV so the
 * back-and-forth mover turns around.
 */
using UnityEngine;

public class SeaPortGun3CheckTrigger : EnemyHitDame
{
    public BossSeaPort bossSeaPort;
    private string ID_BossSeaPort_Gun2_Right = "BossSeaPort_Gun2_Right";
    private string ID_BossSeaPort_Gun2_Left = "BossSeaPort_Gun2_Left";
    private EnemyBehavior enemy;

    protected override void OnTriggerEnter2D(Collider2D col)
    {
        // The base handling runs first, for every collider, before the id check.
        base.OnTriggerEnter2D(col);

        if (col.CompareTag("Enemy"))
        {
            EnemyHitDame hitDame = col.GetComponent<EnemyHitDame>();
            if (hitDame != null)
            {
                enemy = hitDame.enemyBehavior;
                if (enemy.id == ID_BossSeaPort_Gun2_Left || enemy.id == ID_BossSeaPort_Gun2_Right)
                {
                    bossSeaPort.directV = !bossSeaPort.directV;
                }
            }
        }
    }
}
