/*
 * Player skill missile that flies straight up at speed units per second. It returns itself to
 * ItemPool once it rises 1 unit above the camera's top edge. When it touches an Enemy it spawns an
 * explosion, plays a hit sound and despawns.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using SkyGameKit;
using DarkTonic.MasterAudio;
public class BulletBehaviorApacheSkill : BulletCore
{
    public float speed = 2f;
    public GameObject explosionPrefab;
    private Tween kill;
    private Vector3 topRight;
    private void Start()
    {
        // The top bound is computed once in Start, so a reused pooled missile keeps the camera
        // edge from its first spawn.
        topRight = SgkCamera.topRight + new Vector2(0, 1);
    }
    private void Update()
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime);
        if (transform.position.y > topRight.y)
        {
            DeSpawn();
        }
    }
    /// <summary>
    /// The empty override leaves nothing to run when the missile is enabled.
    /// </summary>
    protected override void OnEnable()
    {
    }
    private void DeSpawn()
    {
        // Despawning only when ItemPool tracks the transform makes repeated calls, from a hit and
        // from the top-edge check, do nothing.
        if (PoolManager.Pools["ItemPool"].IsSpawned(transform))
        {
            PoolManager.Pools["ItemPool"].Despawn(transform);
        }
    }
    public override void Explosion()
    {
        if (gameObject.activeInHierarchy)
        {
            Fu.SpawnExplosion(explosionPrefab, transform.position, Quaternion.identity);
            MasterAudio.PlaySound("Sfx_Behit");
        }
    }
    //----------------------------!Collision-------------------------
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Explosion();
            DeSpawn();
        }
    }
    //----------------------------------------------------------------
}
