using DarkTonic.MasterAudio;
using UnityEngine;
using MoreMountains.Tools;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine.SceneManagement;
using SkyGameKit;
using PathologicalGames;

using Spine.Unity;

public class EnemyParent : EnemyBehavior
{
	#region Set Event
	[EnemyEventCustom (displayName = "Sự kiện dùng để Check Hết Hp")]
	public EnemyEvent CheckHetHp;
	#endregion
	public int numberMoney = 2;
	public GameObject[] money;
	public GameObject BarHp;
	public GameObject ProgessHp;
	public Animator anim;
	#region Render - Box Object
	[Header ("Burn OBject")]
	public GameObject burnObject;
	public GameObject burnDeadBodyObject;

	[Header ("Render - Box Object")]
	public GameObject renderObject;
	public GameObject boxEnemy;
	#endregion

	#region spawnbullet            
	public UbhShotCtrl ubhShotCtrl;
	public UbhShotCtrl ubhShotCtrl2;
	#endregion
	public GameObject Ring;
	public GameObject CombatEnergy;
	int randomRing;
	int randomCombatEnergy;
	string activeSceneName;
	public override long CurrentHP
	{
		get { return _currentHP; }
		set
		{
			_currentHP = value;
			if (State != Enemy_State.DEAD)
			{
				if (CurrentHP <= 0)
				{
					if (BarHp != null)
					{
						BarHp.SetActive(false);
					}
					Die();
					if (!PersistentSingleton<GameStatistic>.Instance.isStopDropMoney) {
						DropMoney ();
					}
					if (PersistentSingleton<GameStatistic>.Instance.isOpenEventNoel) {
						DropRing ();
					}
					if (PersistentSingleton<GameStatistic>.Instance.isOpenEventCombatEnergy) {
						DropCombatEnergy ();
					}
					if (CheckHetHp != null)
					{
						CheckHetHp.Invoke();
					} 
					PersistentSingleton<GameStatistic>.Instance.enemyShipKilledNumber++;
				}
				else
				{
					
					var perHp = (float) CurrentHP/(float) startHP;
					EventCheckHPEnemy (perHp);

					if (ProgessHp != null)
					{						
						ProgessHp.transform.localScale = new Vector3((float)CurrentHP/(float)startHP, ProgessHp.transform.localScale.y, ProgessHp.transform.localScale.z);
					}
					if (BarHp != null)
					{
						BarHp.SetActive(true);
					}
				}
			}

		}
	}

    #region Property BurnObject
	public Transform cacheBurnObject;
	bool checkDieByPlayer;
    #endregion

    [HideInInspector] public bool sendEnemyToParentManager;

	protected override void Awake()
	{
		base.Awake();
		if (burnObject != null)
		{
			cacheBurnObject = Instantiate(burnObject, transform.position, transform.rotation).transform;
			cacheBurnObject.gameObject.SetActive(false);
			cacheBurnObject.SetParent(transform);
		}
	}

	public void DropRing()
	{
		if (Ring != null) {
			int sttDiffcult = (int)Singleton<CampainLevelManager>.Instance.CurrentDifficult;

			if (Singleton<CampainLevelManager>.Instance.HighestLevel > 3) 
			{
				if (SgkSingleton<UIStatePlayInGame>.Instance.timerDefault < 30 && SgkSingleton<UIStatePlayInGame>.Instance.numberRing <= SgkSingleton<UIStatePlayInGame> .Instance.maxDropRing)
				{
					SgkSingleton<UIStatePlayInGame>.Instance.numberRing += randomRing;
					for (int i = 0; i < randomRing; i++)
					{
						PoolManager.Pools["ItemPool"].Spawn(Ring,transform.position,Quaternion.identity);
					}
				}
			}
			else if( sttDiffcult >0)
			{								
				if (SgkSingleton<UIStatePlayInGame>.Instance.timerDefault < 30 && SgkSingleton<UIStatePlayInGame>.Instance.numberRing <= SgkSingleton<UIStatePlayInGame> .Instance.maxDropRing)
				{
					SgkSingleton<UIStatePlayInGame>.Instance.numberRing += randomRing;
					for (int i = 0; i < randomRing; i++)
					{
						PoolManager.Pools["ItemPool"].Spawn(Ring,transform.position,Quaternion.identity);
					}
				}
			}
		}
			
	}

