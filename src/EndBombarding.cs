/*
 * Builds the results screen after a bombarding mission. On Start it pays the static money into the
 * wallet, claims the level reward, logs the gold, and fills in the destroyed-base count, milestone
 * ticks and reward slots. It queues count-up tweens on one DOTween sequence in this order: money,
 * score, then the ring and combat energy counters when their events are on. It then sets the
 * campaign chapter to the highest one and reports to the server, and OpenNextSceneChapter restores
 * normal time scale and loads the menu.
 */
using System;
using Sirenix.OdinInspector;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class EndBombarding : MonoBehaviour
{
	/// <summary>
	/// These are static, so the values are shared across instances and scenes and are read here on
	/// Start without being reset.
	/// </summary>
	public static int score = 0;
	public static int money;

	public TextMeshProUGUI txtScore;
	public Image imgMoney;
	public TextMeshProUGUI txtMoney;
	public TextMeshProUGUI txtTotalDestroy;

	public GameObject RingCollect;
	public TextMeshProUGUI txtRing;

	public GameObject combatEnergyCollect;
	public TextMeshProUGUI txtEnergy;

	private Sequence mySequence;

	/// <summary>
	/// Milestone tick marks in order; entries up to the datum point index are shown.
	/// </summary>
	public Transform[] tick;

	[TableList]
	public UIGroupSlotReward[] uiGruopSlotRewards;

	[Serializable]
	public class UIGroupSlotReward
	{
		public Image iconSlotItemObject;
		public TextMeshProUGUI txtProgess;
		public TextMeshProUGUI txtAmountItem;
	}
	void Start()
	{
		// SlotReward must run first because it creates mySequence, which the event setups append
		// to.
		SlotReward();
		if (GameStatistic.Instance.isOpenEventNoel)
		{
			SetEventNoel();
		}
        SetCombatEvent();

        CampainLevelManager.Instance.SetChapter(CampainLevelManager.Instance.HighestChapter);
    }

	private void SetEventNoel() {
		if (GameStatistic.Instance.ring > 0)
		{
			RingCollect.SetActive(true);
			// The count-up takes 0.03 s per ring, so 200 rings animate over 6 seconds, after the
			// tweens already queued.
			mySequence.Append(DOTween.To(x =>
			{
				txtRing.text = $"{(int)x}";
			}, 0, GameStatistic.Instance.ring, GameStatistic.Instance.ring * 0.03f));
		}
		else {
			RingCollect.SetActive(false);
		}
	}

    private void SetCombatEvent()
    {
        if (CombatEventManager.Instance.IsInEvent())
        {
            combatEnergyCollect.SetActive(true);
            mySequence.Append(DOTween.To(x =>
            {
                txtEnergy.text = $"{(int)x}";
            }, 0, GameStatistic.Instance.combatEnergy, GameStatistic.Instance.combatEnergy * 0.03f));
        }
        else
        {
            combatEnergyCollect.SetActive(false);
        }
    }

    void SlotReward()
	{
		mySequence = DOTween.Sequence();
		
		// The reward list and per-slot thresholds are read before ClaimReward and are indexed in
		// step with the slot UI.
		var rewardData = BombardingLevelManager.Instance.GetBombardingLevelInfo().reward;
		var valueIsReached = BombardingLevelManager.Instance.GetBombardingLevelInfo().numberOfBase;

		BombardingLevelManager.Instance.ClaimReward();
		GameUnitWrapper.Instance.AddMoney(money);
		LogResourceManager.LogResource("source", "complete_bombarding", "collect", "gold", money);

		var numberOfBaseDestroyed = BombardingLevelManager.Instance.GetNumberOfBaseDestroyed();
		txtTotalDestroy.SetText("Building Destroyed: " + numberOfBaseDestroyed);

		imgMoney.sprite = ResourceChapter.Instance.sprIconNewMoney;
		imgMoney.SetNativeSize();

		// Money counts up at 0.03 s per coin, so 500 coins take 15 s, and the score tween waits
		// for it because a Sequence plays appended tweens in turn.
		mySequence.Append(DOTween.To(x =>
		{
			txtMoney.text = $"{(int)x}";
		}, 0, (float)money, money * 0.03f));
		mySequence.Append(DOTween.To(x =>
		{
			txtScore.text = $"{(int)x}";
		}, 0, (float)BombardingLevelManager.Instance.UpdateScore(), 1f));

		var index = BombardingLevelManager.Instance.GetDatumPoint();
		// A negative index leaves every tick as set in the scene; index 1 with four ticks shows
		// the first two.
		if (index >= 0) {
			for (var i = 0; i < tick.Length; i++) {
				if (i <= index) {
					tick[i].gameObject.SetActive(true);
				} else {
					tick[i].gameObject.SetActive(false);
				}
			}
		}

		// Each reward needs a slot at the same index; unlisted kinds leave the slot's text and
		// icon unchanged but still resize its icon.
		for (var i = 0; i < rewardData.Count; i++)
		{
			var item = uiGruopSlotRewards[i];

			switch (rewardData[i].kind)
			{
				case GameUnit.Money:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}", valueIsReached[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.sprIconNewMoney;
					break;
				case GameUnit.Gem:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}", valueIsReached[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.sprIconNewGem;
					break;
				case GameUnit.ModuleAircraft:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}", valueIsReached[i]);
					// Module icons are picked by kindOfModule within the matching icon array.
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.iconAircraftKinds[rewardData[i].kindOfModule];
					break;
				case GameUnit.ModuleWingman:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}", valueIsReached[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.iconWingManKinds[rewardData[i].kindOfModule];
					break;
				case GameUnit.ModuleDevice:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}", valueIsReached[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.iconDeviceKinds[rewardData[i].kindOfModule];
					break;
				case GameUnit.Boost:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}", valueIsReached[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.iconBoostKinds[rewardData[i].kindOfModule];
					break;
				default:
					break;
			}

			item.iconSlotItemObject.SetNativeSize();
		}

		GameStatistic.Instance.logForServer += "end bombarding";
		GameStatistic.Instance.UpdateToServer();
	}
	public void OpenNextSceneChapter() {
		Time.timeScale = 1;
		LoadingManager.Instance.LoadingSceneWithAnimation("Menu");
		AutoNextMenu.keyMenu = 1;
		DarkTonic.MasterAudio.MasterAudio.PlaySound("UiSfx_Click");
	}
}
