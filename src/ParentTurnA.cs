/*
 * Spawns one parent enemy and drives rounds of ChildTurnA groups around it. Awake builds the Root
 * Imagine transform and hands it, together with timeToBegin, to every child turn. When the parent
 * enemy is set up, that transform moves under it, and just after the start delay the first round's
 * enemies are activated. Update then tests each activated round's flags against its started-enemy
 * count or its timer; each round that ends activates the next one and fires the parent's next
 * custom event. When no child enemy is started in any round, all round state resets, a new root is
 * built and the parent's enemyActive fires again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Random = UnityEngine.Random;
using Sirenix.OdinInspector;
using SkyGameKit;

public class ParentTurnA : TurnManager
{
    #region Variable

    /// <summary>
    /// Flags may be combined. AllEnemyDead overrides NumberToNext, while Time is tested on its own,
    /// so whichever condition is met first ends the round.
    /// </summary>
    [Flags]
    public enum ConditionNextRound
    {
        AllEnemyDead = 1 << 0,
        NumberToNext = 1 << 1,
        Time = 1 << 2,
    }

    [Serializable]
    public class ListRound
    {
        [OnInspectorGUI("UpdateGUI", true)]
        public ConditionNextRound nextRound;
        [ShowIf("_isShowNumberToNext", true)]
        public int numberToNext;
        [ShowIf("_isShowTimeToNext", true)]
        public int timeToNext;
        /// <summary>
        /// Cleared once this round has triggered the next, so it triggers at most once until the
        /// reset in Update.
        /// </summary>
        [HideInInspector]
        public bool running = true;

        [HideInInspector]
        public bool _isShowNumberToNext;
        [HideInInspector]
        public bool _isShowTimeToNext;

        /// <summary>
        /// Accumulates from the round's activation while Time is set. It keeps growing after the
        /// round has stopped running.
        /// </summary>
        [ReadOnly]
        [ShowIf("_isShowTimeToNext", true)]
        public float deltaTime;
        public List<ChildTurnA> lstChildTurn;

        public int TotalEnemyInPool
        {
            get
            {
                int enemiesInPool = 0;
                foreach (var _childTurn in lstChildTurn)
                {
                    foreach (var _enemy in _childTurn.EnemyList)
                    {
                        if (_enemy.State == EnemyState.Stop)
                            enemiesInPool++;
                    }
                }

                return enemiesInPool;
            }
        }

        /// <summary>
        /// Only Started enemies count; every round condition and the reset test use this figure.
        /// </summary>
        public int TotalEnemyInStart
        {
            get
            {
                int enemiesStarted = 0;

                foreach (var _childTurn in lstChildTurn)
                {
                    foreach (var _enemy in _childTurn.EnemyList)
                    {
                        if (_enemy.State == EnemyState.Started)
                        {
                            enemiesStarted++;
                        }
                    }
                }

                return enemiesStarted;
            }
        }

        /// <summary>
        /// Mirrors the flags into the booleans that the ShowIf attributes read; it runs on each
        /// inspector draw.
        /// </summary>
        private void UpdateGUI()
        {
            if (nextRound.HasFlag(ConditionNextRound.NumberToNext))
            {
                _isShowNumberToNext = true;
            }
            else
            {
                _isShowNumberToNext = false;
            }

            if (nextRound.HasFlag(ConditionNextRound.Time))
            {
                _isShowTimeToNext = true;
            }
            else
            {
                _isShowTimeToNext = false;
            }
        }
        /// <summary>
        /// Control Event Manager
        /// </summary>
        public void ActiveEventEnemyActive()
        {
            foreach (var _childTurn in lstChildTurn)
            {
                _childTurn.FireEventEnemyActive();
            }
        }
        /// <summary>
        /// Active STT Bone On Enemy In Round
        /// </summary>
        /// <param name="avatar"></param>
        public void ActiveSTTBone(AvatarSpine avatar)
        {
            var lengthLstAvatar = avatar.lstSkeletonSpine.Count;

            foreach (var _childTurn in lstChildTurn)
            {
                var lengthChild = _childTurn.position.Count;
                // Child turns whose sttBone list does not hold one entry per position are skipped.
                // Otherwise enemy i goes onto the avatar bone whose sttBone equals sttBone[i], and
                // EnemyList needs at least position.Count entries.
                if (_childTurn.sttBone.Count == lengthChild)
                {
                    for (int i = 0; i < lengthChild; i++)
                    {
                        for (int j = 0; j < lengthLstAvatar; j++)
                        {
                            // If several avatar entries share the number, the last one matched
                            // keeps the enemy.
                            if(_childTurn.sttBone[i] == avatar.lstSkeletonSpine[j].sttBone)
                            _childTurn.EnemyList[i].transform.SetParent(avatar.lstSkeletonSpine[j].transformBone);
                        }
                    }
                }
            }
        }
    }

    [ToggleGroup("IsShowRoundManager", "Round Manager")]
    public bool IsShowRoundManager;

    [ToggleGroup("IsShowRoundManager")]
    public List<ListRound> listRound;

    [ToggleGroup("IsShowRoundManager")]
    [ReadOnly]
    public int nextIndexRound;
    [ToggleGroup("IsShowRoundManager")]
    [ReadOnly]
    public bool roundParentActive;

    [Header("Bone Imagine")]
    public bool isSyncBoneImagine = true;

    [HideInInspector]
    public Transform boneImagine;

    const string nameRootImagine = "Root Imagine";
    /// <summary>
    /// Caps activation at 100 rounds even when listRound holds more.
    /// </summary>
    private int maxRound = 100;
    /// <summary>
    /// Spawn schedules and reports this many parent enemies.
    /// </summary>
    private int number = 1;
    private float timeToNextEnemy;
    #endregion

    #region Get Set

    private int CountRound
    {
        get
        {
            return listRound.Count;
        }
    }

    /// <summary>
    /// Sums started enemies over every round, including rounds not yet activated.
    /// </summary>
    private int CurrentEnemyAllRound
    {
        get
        {
            int enemiesStarted = 0;
            foreach (var _listRound in listRound)
            {
                enemiesStarted += _listRound.TotalEnemyInStart;
            }

            return enemiesStarted;
        }
    }
    #endregion

    #region Mono  
    private void Awake()
    {
        CreateBone();
    }
    #endregion
    /// <summary>
    /// Create new Group Round
    /// </summary>
    private void CreateBone()
    {
        // Each call makes a new transform and repoints every child turn to it, so the reset in
        // Update gives the next parent a fresh root.
        boneImagine = new GameObject().transform;
        boneImagine.name = nameRootImagine;
        boneImagine.SetParent(transform);
        foreach (var _listRound in listRound)
        {
            foreach (var childTurn in _listRound.lstChildTurn)
            {
                childTurn.rootParent = boneImagine;
                childTurn.timeToBegin = timeToBegin;
            }
        }
    }
    #region Core
    protected override int Spawn()
    {
        // Each spawn starts the custom events again from enemyCustom1.
        _countCustomEvent = 0;
        this.DoActionEveryTime(timeToNextEnemy, number, () =>
        {
            // Su dung hok Return noi dung
            SpawnEnemy();
        });

        return number;
    }

    protected override bool BeforeSetFieldAndAction(BaseEnemy input)
    {
        StartCoroutine(TimerActiveParent(input));
        return base.BeforeSetFieldAndAction(input);
    }

    protected IEnumerator TimerActiveParent(BaseEnemy input)
    {
        // The root moves under the parent enemy at once, so children parented to it follow that
        // enemy.
        boneImagine.SetParent(input.transform);
        // Waits 0.1 seconds past timeToBegin, the same start delay that every child turn received
        // in CreateBone.
        yield return new WaitForSeconds(timeToBegin + 0.1f);
        // First Round
        ActiveNextRound();
        // Start Event
        roundParentActive = true;

        // With syncing off, child enemies are moved from the root onto the avatar's skeleton bones
        // that match their sttBone numbers.
        if (!isSyncBoneImagine)
        {
            var avatar = input.GetComponent<AvatarSpine>();
            if (avatar != null)
            {
                foreach (var _listRound in listRound)
                {
                    _listRound.ActiveSTTBone(avatar);
                }
            }
        }
    }

    /// <summary>
    /// Force Next Round
    /// </summary>
    public void ActiveNextRound()
    {
        // Past the last round or maxRound this does nothing, while Update still fires the next
        // custom event after calling it.
        if (nextIndexRound < CountRound && nextIndexRound < maxRound)
        {
            Debug.Log("Active Child Round: " + nextIndexRound);
            listRound[nextIndexRound].ActiveEventEnemyActive();
            nextIndexRound++;
        }
    }
    private void Update()
    {
        if (roundParentActive)
        {
            // GetRange copies the activated rounds, so a round activated during this pass is first
            // tested on the next frame.
            foreach (var _listRound in listRound.GetRange(0, nextIndexRound))
            {
                if (_listRound.nextRound.HasFlag(ConditionNextRound.AllEnemyDead))
                {
                    if (_listRound.running)
                    {
                        if (_listRound.TotalEnemyInStart <= 0)
                        {
                            ActiveNextRound();
                            FireCustomEvent();
                            _listRound.running = false;
                        }
                    }
                }
                else
                {
                    if (_listRound.nextRound.HasFlag(ConditionNextRound.NumberToNext))
                    {
                        // Example: with numberToNext 2 and five started enemies the round holds;
                        // on the first frame at most two remain started, the next round begins.
                        if (_listRound.running)
                            if (_listRound.TotalEnemyInStart <= _listRound.numberToNext)
                            {
                                ActiveNextRound();
                                FireCustomEvent();
                                _listRound.running = false;
                            }
                    }
                }

                if (_listRound.nextRound.HasFlag(ConditionNextRound.Time))
                {
                    _listRound.deltaTime += Time.deltaTime;
                    if (_listRound.running)
                    {
                        // With timeToNext 5, the round ends on the first frame its accumulated
                        // time reaches five seconds.
                        if (_listRound.deltaTime >= _listRound.timeToNext)
                        {
                            ActiveNextRound();
                            FireCustomEvent();
                            _listRound.running = false;
                        }
                    }
                }
            }

            // Clear data when die all
            if (CurrentEnemyAllRound == 0)
            {
                // Round checks then stay off until TimerActiveParent runs for a newly set up
                // parent.
                roundParentActive = false;
                nextIndexRound = 0;
                // Create New
                CreateBone();

                foreach (var _listRound in listRound)
                {
                    _listRound.deltaTime = 0;
                    _listRound.running = true;
                }

                // EnemyList must hold at least one enemy here, because FireEventEnemyActive reads
                // its first entry without a check.
                FireEventEnemyActive();
            }
        }
    }

    /// <summary>
    /// Values 0 to 7 select enemyCustom1 to enemyCustom8; from 8 on, calls do nothing until the
    /// next Spawn.
    /// </summary>
    int _countCustomEvent;
    void FireCustomEvent()
    {
        if (_countCustomEvent < 8)
        {
            BaseEnemy _enemy = null;
            if(EnemyList == null  || EnemyList.Count == 0)
            {
                return;
            }

            // Only the first listed enemy receives the events, and only while it is not stopped; a
            // skipped call leaves the counter unchanged, so the same event is tried next time.
            if (EnemyList[0].State != EnemyState.Stop)
            {
                _enemy = EnemyList[0];
            }

            if (_enemy != null)
            {
                switch (_countCustomEvent)
                {
                    case 0:
                        _enemy.gameObject.GetComponent<EnemyBehavior>().enemyCustom1?.Invoke();
                        break;
                    case 1:
                        _enemy.gameObject.GetComponent<EnemyBehavior>().enemyCustom2?.Invoke();
                        break;
                    case 2:
                        _enemy.gameObject.GetComponent<EnemyBehavior>().enemyCustom3?.Invoke();
                        break;
                    case 3:
                        _enemy.gameObject.GetComponent<EnemyBehavior>().enemyCustom4?.Invoke();
                        break;
                    case 4:
                        _enemy.gameObject.GetComponent<EnemyBehavior>().enemyCustom5?.Invoke();
                        break;
                    case 5:
                        _enemy.gameObject.GetComponent<EnemyBehavior>().enemyCustom6?.Invoke();
                        break;
                    case 6:
                        _enemy.gameObject.GetComponent<EnemyBehavior>().enemyCustom7?.Invoke();
                        break;
                    case 7:
                        _enemy.gameObject.GetComponent<EnemyBehavior>().enemyCustom8?.Invoke();
                        break;
                }

                _countCustomEvent++;
            }
        }
    }

    void FireEventEnemyActive()
    {
        BaseEnemy _enemy = null;
        if (EnemyList[0].State != EnemyState.Stop)
        {
            _enemy = EnemyList[0];
        }

        if (_enemy != null)
        {

            _enemy.gameObject.GetComponent<EnemyBehavior>().enemyActive?.Invoke();

        }
    }

    #endregion
}