	public void DropCombatEnergy()
	{
		if (CombatEnergy != null) {
			int sttDiffcult = (int)Singleton<CampainLevelManager>.Instance.CurrentDifficult;

			if (Singleton<CampainLevelManager>.Instance.HighestLevel > 3) 
			{
				if (SgkSingleton<UIStatePlayInGame>.Instance.timerDefault < 30 && SgkSingleton<UIStatePlayInGame>.Instance.numberCombatEnergy <= SgkSingleton<UIStatePlayInGame> .Instance.maxDropCombatEnergy)
				{
					SgkSingleton<UIStatePlayInGame>.Instance.numberCombatEnergy += randomCombatEnergy;
					for (int i = 0; i < randomCombatEnergy; i++)
					{
						PoolManager.Pools["ItemPool"].Spawn(CombatEnergy,transform.position,Quaternion.identity);
					}
				}
			}
			else if( sttDiffcult >0)
			{
				if (SgkSingleton<UIStatePlayInGame>.Instance.timerDefault < 30 && SgkSingleton<UIStatePlayInGame>.Instance.numberCombatEnergy <= SgkSingleton<UIStatePlayInGame> .Instance.maxDropCombatEnergy)
				{
					SgkSingleton<UIStatePlayInGame>.Instance.numberCombatEnergy += randomCombatEnergy;
					for (int i = 0; i < randomCombatEnergy; i++)
					{
						PoolManager.Pools["ItemPool"].Spawn(CombatEnergy,transform.position,Quaternion.identity);
					}
				}
			}
		}
	}

    #region Spine            
    public SkeletonAnimation spinAnimation;

    [EnemyAction]
	public void PlaySpinAnimation(string NameAnimation)
	{
        spinAnimation.AnimationName = NameAnimation;
	}
	#endregion

	[EnemyAction]
	public void SetVictory()
	{
		SgkSingleton<LevelManager>.Instance.State = LevelState.Victory;
	}

	[EnemyAction]
	public void DropItem( int SttDropItem, GameObject Item)
	{
		if (SttDropItem == Index + 1)
		{
			PoolManager.Pools["ItemPool"].Spawn(Item, transform.position, Quaternion.identity);
		}
	}

	[EnemyAction]
	public void DropMoney()
    {
        if (money.Length > 0 && money[0] != null && numberMoney > 0)
        {
            for (int i = 0; i < numberMoney; i++)
            {
                PoolManager.Pools["ItemPool"].Spawn(money[Random.Range(0, money.Length)], transform.position, Quaternion.identity);
            }
        }
	}
	
	[EnemyAction]
	public void DropGold()
	{
		if (money [1] != null) {	
			for (int i = 1; i <= numberMoney; i++)
			{
				PoolManager.Pools["ItemPool"].Spawn (money [1], transform.position, Quaternion.identity);
			}
		}
	}

	[EnemyAction]
	public void DropSilver()
	{
		if (money [2] != null) {
			for (int i = 1; i <= numberMoney; i++)
			{
				PoolManager.Pools["ItemPool"].Spawn (money [2], transform.position, Quaternion.identity);
			}
		}
	}

	// UBH
	#region BulletLogic    
	[EnemyAction]
	public void ShotBullet()
	{
		if (ubhShotCtrl != null)
		{
			ubhShotCtrl.StartShotRoutine(0);
		}
	}
	[EnemyAction]
	public void DelayShotBullet(float timdelay)
	{
		if (ubhShotCtrl != null)
		{
			ubhShotCtrl.StartShotRoutine(timdelay);
		}
	}

