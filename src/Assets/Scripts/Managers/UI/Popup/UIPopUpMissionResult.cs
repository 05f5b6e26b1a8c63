/*
 * Shows the mission result. Open fills in the mission icons, clear checks and level text, plays
 * the appear animation and closes the panel after one second. Close levels missions up when all
 * are clear, grants the outfit tied to m_unlockLevel, saves mission progress, and deactivates the
 * panel only after the disappear animation ends.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIPopUpMissionResult : UIBase
{
	private Animator m_Animator;
	private const string m_kAniAppear = "Ani_mission_result_appear";
	private const string m_kAniDisappear = "Ani_mission_result_disappear";
	private const float closeTime = 1.0f;

	private Text m_missionLevelText;
	private Image[] m_missionImg;
	private Image[] m_missionCheck;

	private int m_unlockLevel;

	public override void Initialize()
	{
		m_Animator = GetComponent<Animator>();

		m_missionLevelText = transform.Find("MissionPanel/LevelImage/Text").GetComponent<Text>();

		m_missionImg = new Image[(int)MissionCountType.kMax];
		m_missionCheck = new Image[(int)MissionCountType.kMax];
		for (int i = 0; i < (int)MissionCountType.kMax; i++)
		{
			m_missionImg[i] = transform.Find(string.Format("MissionPanel/MissionImage{0}", i)).GetComponent<Image>();
			m_missionCheck[i] = transform.Find(string.Format("MissionPanel/CheckIcon{0}", i)).GetComponent<Image>();
		}

		base.Initialize();
	}

	public override void Open()
	{
		base.Open();

		updateValues();
	
		m_Animator.Play(m_kAniAppear);

		StartCoroutine(PlayClose(closeTime));
	}

	public override void Close()
	{
		// Returning when the panel is inactive stops the level-up and save from running twice and
		// keeps a coroutine from starting on an inactive object.
		if(!gameObject.activeSelf)
        {
			return;
        }
		
		if (MissionManager.Instance.IsMissionAllClear())
		{
			int currentMissionLevel = MissionManager.Instance.GetMissionLevel();

			MissionManager.Instance.LevelUp();

			// 이미지가바뀔때 레벨표시 최신화되서 -1감소
			if (MissionManager.Instance.GetMissionLevel() - 1 == m_unlockLevel)
			{
				// Outfits are indexed by unlock level divided by five, so an m_unlockLevel of 10
				// selects outfit 2. The outfit is granted only if it is not already owned.
				if (!CostumeManager.Instance.GetOutfitList[m_unlockLevel/5])
				{
					UIManager.Instance.uiEffect.GetBearEffect((OutfitType)(m_unlockLevel / 5));
					CostumeManager.Instance.SetOutfitList((OutfitType)(m_unlockLevel / 5));
				}
			}

			// Reaching the last level grants the same outfit even when the level check above did
			// not match.
			if (currentMissionLevel == MissionManager.kMaxLevel)
			{
				if (!CostumeManager.Instance.GetOutfitList[m_unlockLevel / 5])
				{
					UIManager.Instance.uiEffect.GetBearEffect((OutfitType)(m_unlockLevel / 5));
					CostumeManager.Instance.SetOutfitList((OutfitType)(m_unlockLevel / 5));
				}
			}
		}

		MissionManager.Instance.SaveProperty();

		m_Animator.Play(m_kAniDisappear);

		StartCoroutine(STSUtility.PlayAndWaitForAnimation(m_Animator, m_kAniDisappear, () =>
		{
			base.Close();
		}));
	}

	void updateValues()
	{
		for (int i = 0; i < (int)MissionCountType.kMax; i++)
		{
			m_missionImg[i].sprite = MissionManager.Instance.GetSprite(i);

			if (MissionManager.Instance.IsMissionClear(i))
			{
				m_missionCheck[i].gameObject.SetActive(true);
			}
			else
			{
				m_missionCheck[i].gameObject.SetActive(false);
			}
		}

		int currentMissionLevel = MissionManager.Instance.GetMissionLevel();

		m_missionLevelText.text = "Lv." + currentMissionLevel.ToString("00");

		// Walks the outfit types in enum order, skips kNormal, and stops at the first type whose
		// unlock level is above the completed level. At Lv.05 it stops at the first unlock level
		// greater than 4. If no type qualifies, the last type's unlock level remains.
		m_unlockLevel = 1;
		OutfitType avaterReward = OutfitType.Invaild;
		foreach (OutfitType type in Enum.GetValues(typeof(OutfitType)))
		{
			m_unlockLevel = DataManager.Instance.OutfitDataStorage.OutfitDataPack[(int)type].unlockLevel;
			avaterReward = type;

			if (avaterReward == OutfitType.kNormal)
			{
				continue;
			}

			if (currentMissionLevel-1 < m_unlockLevel)
			{
				break;
			}
		}
	}

	IEnumerator PlayClose(float time)
	{
		yield return new WaitForSeconds(time);

		Close();
	}
}
