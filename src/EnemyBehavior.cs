/*
 * Drives one enemy's movement, scripted events and campaign-scaled stats. Designer-facing actions
 * marked EnemyAction move the enemy along a pooled copy of a spline path or with DOTween tweens,
 * and many of them end by raising one of eight numbered event groups through SetupEventNewGroup.
 * Movement state is shared: m_splineMove, the spawned path copy in newPathTransform and the move
 * tween in tweenerMove; a new move stops or releases the old one, and RemoveTween releases them
 * all on Die and OnDestroy. Awake sets the spline up and looks up HP and damage for the current
 * chapter and difficulty. Update makes a started free turn follow the enemy, fires delayed events
 * once the enemy is first seen, and can kill an enemy that stays off camera.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using Firebase.Analytics;
using ItchyOwl.ObjectPooling;
using MoreMountains.Tools;
using PathologicalGames;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using SkyGameKit;
using SWS;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using static EnemyBehavior;


/// <summary>
/// RequireComponent guarantees the splineMove that Awake fetches, so m_splineMove is non-null in
/// every method that uses it.
/// </summary>
[RequireComponent(typeof(splineMove))]
public class EnemyBehavior : BaseEnemy
{
    //--------------------> BO SUNG TU TRUOC DEN NAY
    #region Custom Group For Design

    [PropertyOrder(-1000),GUIColor(0.412f,1.0f,0.706f,1.0f)]
    public bool enemyCanStuck;
    /// <summary>
    /// Seconds spent outside the camera in a row. Update adds to it and resets it once the enemy is
    /// visible again, and RemoveTween sets it back to zero.
    /// </summary>
    private float timerEnemyStuck;

    /// <summary>
    /// The eight newGroup events are the targets of EventNewGroup values NewGroup_1 to NewGroup_8,
    /// raised through SetupEventNewGroup by the actions below.
    /// </summary>
    [EnemyEventCustom(displayName = "Sự kiện bổ sung/New Group 1")]
    public EnemyEvent newGroup1;
    [EnemyEventCustom(displayName = "Sự kiện bổ sung/New Group 2")]
    public EnemyEvent newGroup2;
    [EnemyEventCustom(displayName = "Sự kiện bổ sung/New Group 3")]
    public EnemyEvent newGroup3;
    [EnemyEventCustom(displayName = "Sự kiện bổ sung/New Group 4")]
    public EnemyEvent newGroup4;
    [EnemyEventCustom(displayName = "Sự kiện bổ sung/New Group 5")]
    public EnemyEvent newGroup5;
    [EnemyEventCustom(displayName = "Sự kiện bổ sung/New Group 6")]
    public EnemyEvent newGroup6;
    [EnemyEventCustom(displayName = "Sự kiện bổ sung/New Group 7")]
    public EnemyEvent newGroup7;
    [EnemyEventCustom(displayName = "Sự kiện bổ sung/New Group 8")]
    public EnemyEvent newGroup8;

    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Active")]
    public EnemyEvent enemyActive;
    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Deactive")]
    public EnemyEvent enemyDeactive;
    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Dead")]
    public EnemyEvent enemyDead;
    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Custom 1")]
    public EnemyEvent enemyCustom1;
    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Custom 2")]
    public EnemyEvent enemyCustom2;
    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Custom 3")]
    public EnemyEvent enemyCustom3;
    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Custom 4")]
    public EnemyEvent enemyCustom4;
    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Custom 5")]
    public EnemyEvent enemyCustom5;
    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Custom 6")]
    public EnemyEvent enemyCustom6;
    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Custom 7")]
    public EnemyEvent enemyCustom7;
    [EnemyEventCustom(displayName = "Sự kiện dùng code để truy cập - Design không sử dụng/Enemy Custom 8")]
    public EnemyEvent enemyCustom8;

    /// <summary>
    /// For each waypoint group, a unit's param is a waypoint index on the current path.
    /// SetupEventWaypointNewGroup attaches the unit's Invoke to the spline event at that index.
    /// </summary>
    [EnemyEventCustom(paramName = "Point", displayName = "Sự kiện Enemy đi theo Path/Waypoint New Group 1")]
    public EnemyEvent<int> waypointNewGroup1 = new EnemyEvent<int>();
    [EnemyEventCustom(paramName = "Point", displayName = "Sự kiện Enemy đi theo Path/Waypoint New Group 2")]
    public EnemyEvent<int> waypointNewGroup2 = new EnemyEvent<int>();
    [EnemyEventCustom(paramName = "Point", displayName = "Sự kiện Enemy đi theo Path/Waypoint New Group 3")]
    public EnemyEvent<int> waypointNewGroup3 = new EnemyEvent<int>();
    [EnemyEventCustom(paramName = "Point", displayName = "Sự kiện Enemy đi theo Path/Waypoint New Group 4")]
    public EnemyEvent<int> waypointNewGroup4 = new EnemyEvent<int>();
    [EnemyEventCustom(paramName = "Point", displayName = "Sự kiện Enemy đi theo Path/Waypoint New Group 5")]
    public EnemyEvent<int> waypointNewGroup5 = new EnemyEvent<int>();

    /// <summary>
    /// Each unit's param is an HP ratio threshold checked by EventCheckHPEnemy.
    /// </summary>
    [EnemyEventCustom(paramName = "Ratio HP", displayName = "Enemy Behavior/Check HP Enemy")]
    public EnemyEvent<float> eventCheckHP = new EnemyEvent<float>();
    /// <summary>
    /// Each unit's param is a delay in seconds, counted from the first frame the enemy is inside
    /// the camera.
    /// </summary>
    [EnemyEventCustom(paramName = "Delay", displayName = "Enemy Behavior/After Second Visible")]
    public EnemyEvent<float> afterSecondVisible = new EnemyEvent<float>();

    /// <summary>
    /// Fires every HP threshold unit whose param is at or above the given ratio. A unit that fires
    /// has its param set to -1, so later checks with any ratio above -1 skip it. Example: with
    /// units at 0.5 and 0.25, a value of 0.4 fires only the 0.5 unit. A later 0.2 fires the 0.25
    /// unit, and the first unit stays silent.
    /// </summary>
    public void EventCheckHPEnemy(float value)
    {
        if (eventCheckHP != null)
        {
            foreach (EnemyEventUnit<float> _eventUnit in eventCheckHP)
            {
                if (value <= _eventUnit.param)
                {
                    _eventUnit.param = -1;
                    _eventUnit.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Set on the first frame the enemy is inside the camera, so the afterSecondVisible delays
    /// start only once. Die clears it.
    /// </summary>
    private bool isFiredEventAfterSecondVisible;

    #endregion
    //<-------------------- BO SUNG TU TRUOC DEN NAY



    //---------------------------------------------> BEHAVIOR ENEMY PRIVATE SETUP
    #region General behavior Enemy 

    protected splineMove m_splineMove;
    /// <summary>
    /// The free turn started by SetupFreeTurnFollowEnemy. While it is set, Update moves that turn
    /// to this enemy's position every frame. RemoveTween clears it.
    /// </summary>
    private SpawnByNumber turnSpawnNumberFreeTemp;
    /// <summary>
    /// The copy of a path spawned from the "PathPool" pool for this enemy. SetBaseMovementPath and
    /// RemoveTween despawn it only while the pool still reports it as spawned.
    /// </summary>
    protected Transform newPathTransform;
    /// <summary>
    /// The current DOTween move. It is killed before it is replaced, so two tweens never drive the
    /// position at the same time.
    /// </summary>
    private Tweener tweenerMove;
    private TweenParams paramTween;

    [HideInInspector]
    public ParentSpawnByPosition parentSpawnByPosition;

    #endregion
    //<----------------------------- BEHAVIOR ENEMY PRIVATE SETUP

    #region Power Editor Ex
    // ----------------------------> ENEMY POWER EDITOR
    [PropertyOrder(-100)]
    [BoxGroup("Editor Power Enemy")]
    [HideLabel]
    public PowerEnemyEditor powerEnemyEditor;

    [HideInInspector]
    public StateEnemy stateEnemy;

    #endregion
    // <-------------------------------------------------------
    #region Behavior Move Enemy

    protected virtual void Awake()
    {
        // Catmull-Rom is set once here as the spline's path type. SetBaseMovementPath does not
        // change it.
        m_splineMove = GetComponent<splineMove>();
        m_splineMove.pathType = PathType.CatmullRom;
        // Stats are looked up only here, and Awake runs once per object.
        SetupPowerEnemyInPlayGame();
    }

    protected virtual void Start()
    {

    }

    #region All Spline Move

    /// <summary>
    /// Sets up a fresh spline run. closeLoop is applied only with the loop type and is forced off
    /// otherwise. The spline's waypoint events are cleared, and the previous pooled path copy is
    /// despawned before a new one is spawned. With a null newPath, the settings change but no path
    /// is set.
    /// </summary>
    [EnemyAction(displayName = "Enemy Behavior/Set New Path Spline")]
    public void SetBaseMovementPath(
        PathManager newPath = null,
        float speed = 5,
        int startPoint = 0,
        Ease easeType = Ease.Linear,
        PathMode pathMode = PathMode.Ignore,
        splineMove.LoopType loopType = splineMove.LoopType.none,
        bool closeLoop = false,
        WaypointPathEvent waypointEventType = WaypointPathEvent.None
        )
    {
        m_splineMove.speed = speed;
        m_splineMove.easeType = easeType;
        m_splineMove.pathMode = pathMode;
        if (loopType == splineMove.LoopType.loop)
        {
            m_splineMove.closeLoop = closeLoop;
            m_splineMove.loopType = loopType;
        }
        else
        {
            m_splineMove.closeLoop = false;
            m_splineMove.loopType = loopType;
        }

        // The old waypoint listeners are cleared, so listeners from the previous path cannot fire
        // at indexes on the new one.
        m_splineMove.events.Clear();

        if(newPathTransform != null && PoolManager.Pools["PathPool"].IsSpawned(newPathTransform))
        {
            PoolManager.Pools["PathPool"].Despawn(newPathTransform);
        }

        if (newPath != null)
        {
            PoolPathAndMove(newPath, startPoint);
            // The waypoint listeners are attached after the path is set. Only entries below
            // events.Count at that moment receive listeners.
            SetupEventWaypointNewGroup(waypointEventType);
        }
    }

    /// <summary>
    /// Spawns the path copy at the enemy's current position, keeping the path's own rotation, so
    /// the path starts from wherever the enemy is. A Bezier path is calculated first, and its start
    /// index is multiplied by ten, so startPoint 3 becomes 30. A plain PathManager uses the index
    /// as given.
    /// </summary>
    public virtual void PoolPathAndMove(PathManager path, int startPoint)
    {
        newPathTransform = PathologicalGames.PoolManager.Pools["PathPool"].Spawn(path.transform, transform.position, path.transform.rotation);

        BezierPathManager newPathBezier = newPathTransform.GetComponent<BezierPathManager>();
        if (newPathBezier != null)
        {
            newPathBezier.CalculatePath();
            m_splineMove.startPoint = startPoint * 10;
            m_splineMove.SetPath(newPathBezier);
        }
        else
        {
            PathManager newPathBasic = newPathTransform.GetComponent<PathManager>();
            m_splineMove.startPoint = startPoint;
            m_splineMove.SetPath(newPathBasic);
        }

    }

    /// <summary>
    /// None skips the event call. SetupEventNewGroup would also do nothing for None, since it has
    /// no case for it.
    /// </summary>
    [EnemyAction(displayName = "Enemy Behavior/Control Spline/Change Speed Spline")]
    public void ChangeSpeedSpline(float speed, EventNewGroup eventFire)
    {
        m_splineMove.ChangeSpeed(speed);
        if (eventFire != EventNewGroup.None)
        {
            SetupEventNewGroup(eventFire);
        }

    }

    [EnemyAction(displayName = "Enemy Behavior/Control Spline/Pause Spline")]
    public void PauseSpline(float timePause, EventNewGroup eventFire)
    {
        m_splineMove.Pause(timePause);
        // The chosen group fires at once, in the same call that starts the pause.
        SetupEventNewGroup(eventFire);
    }

    [EnemyAction(displayName = "Enemy Behavior/Control Spline/Resume Spline")]
    public void ResumeSpline(float delayResume, EventNewGroup eventFire)
    {
        // Only the resume waits for delayResume. The event group below fires right away, before
        // the spline moves again.
        this.Delay(delayResume, () => { m_splineMove.Resume(); });
        SetupEventNewGroup(eventFire);
    }

    [EnemyAction(displayName = "Enemy Behavior/Control Spline/Teleport Spline")]
    public void TeleportSpline(int teleportPoint, bool pathBezier, EventNewGroup eventFire)
    {
        // Same index scaling as PoolPathAndMove: on a Bezier path waypoint 2 becomes 20. The flag
        // must match the path actually in use.
        if (pathBezier)
            m_splineMove.GoToWaypoint(teleportPoint * 10);
        else
            m_splineMove.GoToWaypoint(teleportPoint);

        SetupEventNewGroup(eventFire);
    }


    [EnemyAction(displayName = "Enemy Behavior/Control Spline/Reverve Spline")]
    public void ReverseSpline()
    {
        m_splineMove.Reverse();
    }
    #endregion

    #region Tween Move

    /// <summary>
    /// Replaces spline movement with a single DOTween move. The spline is stopped and its waypoint
    /// listeners are cleared, so they cannot fire during the tween.
    /// </summary>
    [EnemyAction(displayName = "Enemy Behavior/Tween A Point")]
    public void GoToPointFull(
        Vector3 point,
        float duration,
        float delay,
        Ease easeType,
        bool isRelative,
        EventNewGroup eventStartMoving,
        EventNewGroup eventEndMoving
        )
    {
        m_splineMove.Stop();
        m_splineMove.events.Clear();

        // With isRelative, point is an offset from the position when the tween starts, not a world
        // position.
        paramTween = new TweenParams()
                                    .SetDelay(delay)
                                    .SetRelative(isRelative)
                                    .SetEase(easeType);
        tweenerMove.Kill();
        //Tween new point
        tweenerMove = transform.DOMove(point, duration).SetAs(paramTween);

        // In DOTween, OnStart runs when the tween first starts playing, after any delay, and
        // OnComplete runs when it ends. A tween killed early never raises the end group.
        tweenerMove.OnStart(() => SetupEventNewGroup(eventStartMoving));
        tweenerMove.OnComplete(() => SetupEventNewGroup(eventEndMoving));
    }

    /// <summary>
    /// Same flow as GoToPointFull, but along a path through several points shaped by pathType.
    /// </summary>
    [EnemyAction(displayName = "Enemy Behavior/Tween A Collect Points")]
    public void TweenCollectPoints(
        Vector2[] points,
        float duration,
        float delay,
        Ease easeType,
        PathType pathType,
        bool isRelative,
        EventNewGroup eventStartMoving,
        EventNewGroup eventEndMoving)
    {
        m_splineMove.Stop();
        m_splineMove.events.Clear();

        // Each Vector2 becomes a Vector3 with z set to 0. Absolute points therefore lie on the z =
        // 0 plane.
        Vector3[] vector3s = Array.ConvertAll(points, x => (Vector3)x);

        paramTween = new TweenParams()
                                .SetDelay(delay)
                                .SetEase(easeType)
                                .SetRelative(isRelative);
        tweenerMove.Kill();
        //Tween new point
        tweenerMove = transform.DOPath(vector3s, duration, pathType).SetAs(paramTween);

        tweenerMove.OnStart(() => SetupEventNewGroup(eventStartMoving));
        tweenerMove.OnComplete(() => SetupEventNewGroup(eventEndMoving));
    }
    #endregion

    #region Setup Event Behavior

    /// <summary>
    /// A delay of zero or less fires the group in the same call. A positive delay schedules it
    /// through this.Delay.
    /// </summary>
    [EnemyAction(displayName = "Enemy Behavior/Fire Event with Delay")]
    public void TimingFireEvent(float delayEvent, EventNewGroup eventEvendPause)
    {
        if (delayEvent <= 0)
            SetupEventNewGroup(eventEvendPause);
        else
            this.Delay(delayEvent, () => { SetupEventNewGroup(eventEvendPause); });
    }

    [EnemyAction(displayName = "Enemy Behavior/Fire Event")]
    public void ForceFireEvent(EventNewGroup eventEvendPause)
    {
        SetupEventNewGroup(eventEvendPause);
    }

    /// <summary>
    /// Attaches each unit of the chosen waypoint group to the spline event at the unit's param
    /// index. Units whose index is at or past events.Count are skipped. Example: with 5 spline
    /// events, a unit at 7 is ignored and a unit at 4 is attached. None and unknown values attach
    /// nothing.
    /// </summary>
    private void SetupEventWaypointNewGroup(WaypointPathEvent waypointEventType)
    {
        switch (waypointEventType)
        {
            case WaypointPathEvent.Waypoint_NewGroup_1:
                if (waypointNewGroup1 != null)
                {
                    foreach (EnemyEventUnit<int> _eventWaypointUnit in waypointNewGroup1)
                    {
                        if (_eventWaypointUnit.param < m_splineMove.events.Count)
                        {
                            m_splineMove.events[_eventWaypointUnit.param].AddListener(_eventWaypointUnit.Invoke);
                        }
                    }
                }
                break;
            case WaypointPathEvent.Waypoint_NewGroup_2:
                if (waypointNewGroup2 != null)
                {
                    foreach (EnemyEventUnit<int> _eventWaypointUnit in waypointNewGroup2)
                    {
                        if (_eventWaypointUnit.param < m_splineMove.events.Count)
                        {
                            m_splineMove.events[_eventWaypointUnit.param].AddListener(_eventWaypointUnit.Invoke);
                        }
                    }
                }
                break;
            case WaypointPathEvent.Waypoint_NewGroup_3:
                if (waypointNewGroup3 != null)
                {
                    foreach (EnemyEventUnit<int> _eventWaypointUnit in waypointNewGroup3)
                    {
                        if (_eventWaypointUnit.param < m_splineMove.events.Count)
                        {
                            m_splineMove.events[_eventWaypointUnit.param].AddListener(_eventWaypointUnit.Invoke);
                        }
                    }
                }
                break;
            case WaypointPathEvent.Waypoint_NewGroup_4:
                if (waypointNewGroup4 != null)
                {
                    foreach (EnemyEventUnit<int> _eventWaypointUnit in waypointNewGroup4)
                    {
                        if (_eventWaypointUnit.param < m_splineMove.events.Count)
                        {
                            m_splineMove.events[_eventWaypointUnit.param].AddListener(_eventWaypointUnit.Invoke);
                        }
                    }
                }
                break;
            case WaypointPathEvent.Waypoint_NewGroup_5:
                if (waypointNewGroup5 != null)
                {
                    foreach (EnemyEventUnit<int> _eventWaypointUnit in waypointNewGroup5)
                    {
                        if (_eventWaypointUnit.param < m_splineMove.events.Count)
                        {
                            m_splineMove.events[_eventWaypointUnit.param].AddListener(_eventWaypointUnit.Invoke);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Maps each EventNewGroup value to its field and invokes it. A null field, None, or any value
    /// without a case does nothing, so callers can always pass their choice straight through.
    /// </summary>
    private void SetupEventNewGroup(EventNewGroup typeEvent)
    {
        switch (typeEvent)
        {
            case EventNewGroup.NewGroup_1:
                if (newGroup1 == null)
                {
                    break;
                }
                newGroup1.Invoke();
                break;
            case EventNewGroup.NewGroup_2:
                if (newGroup2 == null)
                {
                    break;
                }
                newGroup2.Invoke();
                break;
            case EventNewGroup.NewGroup_3:
                if (newGroup3 == null)
                {
                    break;
                }
                newGroup3.Invoke();
                break;
            case EventNewGroup.NewGroup_4:
                if (newGroup4 == null)
                {
                    break;
                }
                newGroup4.Invoke();
                break;
            case EventNewGroup.NewGroup_5:
                if (newGroup5 == null)
                {
                    break;
                }
                newGroup5.Invoke();
                break;
            case EventNewGroup.NewGroup_6:
                if (newGroup6 == null)
                {
                    break;
                }
                newGroup6.Invoke();
                break;
            case EventNewGroup.NewGroup_7:
                if (newGroup7 == null)
                {
                    break;
                }
                newGroup7.Invoke();
                break;
            case EventNewGroup.NewGroup_8:
                if (newGroup8 == null)
                {
                    break;
                }
                newGroup8.Invoke();
                break;
        }
    }
    #endregion
    #endregion

    #region Others

    /// <summary>
    /// Turns the wave's GameObject and component on or off together.
    /// </summary>
    [EnemyAction(displayName = "Enemy Behavior/Switcher Scroll Wave")]
    public void ToggleScrollWave(WaveManager scrollWave, bool isActive)
    {
        scrollWave.gameObject.SetActive(isActive);
        scrollWave.enabled = isActive;
    }

    /// <summary>
    /// Tweens the scroll speed ratio from its current value to the end value and raises the event
    /// on completion. The active state is changed immediately and does not wait for the tween.
    /// </summary>
    [EnemyAction(displayName = "Enemy Behavior/Switcher Scroll Wave with Ratio Speed")]
    public void ToggleScrollWaveWithRatioSpeed(ScrollWave scrollWave, bool isActive, float endRatioSpeed, float duration, Ease easeType, EventNewGroup eventFire)
    {
        // A target of 0 is replaced by 1, so this action never tweens the ratio to a stop.
        if (endRatioSpeed == 0)
            endRatioSpeed = 1;

        float tweenValue = scrollWave.speedRatio;

        // The tween runs on the ScrollWave's own ratio and is not stored in tweenerMove, so
        // RemoveTween does not stop it.
        DOVirtual.Float(tweenValue, endRatioSpeed, duration, (x) =>
        {
            scrollWave.speedRatio = x;
        }).SetEase(easeType).OnComplete(() => SetupEventNewGroup(eventFire));

        scrollWave.gameObject.SetActive(isActive);
        scrollWave.enabled = isActive;
    }

    [EnemyAction(displayName = "Enemy Behavior/Change Speed Scroll Background")]
    public void ChangeSpeedScrollBG(float endValueSpeed, float duration, Ease easeType, EventNewGroup eventFire)
    {
        // Tweens the shared DecorationManager scroll speed from its current value. The tween is
        // not stored, so it keeps running if this enemy dies or RemoveTween runs.
        float valueTween = DecorationManager.Instance.speed;
        DOVirtual.Float(valueTween, endValueSpeed, duration, (x) =>
        {
            DecorationManager.Instance.speed = x;
        })
        .SetEase(easeType).OnComplete(() => SetupEventNewGroup(eventFire));
    }


    /// <summary>
    /// Starts the named free turn. If it is a SpawnByNumber and loops is positive, it is re-run on
    /// a fixed interval. While the turn is stored, Update keeps it at this enemy's position.
    /// </summary>
    [EnemyAction(displayName = "Enemy Behavior/Free Wave/Start Turn by Enemy Position")]
    public void SetupFreeTurnFollowEnemy(SpawnByNumber turnSpawnNumberFree, Vector3 offset, int loops)
    {
        turnSpawnNumberFreeTemp = FreeWave.StartTurn(turnSpawnNumberFree.name) as SpawnByNumber;

        if (turnSpawnNumberFreeTemp != null && loops > 0)
        {
            // The interval is the turn's start time, plus one gap per spawned enemy, plus 0.03
            // seconds. Example: timeToBegin 1, timeToNextEnemy 0.5 and number 4 give 1 + 2 + 0.03
            // = 3.03 seconds.
            float delayBeforeExecute = turnSpawnNumberFreeTemp.timeToBegin + (turnSpawnNumberFreeTemp.timeToNextEnemy * turnSpawnNumberFreeTemp.number) + 0.03f;

            this.DoActionEveryTime(delayBeforeExecute, loops, () => turnSpawnNumberFreeTemp.StartWithDelayAndDisplay());
        }

    }



    [EnemyAction(displayName = "Enemy Behavior/Free Wave/Enemy Exit Parent by Turn")]
    public void EnemyExitParentByFreeTurn(EventNewGroup eventFire)
    {
        // The event group below fires in this frame. The reparenting happens one frame later, in
        // the coroutine.
        StartCoroutine(TimerEnemyExitParrentByFreeTurn());
        SetupEventNewGroup(eventFire);
    }

    IEnumerator TimerEnemyExitParrentByFreeTurn()
    {
        yield return null;
        // Moves the enemy under the FreeWave object, keeping its world position, since SetParent's
        // default keeps world position.
        transform.SetParent(FreeWave.Instance.transform);
    }


    [EnemyAction(displayName = "Enemy Behavior/Play Visual Tween")]
    public void DoPlayTweenByID(string idVisualTween, bool isRewind)
    {
        if (isRewind)
        {
            // Rewinding with includeDelay true sends every tween with this id back to its start,
            // so Play replays it from the beginning. Without the rewind, Play only resumes tweens
            // with this id that are paused or not yet started.
            DOTween.Rewind(idVisualTween, true);
        }

        DOTween.Play(idVisualTween);
    }

    [EnemyAction(displayName = "Enemy Behavior/Play Sound")]
    public void DoPlaySound(string nameSound, float delay, EventNewGroup eventFire)
    {
        // The sound and the event group fire together, either after the delay or at once when the
        // delay is zero or less.
        if (delay > 0)
            this.Delay(delay, () =>
            {
                MasterAudio.PlaySound(nameSound);
                SetupEventNewGroup(eventFire);
            });
        else
        {
            MasterAudio.PlaySound(nameSound);
            SetupEventNewGroup(eventFire);
        }

    }

    [EnemyAction(displayName = "Enemy Behavior/Next Loop Map")]
    public void NextLoopMap()
    {
        DecorationManager.Instance.NextParallaxDynamic();
        Debug.Log($"Loop map new index : {DecorationManager.Instance.indexParallaxDynamic}");
    }

    [EnemyAction(displayName = "Enemy Behavior/Spawn Object Warning Enemy")]
    public void SpawnWarningObject(GameObject spawnWarningObject, Vector3 position, float duration)
    {
        // The warning object is taken from GameObjectPooler and recycled after the duration. That
        // delay runs on LevelManager.Instance, not on this enemy.
        GameObject ObjectWarning = GameObjectPooler.Spawn(spawnWarningObject);
        ObjectWarning.transform.position = position;
        LevelManager.Instance.Delay(duration, () => GameObjectPooler.Recycle(ObjectWarning));
    }


    /// <summary>
    /// Starts or stops every controller in the array, then runs the callback at once. The callback
    /// does not wait for any shots to finish.
    /// </summary>
    public void ShotUniBulletHell(UbhShotCtrl[] ubhShotCtrl, bool isActive = true, Action callBack = null)
    {
        int lenght = ubhShotCtrl.Length;
        if (isActive)
        {
            for (int i = 0; i < lenght; i++)
            {
                ubhShotCtrl[i].StartShotRoutine();
            }
        }
        else
        {
            for (int i = 0; i < lenght; i++)
            {
                ubhShotCtrl[i].StopShotRoutine();
            }
        }

        callBack?.Invoke();
    }

    #endregion



    #region Logic Setting Enemy

    /// <summary>
    /// Die the enemy.
    /// </summary>
    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        // Score is added only for kills by the player and only when score is positive. Timeout
        // deaths from Update score nothing.
        if (score > 0 && type.Equals(EnemyKilledBy.Player))
        {
            UIStatePlayInGame.Instance.AddScoreEnemy(score);
        }
        
        // RemoveTween runs after the base Die. It stops movement, despawns the path copy and
        // resets the stuck timer. Clearing the visibility flag afterwards lets the first-sight
        // events fire again in the next life.
        base.Die(type);
        RemoveTween();
        isFiredEventAfterSecondVisible = false;
    }

    [EnemyAction(displayName = "Enemy Behavior/KillTweenByID")]
    public void KillTweenById(string IdVisualTween)
    {
        DOTween.Kill(IdVisualTween);
    }

    /// <summary>
    /// Pauses every tween with this id and plays them again after timeDelay. The delay runs on
    /// LevelManager.Instance.
    /// </summary>
    [EnemyAction(displayName = "Enemy Behavior/PauseTweenByID")]
    public void PauseTweenById(string IdVisualTween, float timeDelay)
    {
        DOTween.Pause(IdVisualTween);
        LevelManager.Instance.Delay(timeDelay, () =>
        {
            DOTween.Play(IdVisualTween);
        });
    }

    /// <summary>
    /// Releases all movement state this enemy holds: the move tween, the spline and its waypoint
    /// listeners, the pooled path copy and the followed free turn. Tweens started by id or through
    /// DOVirtual are not touched.
    /// </summary>
    [EnemyAction(displayName = "Enemy Behavior/Kill All Tween Enemy")]
    public void RemoveTween()
    {
        if(tweenerMove != null)
            tweenerMove.Kill();

        m_splineMove.Stop();
        m_splineMove.events.Clear();

        // The IsSpawned check avoids despawning a path copy the pool has already taken back.
        if (newPathTransform != null && PoolManager.Pools["PathPool"].IsSpawned(newPathTransform))
        {
            PoolManager.Pools["PathPool"].Despawn(newPathTransform);
        }

        if (turnSpawnNumberFreeTemp != null)
        {
            turnSpawnNumberFreeTemp = null;
        }

        // The stuck timer starts again from zero. The first-sight flag is reset in Die, so the next
        // activation fires first-sight events again.
        timerEnemyStuck = 0;
    }

    /// <summary>
    /// Each frame, three independent steps run in this order: the free turn follows the enemy, the
    /// first-sight delays start, and the off-camera timer advances.
    /// </summary>
    public virtual void Update()
    {
        //For Free Turn Follow Enemy
        if (turnSpawnNumberFreeTemp != null)
        {
            // Moves the free turn to this enemy's position every frame, so the turn's spawns start
            // where the enemy is.
            turnSpawnNumberFreeTemp.transform.position = transform.position;
        }

        //For Enemy after second from visible
        if (!isFiredEventAfterSecondVisible)
        {
            // The first frame inside the camera starts a separate delay for each unit, using that
            // unit's param in seconds. This happens once a life; Die clears the flag.
            if (SgkCamera.Inside(transform.position))
            {
                isFiredEventAfterSecondVisible = true;
                if (afterSecondVisible != null)
                {
                    foreach (EnemyEventUnit<float> _afterEvent in afterSecondVisible)
                    {
                        // Each unit waits its own param in seconds. Units at 0.5 and 2 fire half a
                        // second and two seconds after the first sighting.
                        this.Delay(_afterEvent.param, _afterEvent.Invoke);
                    }
                }
            }
        }

        // With enemyCanStuck set, ten seconds in a row outside the camera kill the enemy as a
        // timeout and log an analytics event. Any frame inside the camera restarts the count.
        if (enemyCanStuck)
        {
            if(SgkCamera.Outside(transform.position))
            {
                timerEnemyStuck += Time.deltaTime;
                if (timerEnemyStuck >= 10.0f)
                {
                    // Die resets timerEnemyStuck through RemoveTween, so the log below runs once
                    // per ten-second stretch and not every frame after.
                    Die(EnemyKilledBy.TimeOut);

                    FalconFirebaseLogger.LogEvent(
                        "EnemyIsStuck",
                        new Parameter("EnemyName", this.name),
                        new Parameter("TurnName", MotherTurn?.name),
                        new Parameter("WaveName", MotherTurn?.MotherWave?.name),
                        new Parameter("LevelName", SgkSingleton<LevelManager>.Instance?.name));
                }
            }
            else
            {
                timerEnemyStuck = 0;
            }
        }
    }

    private void OnDestroy()
    {
        // Releases the tween, spline listeners and pooled path copy if the object is destroyed
        // without dying first.
        RemoveTween();
    }

    #endregion


    //----------------------------------> POWER EDITOR ENEMY <-----------------------
    #region Powever Editor Enemy Classes and Fuction
    [Serializable]
    public class PowerEnemyEditor
    {
        /// <summary>
        /// The key passed to every EnemyInfoWrapper lookup for this enemy. The inspector shows it
        /// as read-only.
        /// </summary>
        [PropertyOrder(-2)]
        [ReadOnly]
        [OnInspectorGUI("DrawIndexPower", true)]
        [LabelText("ID Enemy")]
        public string IDEnemyChapter;

        [BoxGroup("Damage Crash Hit Table", true, true)]
        [LabelText("Index Damage Hit")]
        [PropertyOrder(0)]
        public int indexDamageCrashHit;
        [HideInInspector]
        public int damageCrashHit;

        [BoxGroup("HP Table", true, true)]
        [LabelText("Index Start HP")]
        [PropertyOrder(1)]
        public int indexHPEnemyEditor;

        [BoxGroup("Damage Bullet Table", true, true)]
        [PropertyOrder(2)]
        public DamageEnemyEditor[] damageEnemyEditors;

        [BoxGroup("When Crash To Player")]
        [PropertyOrder(0)]
        [ReadOnly]
        public CrashingType crashingType;
    }

    [Serializable]
    public class DamageEnemyEditor
    {
        [ReadOnly]
        public int indexSelectDmg;

        [LabelText("Control Bullet Hell")]
        public UbhShotCtrl ubhShotCtrl;
    }

    /// <summary>
    /// Values 1 to 8 select newGroup1 to newGroup8 in SetupEventNewGroup. None has no case there
    /// and raises nothing.
    /// </summary>
    public enum EventNewGroup
    {
        None = 0,
        NewGroup_1 = 1,
        NewGroup_2 = 2,
        NewGroup_3 = 3,
        NewGroup_4 = 4,
        NewGroup_5 = 5,
        NewGroup_6 = 6,
        NewGroup_7 = 7,
        NewGroup_8 = 8,
    }

    public enum StateEnemy
    {
        Running = 0,
        Sleep = 1,
    }

    /// <summary>
    /// Values 1 to 5 select waypointNewGroup1 to waypointNewGroup5 in SetupEventWaypointNewGroup.
    /// None attaches nothing.
    /// </summary>
    public enum WaypointPathEvent
    {
        None = 0,
        Waypoint_NewGroup_1 = 1,
        Waypoint_NewGroup_2 = 2,
        Waypoint_NewGroup_3 = 3,
        Waypoint_NewGroup_4 = 4,
        Waypoint_NewGroup_5 = 5,
    }

    /// <summary>
    /// Looks up start HP, crash damage and each shot's bullet damage by enemy id, chapter and
    /// difficulty. The chapter is passed as CurrentChapter + 1, so chapter index 0 is looked up as
    /// 1. The same id, chapter and difficulty are used for all three lookups. Only the index
    /// differs.
    /// </summary>
    private void SetupPowerEnemyInPlayGame()
    {
        this.startHP = EnemyInfoWrapper.GetEnemyHP(
            this.powerEnemyEditor.IDEnemyChapter,
            Singleton<CampainLevelManager>.Instance.CurrentChapter + 1,
            this.powerEnemyEditor.indexHPEnemyEditor,
            Singleton<CampainLevelManager>.Instance.CurrentDifficult);

        this.powerEnemyEditor.damageCrashHit = EnemyInfoWrapper.GetEnemyDamageCrash(
                                                    this.powerEnemyEditor.IDEnemyChapter,
                                                    Singleton<CampainLevelManager>.Instance.CurrentChapter + 1,
                                                    this.powerEnemyEditor.indexDamageCrashHit,
                                                    Singleton<CampainLevelManager>.Instance.CurrentDifficult);

        int lenght = powerEnemyEditor.damageEnemyEditors.Length;
        if (lenght > 0)
        {
            foreach (DamageEnemyEditor dmgInfo in powerEnemyEditor.damageEnemyEditors)
            {
                // A row without a controller, or a shot without its shot object, is logged and
                // skipped, so the other rows still get their damage.
                if (dmgInfo.ubhShotCtrl == null)
                {
                    Debug.Log("dmgInfo.ubhShotCtrl == null");
                    continue;
                }
                // Every shot of one controller gets the same damage, looked up from that row's
                // indexSelectDmg.
                int shotCount = dmgInfo.ubhShotCtrl.m_shotList.Count;
                for (int j = 0; j < shotCount; j++)
                {
                    if (dmgInfo.ubhShotCtrl.m_shotList[j] == null)
                    {
                        Debug.Log("dmgInfo.ubhShotCtrl.m_shotList[j] == null");
                        continue;
                    }
                    if (dmgInfo.ubhShotCtrl.m_shotList[j].m_shotObj == null)
                    {
                        Debug.Log("dmgInfo.ubhShotCtrl.m_shotList[j].m_shotObj == null");
                        continue;
                    }
                    dmgInfo.ubhShotCtrl.m_shotList[j].m_shotObj.m_bullet_damage = EnemyInfoWrapper.GetEnemyDamage(
                                                                                this.powerEnemyEditor.IDEnemyChapter,
                                                                                Singleton<CampainLevelManager>.Instance.CurrentChapter + 1,
                                                                                dmgInfo.indexSelectDmg,
                                                                                Singleton<CampainLevelManager>.Instance.CurrentDifficult);
                }
            }
        }
    }
    #endregion
    //<---------------------------------------- POWER EDITOR ENEMY --------------------
}