	[EnemyAction]
	public void DelayShotBullet2(float timdelay)
	{
		if (ubhShotCtrl2 != null)
		{
			ubhShotCtrl2.StartShotRoutine(timdelay);
		}
	}

	[EnemyAction]
	public void StopBullet()
	{
		if (ubhShotCtrl != null)
		{
			ubhShotCtrl.StopShotRoutine();
		}
	}

	[EnemyAction]
	public void StopBullet2()
	{
		if (ubhShotCtrl2 != null)
		{
			ubhShotCtrl2.StopShotRoutine();
		}
	}

	[EnemyAction]
	public void ActiveExplose()
	{
		if (dieExplosion != null)
		{
			Fu.SpawnExplosion(dieExplosion, transform.position, Quaternion.identity);
		}
	}
	#endregion
	// End UBH

	// QUEST
	[EnemyAction]
	public void CompleteQuestKillBoss()
	{
		PersistentSingleton<GameStatistic>.Instance.enemyBossKilledNumber++;
	}

	// ANIMATION
	[EnemyAction]
	public void PlayAnimation(string NameAnimation)
	{
		anim.Play(NameAnimation);
	}

	[EnemyAction]
	public void SetTriggerAnimation(string NameAnimation)
	{
		anim.SetTrigger(NameAnimation);
	}

	[EnemyAction]
	public void StopPointWave(WaveManager pointWave)
	{
		pointWave.enabled = false;
	}

	[EnemyAction]
	public void ResumePointWave(WaveManager pointWave)
	{
		pointWave.enabled = true;
	}

	[EnemyAction]
	public void StateRenderObject(bool state)
	{
		renderObject.SetActive(state);
	}

	[EnemyAction]
	public void StateBoxEnemy(bool state)
	{
		boxEnemy.SetActive(state);
		if(state)
		{
            Debug.Log(gameObject.name);
			stateEnemy = StateEnemy.Running;
		}
		else
		{
			stateEnemy = StateEnemy.Sleep;
		}
	}

    [EnemyAction]
    public void StateBoxBoss(bool state)
    {
        boxEnemy.SetActive(state);
    }

    [EnemyAction]
	public void StateBoss(bool stateRuning)
	{
		if(stateRuning)
		{
			stateEnemy = StateEnemy.Running;
		}
		else
		{
			stateEnemy = StateEnemy.Sleep;
		}
	}

	[EnemyAction]
	public void StateBurnObject(bool state)
	{
		burnObject.SetActive(state);
	}

	// SET PROPERTY BurnObject
	[EnemyAction]
	public void ActiveMineBurn()
	{
		if (cacheBurnObject != null)
		{
			cacheBurnObject.gameObject.SetActive(true);
            cacheBurnObject.SetParent(transform.parent);
		}
	}

	[EnemyAction]
	public void ActiveDeadBodyBurn()
	{
		if (burnDeadBodyObject != null)
		{
			Fu.SpawnExplosion(burnDeadBodyObject, transform.position, transform.rotation);
		}
	}

	[EnemyAction]
	public void LookAtToPlayer()
	{
		LockOnTarget lockOnTarget = GetComponent <LockOnTarget>();
		if(lockOnTarget != null)
		{
			lockOnTarget.FindTarget();
		}
	}
	[EnemyAction]
	public void LookAtToPlayerDirMinusY()
	{		
		LookAtAxisY lookAtAxisY = GetComponent<LookAtAxisY>();
		if (lookAtAxisY != null)
		{
			lookAtAxisY.FindTarget();
		}
	}

	[EnemyAction]
	public void ActiveBattleShip()
	{	
		parentSpawnByPosition.ActiveTurnParentSpawnByPosition();
	}

