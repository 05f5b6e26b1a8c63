/*
 * Mission popup for three missions. Initialize builds per-row arrays from children named Mission1
 * to Mission3, and SetData fills the rows and the next unlock reward from MissionManager and the
 * outfit data. Open refreshes everything each time. A skip takes coins and animates the coin
 * label, then marks the mission done in the animation's callback. When all missions are clear, it
 * plays the stamp animation, levels up, unlocks the outfit the new level reaches and saves.
 */
using UnityEngine;
using UnityEngine.UI;

using PelbeLor.Library;
using PelbeLor.Library.Unity;
using PelbeLor.Library.GoogleServices;
using System;

public class UIMission : UIBase
{
	private Text[] m_missionText;
	private Text[] m_missionSkipCost;

	private Button[] m_btSkip;

	private Image[] m_Icon;
	private Image[] m_CheckIcon;

	private Text m_levelText;


	private Text m_nextLevelText;
	/// <summary>
	/// Sets the array sizes and the Mission1..Mission3 child names. The MissionManager text and
	/// cost arrays need at least this many entries.
	/// </summary>
	private const int m_kMissionCount = 3;

	private Image m_bearIcon;

	private Text m_nextRewardLevel;

	private Text m_lbMission;
	private Text m_lbUnlock;

	private Animator m_stampAnimator;
	private const string m_kStampAni = "stamp00";
	/// <summary>
	/// Level of the next outfit unlock, set by SetData. The skip flow reads it after levelling up.
	/// </summary>
	private int m_unlockLevel;

	public override void Initialize()
	{
		m_popUp = new UIPopUp(gameObject, 1, OnClickExit);

		m_missionText = new Text[m_kMissionCount];
		m_missionSkipCost = new Text[m_kMissionCount];

		m_btSkip = new Button[m_kMissionCount];

		m_Icon = new Image[m_kMissionCount];
		m_CheckIcon = new Image[m_kMissionCount];

		m_levelText = transform.Find("PanelBack/PanelBack/MissionBack/ImgLevel/Text").GetComponent<Text>();

		m_nextLevelText = transform.Find("PanelBack/PanelBack/RewardBack/LvText").GetComponent<Text>();
		m_bearIcon = transform.Find("PanelBack/PanelBack/RewardBack/Icon").GetComponent<Image>();

		for (int i = 0; i < m_kMissionCount; i++) {
			// Child names are 1-based, so row i maps to Mission{i+1}.
			m_missionText[i] = transform.Find(string.Format("PanelBack/PanelBack/MissionBack/Mission{0}/Text", i + 1)).GetComponent<Text>();
			m_missionSkipCost[i] = transform.Find(string.Format("PanelBack/PanelBack/MissionBack/Mission{0}/BtClicked/Text", i + 1)).GetComponent<Text>();
			m_btSkip[i] = transform.Find(string.Format("PanelBack/PanelBack/MissionBack/Mission{0}/BtClicked", i + 1)).GetComponent<Button>();
			m_Icon[i] = transform.Find(string.Format("PanelBack/PanelBack/MissionBack/Mission{0}/Icon", i + 1)).GetComponent<Image>();
			m_CheckIcon[i] = transform.Find(string.Format("PanelBack/PanelBack/MissionBack/Mission{0}/CheckIcon", i + 1)).GetComponent<Image>();
		}

		m_lbMission = transform.Find("PanelBack/PanelBack/MissionTitle").GetComponent<Text>();
		m_lbUnlock = transform.Find("PanelBack/PanelBack/RewardBack/Text").GetComponent<Text>();
		m_stampAnimator = transform.Find ("PanelBack/PanelBack/Stamp/StampAni").GetComponent<Animator> ();
		SetData();

		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(transform, true);
	}

