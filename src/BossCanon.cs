/*
 * Boss cannon part whose enemy actions set sort order, toggle a movement collider, call random or
 * named turns, forward door-death events to a turn's first enemy, set the decoration speed and
 * kill enemies with the three listed gun ids. While enabled it also listens to LevelManager state
 * changes, so that on victory an enemy with one of those gun ids dies as killed by the player.
 */
using System;
using SkyGameKit;
using UnityEngine;

public class BossCanon : EnemyParent
{
    #region Param

    public EnemyEvent dieGunDoorLeft;
    
    public EnemyEvent dieGunDoorRight;

    public BoxCollider2D boxMove;

    public SpriteRenderer sprite;
    
    public MeshRenderer mesh;

    private const string BossCanon_Gun3 = "BossCanon_Gun3";
    private const string BossCanon_Gun6 = "BossCanon_Gun6";
    private const string BossCanon_Gun7 = "BossCanon_Gun7";


    #endregion


    #region ActionBehavior
    [EnemyAction]
    public void SetLayerSprite(int orderLayer)
    {
        if (sprite != null)
        {
            sprite.sortingOrder = orderLayer;
        }

        if (mesh != null)
        {
            // The mesh sits one order above the sprite: orderLayer 5 gives the sprite 5 and the
            // mesh 6.
            mesh.sortingOrder = orderLayer + 1;
        }
    } 

    [EnemyAction]
    public void SetActiveBoxMove(bool isActive)
    {
        boxMove.enabled = isActive;
    }


    [EnemyAction]
    public void SpawnRandomGun(string[] nameTurn)
    {
        // Integer Random.Range excludes the upper bound, so each name is equally likely; the array
        // must hold at least one name.
        string nameRandomTurn = nameTurn[UnityEngine.Random.Range(0, nameTurn.Length)];
        CallAllTurn(nameRandomTurn);
    }

    [EnemyAction]
    public void ActiveDieGunChildLeft(TurnManager turn)
    {
        if (turn.EnemyList.Count < 1)
        {
            return;
        }
        // Only the turn's first enemy is used, and only if it is a BossCanon; an enemy of any
        // other type gets nothing.
        if ((turn.EnemyList[0] as BossCanon) != null)
        {
            (turn.EnemyList[0] as BossCanon).dieGunDoorLeft?.Invoke();
        }
    }

    [EnemyAction]
    public void ActiveDieGunChildRight(TurnManager turn)
    {
        if (turn.EnemyList.Count < 1)
        {
            return;
        }
        if ((turn.EnemyList[0] as BossCanon) != null)
        {
            (turn.EnemyList[0] as BossCanon).dieGunDoorRight?.Invoke();
        }
    }
    
    [EnemyAction]
    public void CuonBG(float speed)
    {
        DecorationManager.Instance.speed = speed;
    }
    
    [EnemyAction]
    public void Explose(GameObject explose)
    {
        Fu.SpawnExplosion (explose, transform.position, Quaternion.identity);
    }


    [EnemyAction]
    public void DieAllEnemy()
    {
        // Walking backwards keeps the not-yet-visited indices valid if a killed enemy is removed
        // from AliveEnemy during the loop.
        for (int i = SgkSingleton<LevelManager>.Instance.AliveEnemy.Count - 1; i >= 0; i--)
        {
            EnemyBehavior enemy = SgkSingleton<LevelManager>.Instance.AliveEnemy[i] as EnemyBehavior;
            if(enemy.id == BossCanon_Gun3 ||enemy.id == BossCanon_Gun6 || enemy.id == BossCanon_Gun7)
            {
                // Each listed gun loses all its HP.
                enemy.CurrentHP -= enemy.CurrentHP;
            }
        }


    }

    #endregion

    #region Unity

    private void OnEnable()
    {
        // Subscribed on enable and removed on disable, so only enabled cannons react to state
        // changes.
        SgkSingleton<LevelManager>.Instance.OnStateChange += DieEnemy;
    }

    private void OnDisable()
    {
        SgkSingleton<LevelManager>.Instance.OnStateChange -= DieEnemy;
    }

    private void DieEnemy()
    {
        if (SgkSingleton<LevelManager>.Instance.State == LevelState.Victory)
        {
            if (id == BossCanon_Gun3 ||
                id == BossCanon_Gun6 || id == BossCanon_Gun7)
            {
                Die(EnemyKilledBy.Player);
            }
        }
    }
    #endregion

    #region ActiveEnemyBehavior

    [EnemyAction]
    public void AddEnemyToDoor(TurnManager turnDoorObject)
    {
        if (turnDoorObject.EnemyList.Count > 0)
        {
            // The turn's first enemy is expected to be a BossCannonDoor, and this enemy's
            // MotherTurn is queued on it.
            BossCannonDoor bossCannonDoor = (turnDoorObject.EnemyList[0] as BossCannonDoor);

            bossCannonDoor.SpawnEnemyChildDoor2(MotherTurn);
        }
    }

    #endregion

   
}