	[EnemyAction]
	public void CheckDieByPlayer()
	{
		checkDieByPlayer = true;
	}
	[EnemyAction]
	public void KillDieEnemy()
	{
		if (checkDieByPlayer)
		{
			DeadBattleshipParentByPlayer();
		}
		else
		{
			DeadBattleshipParentByDeadZone();
		}
	}

	[EnemyAction]
	[Sirenix.OdinInspector.Button()]
	public void DeadBattleshipParentByPlayer()
	{
		foreach(var enemyParent in parentSpawnByPosition.listEnemyBehaviorDeads)
		{
			EnemyParent cacheEnemyParent = enemyParent.GetComponent<EnemyParent>();
			cacheEnemyParent.sendEnemyToParentManager = false;
			cacheEnemyParent.Die(EnemyKilledBy.Player);
		}

		foreach(var enemyParent in parentSpawnByPosition.listEnemyBehaviors)
		{
			EnemyParent cacheEnemyParent = enemyParent.GetComponent<EnemyParent>();
			cacheEnemyParent.sendEnemyToParentManager = false;
			cacheEnemyParent.Die(EnemyKilledBy.Player);
		}

		parentSpawnByPosition = null;
	}

	[EnemyAction]
	[Sirenix.OdinInspector.Button()]
	public void DeadBattleshipParentByDeadZone()
	{
		foreach(var enemyParent in parentSpawnByPosition.listEnemyBehaviorDeads)
		{
			EnemyParent cacheEnemyParent = enemyParent.GetComponent<EnemyParent>();
			cacheEnemyParent.sendEnemyToParentManager = false;
			cacheEnemyParent.Die(EnemyKilledBy.DeadZone);
		}

		foreach(var enemyParent in parentSpawnByPosition.listEnemyBehaviors)
		{
			EnemyParent cacheEnemyParent = enemyParent.GetComponent<EnemyParent>();
			cacheEnemyParent.sendEnemyToParentManager = false;
			cacheEnemyParent.Die(EnemyKilledBy.DeadZone);
		}

		parentSpawnByPosition = null;
	}

	[Sirenix.OdinInspector.Button()]
	void ForceDieTestUnit()
	{
		parentSpawnByPosition.SendRemoveEnemyToParent(this);
	}

	public override void Restart()
	{
		base.Restart();
		if (BarHp != null)
			BarHp.SetActive(false);
		checkDieByPlayer = false;
		sendEnemyToParentManager = true;
		if (cacheBurnObject != null)
		{
			cacheBurnObject.gameObject.SetActive(false);
			cacheBurnObject.transform.position = transform.position;
			cacheBurnObject.SetParent(transform);
		}

		if (PersistentSingleton<GameStatistic>.Instance.isOpenEventNoel) {
			activeSceneName = SceneManager.GetActiveScene().name;
			if (activeSceneName.Contains("Level")) {
				randomRing = 1;
			} else if (activeSceneName.Contains("Protect")) {
				randomRing = 1;
			} else if (activeSceneName.Contains("Bombarding")) {
				randomRing = 1;
			}
		}

		if (PersistentSingleton<GameStatistic>.Instance.isOpenEventCombatEnergy) {
			activeSceneName = SceneManager.GetActiveScene().name;
			if (activeSceneName.Contains("Level")) {
				randomCombatEnergy = 1;
			} else if (activeSceneName.Contains("Protect")) {
				randomCombatEnergy = 1;
			} else if (activeSceneName.Contains("Bombarding")) {
				randomCombatEnergy = 1;
			}
		}
	}

	public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
	{ 
		if (sendEnemyToParentManager && parentSpawnByPosition != null)
		{
			parentSpawnByPosition.SendRemoveEnemyToParent(this);
		}
		else
		{
			base.Die(type);
			sendEnemyToParentManager = true;
		}
	}
	#region Shakes
	[EnemyAction]
	public void ShakeCamera()
	{
	}
    #endregion
}
