/*
 * Builds the results screen after an escort mission, in the same order as the bombarding results.
 * SlotReward pays the static money, claims the reward, logs the gold and creates the DOTween
 * sequence that the ring and combat energy setups then extend. The screen reports the supply
 * aircraft's remaining health as a percentage and picks a localized fail or complete title from
 * it. It also marks milestone ticks and fills reward slots labelled with their remaining-HP
 * ratios, and leaving restores time scale and loads the menu.
 */
using MoreMountains.Tools;
using I2.Loc;
using System;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class EndProtect : MonoBehaviour
{
	/// <summary>
	/// These are shared statics, read on Start and never reset here.
	/// </summary>
	public static int score = 0;
	public static int money;

	public TextMeshProUGUI txtScore;
	public Image imgMoney;
	public TextMeshProUGUI txtMoney;
	public TextMeshProUGUI txtTotalDestroy;

	public TMPro.TextMeshProUGUI txtTitle;

	public GameObject RingCollect;
	public TextMeshProUGUI txtRing;

	public GameObject combatEnergyCollect;
	public TextMeshProUGUI txtEnergy;

	private Sequence mySequence;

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
		// Order matters, because SlotReward creates mySequence before the event setups append to
		// it.
		SlotReward();
		if (GameStatistic.Instance.isOpenEventNoel)
		{
			SetEventNoel();
		}
		SetCombatEvent();
		CampainLevelManager.Instance.SetChapter(CampainLevelManager.Instance.HighestChapter);
	}

	private void SetEventNoel()
	{
		if (GameStatistic.Instance.ring > 0)
		{
			RingCollect.SetActive(true);
			// At 0.03 s per ring, 100 rings count up over 3 s, after the money and score tweens.
			mySequence.Append(DOTween.To(x =>
			{
				txtRing.text = $"{(int)x}";
			}, 0, GameStatistic.Instance.ring, GameStatistic.Instance.ring * 0.03f));
		}
		else
		{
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

		var rewardData = ProtectionLevelManager.Instance.GetProtectionLevelInfo().reward;
		// Per-slot remaining-HP ratios are read with the rewards before ClaimReward and are shown
		// with a percent sign.
		var valueRemain = ProtectionLevelManager.Instance.GetProtectionLevelInfo().rationHpRemain;

		ProtectionLevelManager.Instance.ClaimReward();
		GameUnitWrapper.Instance.AddMoney(money);
		LogResourceManager.LogResource("source", "complete_protect", "collect", "gold", money);

		var remainHP = ProtectionLevelManager.Instance.GetRemainHp();
		var startHp = ProtectionLevelManager.Instance.GetStartHp();
		// The integer division truncates the percentage toward zero.
		var percentRemain = (int)(remainHP * 100 / startHp);
		txtTotalDestroy.SetText("Supply Aircraft Health: " + percentRemain + "%");
		// Zero or below counts as failure, so any health under 1% also reads as a fail.
		if (percentRemain <= 0)
		{
			txtTitle.SetText(LocalizationManager.GetTermTranslation("key_mission_fail"));
		}
		else
		{
			txtTitle.SetText(LocalizationManager.GetTermTranslation("key_mission_complete"));
		}

		imgMoney.sprite = ResourceChapter.Instance.sprIconNewMoney;
		imgMoney.SetNativeSize();
		// Money counts up at 0.03 s per coin before the score tween, which lasts one second.
		mySequence.Append(DOTween.To(x =>
		{
			txtMoney.text = $"{(int)x}";
		}, 0, (float)money, money * 0.03f));
		mySequence.Append(DOTween.To(x =>
		{
			txtScore.text = $"{(int)x}";
		}, 0, (float)ProtectionLevelManager.Instance.UpdateScore(), 1f));

		var index = ProtectionLevelManager.Instance.GetDatumPoint();
		// With a negative datum point the ticks keep their scene state; otherwise ticks 0 through
		// index are shown.
		if (index >= 0)
		{
			for (var i = 0; i < tick.Length; i++)
			{
				if (i <= index)
				{
					tick[i].gameObject.SetActive(true);
				}
				else
				{
					tick[i].gameObject.SetActive(false);
				}
			}
		}

		// Slots are matched to rewards by index, so the slot array must be at least as long as the
		// reward list; unlisted kinds keep their old text and icon.
		for (var i = 0; i < rewardData.Count; i++)
		{
			var item = uiGruopSlotRewards[i];
			switch (rewardData[i].kind)
			{
				case GameUnit.Money:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}%", valueRemain[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.sprIconNewMoney;
					break;
				case GameUnit.Gem:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}%", valueRemain[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.sprIconNewGem;
					break;
				// Each golden module reward uses one fixed icon rather than an icon per kind.
				case GameUnit.ModuleGoldenAircraft:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}%", valueRemain[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.sprIconGoldenAircraftModule;
					break;
				case GameUnit.ModuleGoldenWingman:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}%", valueRemain[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.sprIconGoldenWingmanModule;
					break;
				case GameUnit.ModuleGoldenDevice:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}%", valueRemain[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.sprIconGoldenDeviceModule;
					break;
				case GameUnit.Boost:
					item.txtAmountItem.SetText("{0}", ((float)rewardData[i].amount));
					item.txtProgess.SetText("{0}%", valueRemain[i]);
					item.iconSlotItemObject.sprite = ResourceChapter.Instance.iconBoostKinds[rewardData[i].kindOfModule];
					break;
				default:
					break;
			}

			item.iconSlotItemObject.SetNativeSize();
		}

		// The log line is appended to the shared statistics string before the upload.
		GameStatistic.Instance.logForServer += "end protect";
		GameStatistic.Instance.UpdateToServer();
	}

	public void OpenNextSceneChapter()
	{
		Time.timeScale = 1;
		LoadingManager.Instance.LoadingSceneWithAnimation("Menu");
		AutoNextMenu.keyMenu = 1;
		DarkTonic.MasterAudio.MasterAudio.PlaySound("UiSfx_Click");
	}
}
