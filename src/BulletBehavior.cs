/*
 * Runs one bullet on top of the UbhBullet on the same object. UpdateBullet is called with a frame
 * time. It counts up timers for an optional timed burst and for a capped number of pauses. It then
 * deactivates the bullet once the bullet leaves the camera rectangle widened by offsetDeactive.
 * Explosion spawns an effect, can hand off to a pooled BulletExtendPooler that fires a follow-up
 * pattern with the same power, deactivates the UbhBullet and plays a sound. While enabled, bullets
 * flagged to follow the background sit in a shared static list, so a caller can shift them all
 * through UpdateFollowBG.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ItchyOwl;
using SkyGameKit;
using Sirenix.OdinInspector;
using DG.Tweening;
using PathologicalGames;
using DarkTonic.MasterAudio;
using ItchyOwl.ObjectPooling;

[RequireComponent(typeof(UbhBullet))]
public class BulletBehavior : BulletCore
{
    public GameObject explosionPrefab;

    [Header("Offset Camera Deactive Bullet X-Y")]
    public float offsetDeactive;

    [Header("Bullet Follow Background")]
    public bool isFollowBackground = false;
    /// <summary>
    /// Shared by every instance: a bullet with isFollowBackground set is added in OnEnable and
    /// removed in OnDisable.
    /// </summary>
    public static List<BulletBehavior> bulletFollowBG = new List<BulletBehavior>();

    [ToggleGroup("isExtendBullet", "Extend Bullet")]
    public bool isExtendBullet = false;
    [ToggleGroup("isExtendBullet")]
    [LabelText("Delay Active Extend")]
    public float delayActiveExtendBullet;
    [ToggleGroup("isExtendBullet")]
    [LabelText("Random Delay Extend")]
    public bool randomDelayActiveExtendBullet = false;
    [ToggleGroup("isExtendBullet")]
    [ShowIf("randomDelayActiveExtendBullet", true)]
    [MinMaxSlider(0, 10, true)]
    [LabelText("Delay Slider Extend")]
    public Vector2 delayActiveExtendBulletSlider;
    [ToggleGroup("isExtendBullet")]
    public GameObject bulletExtendShotCtrl;

    [ToggleGroup("isLoopStopBullet", "Loop Stop Bullet")]
    public bool isLoopStopBullet = false;
    [ToggleGroup("isLoopStopBullet")]
    public int loopStop = 3;
    [ToggleGroup("isLoopStopBullet")]
    public float delayLoopTime = 0.5f;
    [ToggleGroup("isLoopStopBullet")]
    public float pauseTime = 0.5f;

    /// <summary>
    /// Seconds since the last burst, the last pause, and the number of pauses done so far;
    /// OnDisable clears all three so a reused bullet starts from zero.
    /// </summary>
    float m_selfFireExtendBullet;
    float m_selftFireLoop;
    int m_loopStop;

    BulletExtendPooler bulletExtendShotCtrlSpawned;

    UbhBullet ubhBullet;

    protected override void Awake()
    {
        ubhBullet = GetComponent<UbhBullet>();

        // The random delay is picked once per object in Awake, not on each activation, so a slider
        // of (1, 3) might give 2.4 s for every later use of this object.
        if (isExtendBullet && randomDelayActiveExtendBullet)
        {
            delayActiveExtendBullet = UnityEngine.Random.Range(delayActiveExtendBulletSlider.x, delayActiveExtendBulletSlider.y);
        }
    }

    public override void UpdateBullet(float deltaTime)
    {
        if (isExtendBullet)
        {
            m_selfFireExtendBullet += deltaTime;

            // The timer goes back to zero before Explosion, so the count starts over from the
            // burst.
            if (m_selfFireExtendBullet >= delayActiveExtendBullet)
            {
                m_selfFireExtendBullet = 0;
                Explosion();
            }
        }

        if (isLoopStopBullet)
        {
            m_selftFireLoop += deltaTime;

            // Pauses happen at most loopStop times per activation: with loopStop 3 and
            // delayLoopTime 0.5 they fall at about 0.5, 1.0 and 1.5 s of summed deltaTime, after
            // which the timer grows with no effect.
            if (m_selftFireLoop >= delayLoopTime && m_loopStop < loopStop)
            {
                m_selftFireLoop = 0;
                m_loopStop += 1;
                ubhBullet.ResetPauseAndResumeTime(pauseTime);
            }
        }

        // Each camera corner is pushed out by offsetDeactive, so with topRight.x 10 and an offset
        // of 1 the bullet is culled once x passes 11.
        if (transform.position.x > SgkCamera.topRight.x + offsetDeactive || transform.position.y > SgkCamera.topRight.y + offsetDeactive
            || transform.position.x < SgkCamera.bottomLeft.x - offsetDeactive || transform.position.y < SgkCamera.bottomLeft.y - offsetDeactive)
        {
            ubhBullet.SetActive(false);
        }
    }

    protected override void OnEnable()
    {
        if (isFollowBackground) bulletFollowBG.Add(this);
    }

    protected override void OnDisable()
    {
        if (isFollowBackground) bulletFollowBG.Remove(this);

        m_selfFireExtendBullet = 0;
        m_selftFireLoop = 0;
        m_loopStop = 0;
    }

    public void UpdateFollowBG(Vector3 direct)
    {
        // The direction is added as a world-space displacement per call, not as a velocity.
        if (isFollowBackground) transform.position += direct;
    }

    void RemoveBullet()
    {
        if (isExtendBullet)
        {
            // The follow-up shooter spawns at this bullet's spot and gets this bullet's power
            // before Active starts it.
            bulletExtendShotCtrlSpawned = GameObjectPooler.Spawn(bulletExtendShotCtrl).GetComponent<BulletExtendPooler>();
            bulletExtendShotCtrlSpawned.transform.position = transform.position;
            bulletExtendShotCtrlSpawned.SetDamage(power);
            bulletExtendShotCtrlSpawned.Active();
        }
        ubhBullet.SetActive(false);
    }

    public override void Explosion()
    {
        // A bullet that is not active in the hierarchy ignores the call, so it produces no effect,
        // follow-up or sound.
        if (gameObject.activeInHierarchy)
        {
            // play the particle explosion at the position of the bullet then remove this bullet
            Fu.SpawnExplosion(explosionPrefab, transform.position, Quaternion.identity);
            RemoveBullet();

            MasterAudio.PlaySound("Sfx_Behit");
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders tagged Enemy set off the explosion; other overlaps are ignored.
        if (collision.CompareTag("Enemy"))
        {
            Explosion();
        }
    }
}