	private void SetData()
	{
		string[] strMission = TMonoSingleton<MissionManager>.Instance.GetMissionText();
		int[] missionSkipCost = TMonoSingleton<MissionManager>.Instance.GetMissionSkipCost();

		int level = TMonoSingleton<MissionManager>.Instance.GetMissionLevel();

		// "00" pads to two digits, so level 7 shows as "Lv.07".
		m_levelText.text = "Lv." + level.ToString("00");

		for (int i = 0; i < m_kMissionCount; i++) {
			m_missionText[i].text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString(strMission[i]);
			m_missionText[i].font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont(strMission[i]);

			m_missionSkipCost[i].text = missionSkipCost[i].ToString();

			var clear = TMonoSingleton<MissionManager>.Instance.IsMissionClear(i);

			// A cleared row turns orange and shows its check icon; an uncleared row keeps the
			// darker gold and its skip button.
			m_missionText[i].color = clear ? new Color(0.9019f, 0.4588f, 0.0588f) : new Color(0.7607f, 0.5568f, 0f);
			m_CheckIcon[i].gameObject.SetActive(clear);
			m_btSkip[i].gameObject.SetActive(!clear);

			m_Icon[i].sprite = TMonoSingleton<MissionManager>.Instance.GetSprite(i);
		}

		m_unlockLevel = 1;
		OutfitType unlockOutfit = OutfitType.Invaild;

		// Walks the outfits in enum order, skipping Invaild, and stops at the first one whose
		// unlockLevel is above level - 1. With unlock levels 5 and 10 and level 6, the check 5 < 5
		// fails and 5 < 10 stops at the 10 outfit. If no outfit stops the loop, the last enum
		// value is kept.
		foreach (OutfitType type in System.Enum.GetValues(typeof(OutfitType))) {
			m_unlockLevel = TMonoSingleton<DataManager>.Instance.OutfitDataStorage.OutfitDataPack[(int)type].unlockLevel;
			unlockOutfit = type;

			if (unlockOutfit == OutfitType.Invaild)
				continue;

			if (level - 1 < m_unlockLevel)
				break;
		}

		// BossImg is indexed by the outfit number shifted by +1 for Gorila and by -1 for every
		// other outfit.
		int bossSpriteIndex = unlockOutfit == OutfitType.Gorila ? 1 : -1;
		m_bearIcon.sprite = TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.BossImg[(int)unlockOutfit + bossSpriteIndex];

		m_nextLevelText.text = "Lv." + m_unlockLevel.ToString("00");

		m_lbMission.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.mission");
		m_lbMission.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.mission");

		m_lbUnlock.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.unlock");
		m_lbUnlock.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.unlock");
	}

	public override void Open()
	{
		TMonoSingleton<UIManager>.Instance.PopUpOpen();
		// The best score is hidden while this popup is up; UINotice.Open also hides it when this
		// popup is active.
		TMonoSingleton<UIManager>.Instance.uiNotice.SetBestScoreActive(false);

		// The stamp stays hidden until an all-clear plays it.
		m_stampAnimator.gameObject.SetActive (false);
		SetData();
		base.Open();
	}

	public override void Close()
	{
		TMonoSingleton<UIManager>.Instance.PopUpClose();
		base.Close();
	}

	public void OnClickSkipButton(int index)
	{
		// The cost goes to ChangeCoin as a negative amount. A true result runs the skip after the
		// coin animation, and a false one opens the purchase UI.
		if (TMonoSingleton<UserManager>.Instance.ChangeCoin(-TMonoSingleton<MissionManager>.Instance.GetMissionSkipCost()[index]))
		{
			// The skip runs only after the 0.2-second coin animation, with touches disabled
			// meanwhile.
			TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin(() => {
				TMonoSingleton<MissionManager>.Instance.MissionSkip(index);

				if (TMonoSingleton<MissionManager>.Instance.IsMissionAllClear())
				{
						// Refreshing first shows every row as cleared and recomputes m_unlockLevel
						// for the level before LevelUp.
						SetData();
					this.m_stampAnimator.gameObject.SetActive(true);
					this.m_stampAnimator.Play(m_kStampAni);
						StartCoroutine(STSUtility.PlayAndWaitForAnimation(this.m_stampAnimator, m_kStampAni, () => {
						this.m_stampAnimator.gameObject.SetActive(false);
						// The level is captured before LevelUp so the max-level case below can
						// still be detected.
						int currentLevel = TMonoSingleton<MissionManager>.Instance.GetMissionLevel();
						TMonoSingleton<MissionManager>.Instance.LevelUp();

						// level -1이 m_unlockLevel과 같을 때.
						if (TMonoSingleton<MissionManager>.Instance.GetMissionLevel() - 1 == m_unlockLevel 
							&& !TMonoSingleton<CostumeManager>.Instance.GetOutfitList[m_unlockLevel / 5])
						{
							TMonoSingleton<UIManager>.Instance.uiEffect.GetBearEffect((OutfitType)(m_unlockLevel / 5));
							TMonoSingleton<CostumeManager>.Instance.SetOutfitList((OutfitType)(m_unlockLevel / 5)); 
						}

						// 이전이 30레벨이고, 해금되지 않은 캐릭터일 경우 30레벨 해금인데 에러가 나서 체크.
						if (currentLevel == MissionManager.kMaxLevel && !TMonoSingleton<CostumeManager>.Instance.GetOutfitList[m_unlockLevel / 5])
						{
							TMonoSingleton<UIManager>.Instance.uiEffect.GetBearEffect((OutfitType)(m_unlockLevel / 5));
							TMonoSingleton<CostumeManager>.Instance.SetOutfitList((OutfitType)(m_unlockLevel / 5));
						}
						// Refreshes the popup for the new level before saving.
						SetData();
						TMonoSingleton<MissionManager>.Instance.SaveProperty();
					}));
				}
				else
				{
					TMonoSingleton<MissionManager>.Instance.SaveProperty();
					SetData();
				}
			}, 0.2f, true);
		}
		else
		{
			TMonoSingleton<UIManager>.Instance.UiPurchase.Open();
		}
	}

	public void OnClickExit()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
		Close();
		// Leaving this popup always opens the boost UI next.
		TMonoSingleton<UIManager>.Instance.UiBoost.Open();
	}
}
