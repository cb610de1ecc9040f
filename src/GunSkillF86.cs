/*
 * A skill that attaches a damaging pooled object to the player and drives the parent transform
 * through two vertical dashes: off the top of the screen and back in from below. The player's
 * circle collider is disabled for the whole sequence. Movement is locked during each dash and
 * unlocked between them. After the final return and a 1.5 second wait, the collider is re-enabled
 * and the spawned object is despawned if it is still spawned.
 */
using DG.Tweening;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

public class GunSkillF86 : MonoBehaviour
{
    public GameObject shield;
    public Transform parent;
    public PlayerController playerController;
    public PlayerStats playerStats;
    public PlayerHealth playerHealth;

    private void OnEnable()
    {
        Transform spawnedShield = PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(shield,
            transform.position, Quaternion.identity);
        // The object takes the current skill damage and is parented so it travels with the dashes.
        spawnedShield.GetComponent<BulletSkillF86TakeDame>().power = playerStats.GetHittingSkillDamage();
        spawnedShield.SetParent(parent);
        playerHealth.GetComponent<CircleCollider2D>().enabled = false;
        // The total timeline is 1.5 + 0.8 + 0.7 + 1 + 1.5 + 0.8 + 1.5 = 7.8 seconds from enable
        // until the collider is restored.
        this.Delay(1.5f, () =>
        {
            playerController.LockMove = true;
            parent.DOMoveY(11, 0.8f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                // Jumping to y -11 lets the dash re-enter from below; x is also reset to 0.
                parent.position = new Vector3(0, -11, 0);
                parent.DOMoveY(-4, 0.7f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    playerController.LockMove = false;
                    this.Delay(1, () =>
                    {
                        playerController.LockMove = true;
                        parent.DOMoveY(11, 1.5f).SetEase(Ease.InQuad).OnComplete(() =>
                        {
                            parent.position = new Vector3(0, -11, 0);
                            parent.DOMoveY(0, 0.8f).SetEase(Ease.OutQuad).OnComplete(() =>
                            {
                                playerController.LockMove = false;
                                this.Delay(1.5f, () =>
                                {
                                    playerHealth.GetComponent<CircleCollider2D>().enabled = true;
                                    if (PathologicalGames.PoolManager.Pools["ItemPool"].IsSpawned(spawnedShield))
                                    {
                                        PathologicalGames.PoolManager.Pools["ItemPool"].Despawn(spawnedShield);
                                    }
                                });
                            });
                        });
                    });
                });
            });
        });
    }
}
