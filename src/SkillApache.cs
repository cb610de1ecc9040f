/*
 * While active, spawns a bullet from "ItemPool" every 0.2 s. Each bullet appears at a random
 * integer x from -3 to 3, one unit below the camera's bottom edge, and gets the skill damage read
 * on enable.
 */
using PathologicalGames;
using UnityEngine;

public class SkillApache : MonoBehaviour {
    public PlayerStats playerStats;
    public int power;
    public GameObject bullet;
    
    private Vector3 bottomLeft;
    private void Start()
    {
        // Start runs after the first OnEnable, but the first spawn waits 0.2 s, so bottomLeft is
        // set by then.
        bottomLeft = SkyGameKit.SgkCamera.bottomLeft-new Vector2(0,1);
    }

    void OnEnable()
    {
        power = playerStats.GetHittingSkillDamage();
        StartCoroutine(Wait());
    }

    System.Collections.IEnumerator Wait()
    {
        while (gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(0.2f);
            var spawnedBullet = PoolManager.Pools["ItemPool"].Spawn(bullet, new Vector3(Random.Range(-3,4), bottomLeft.y, 0), Quaternion.identity);
            spawnedBullet.GetComponent<BulletCore>().power = power;
        }
    }
}
