/*
 * Keeps the player's saved progress in one UserProperty held by this singleton, loaded in
 * Initialize and written back whole after each change. Storage is the binary-serialized object as
 * Base64 in ObscuredPrefs under "UserProperty". A missing or unreadable record becomes fresh
 * defaults, which are saved at once. Mutators check any limit they have, update a field, then
 * save.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserManager : TMonoSingleton<UserManager>
{
	private UserProperty m_userProperty;

	private const string m_kUserString = "UserProperty";

	/// <summary>
	/// Upper bound for the three upgrade levels, which start at 1, so each can be raised 19 times.
	/// </summary>
	private const int m_kUpgradeMaxLevel = 20;

	private const string m_kGetSorryReward = "SorryReward";

	public int GetCoin
	{
		get
		{
			return this.m_userProperty.Coin;
		}
	}

	public int GetBestScore
	{
		get
		{
			return this.m_userProperty.BestScore;
		}
	}

	public int GetCurrentItemId
	{
		get
		{
			return this.m_userProperty.CurrentItemId;
		}
	}

	/// <summary>
	/// Returns the live list, so a caller's changes to it reach prefs only when a later method
	/// saves.
	/// </summary>
	public List<int> GetItemList
	{
		get
		{
			return this.m_userProperty.ItemList;
		}
	}

	public List<float> GetItemProbList
	{
		get
		{
			return this.m_userProperty.ItemProbList;
		}
	}

	/// <summary>
	/// The setter replaces the list without saving; call SaveClearedTutorialPhase afterward to
	/// persist it.
	/// </summary>
	public List<TutorialState> ClearedTutorialPhase
	{
		get
		{
			return this.m_userProperty.ClearedTutorialPhase;
		}
		set
		{
			this.m_userProperty.ClearedTutorialPhase = value;
		}
	}

	public int ScoreBonusLevel
	{
		get
		{
			return this.m_userProperty.ScoreBonusLevel;
		}
	}

	public int FreeCoinTime
	{
		get
		{
			return this.m_userProperty.FreeCoinTime;
		}
	}

	public int DailyFreeCoinTime
	{
		get
		{
			return this.m_userProperty.DailyFreeCoinTime;
		}
	}

	public int AttakDamageLevel
	{
		get
		{
			return this.m_userProperty.AttakDamageLevel;
		}
	}

	public int StaminaLevel
	{
		get
		{
			return this.m_userProperty.StaminaLevel;
		}
	}

	public List<int> AchievementList
	{
		get
		{
			return this.m_userProperty.AchievementList;
		}
	}

	public int BlindGiftCount
	{
		get
		{
			return this.m_userProperty.BlindGiftCount;
		}
	}

	public override void Initialize()
	{
		this.loadProperty();
	}

	/// <summary>
	/// A new profile owns item 0, has every item probability at 1 and one zero count per
	/// AchievementType value.
	/// </summary>
	private void initProperty()
	{
		this.m_userProperty = new UserProperty();
		this.initPropertyList();
		this.m_userProperty.ItemList.Add(0);
		this.m_userProperty.ClearedTutorialPhase.Clear();
		this.saveProperty();
	}

	private void saveProperty()
	{
		ObscuredPrefs.SetString("UserProperty", Utility.BytesToBase64String(BinaryUtil<UserProperty>.Serialize(this.m_userProperty)));
	}

	private void loadProperty()
	{
		if (ObscuredPrefs.HasKey("UserProperty"))
		{
			this.m_userProperty = BinaryUtil<UserProperty>.Deserialize(Utility.Base64StringToBytes(ObscuredPrefs.GetString("UserProperty")));
			if (this.m_userProperty == null)
			{
				this.initProperty();
			}
		}
		else
		{
			this.initProperty();
		}
	}

	public bool ChangeCoin(int coin)
	{
		// Rejects a spend the balance cannot cover: with 30 coins, ChangeCoin(-50) gives -20 and
		// returns false, leaving coins unchanged.
		if (this.m_userProperty.Coin + coin < 0)
		{
			return false;
		}
		this.m_userProperty.Coin += coin;
		this.saveProperty();
		return true;
	}

	public void SetBestScore(int currentScore)
	{
		this.m_userProperty.BestScore = currentScore;
		this.saveProperty();
	}

	public void AddGetItem(int itemId)
	{
		// Find yields the matching id or 0 when none matches, so a nonzero id already owned
		// returns without saving.
		if (this.m_userProperty.ItemList.Find((int x) => x == itemId) != 0)
		{
			return;
		}
		this.m_userProperty.ItemList.Add(itemId);
		if (itemId <= 36)
		{
			this.DecreaseItemProb(itemId);
		}
		this.saveProperty();
	}

	public void SaveClearedTutorialPhase()
	{
		this.saveProperty();
	}

	public void DecreaseItemProb(int itemId)
	{
		// Id n uses slot n-1 and each call halves it, so id 1 goes from 1 to 0.5 to 0.25 over two
		// calls.
		this.m_userProperty.ItemProbList[itemId - 1] = this.m_userProperty.ItemProbList[itemId - 1] / 2f;
		this.saveProperty();
	}

	private void initPropertyList()
	{
		for (int i = 0; i < 36; i++)
		{
			this.m_userProperty.ItemProbList.Add(1f);
		}
		// One entry per enum value, since UpdateAchievementList indexes this list by the enum's
		// integer value.
		foreach (AchievementType achievementType in Enum.GetValues(typeof(AchievementType)))
		{
			this.m_userProperty.AchievementList.Add(0);
		}
	}

	public void SetCurrentItemId(int itemId)
	{
		this.m_userProperty.CurrentItemId = itemId;
		this.saveProperty();
	}

	public void IncreaseScoreBonus()
	{
		if (this.m_userProperty.ScoreBonusLevel < m_kUpgradeMaxLevel)
		{
			this.m_userProperty.ScoreBonusLevel++;
			this.saveProperty();
		}
	}

	public void IncreaseStaminaBonus()
	{
		if (this.m_userProperty.StaminaLevel < m_kUpgradeMaxLevel)
		{
			this.m_userProperty.StaminaLevel++;
			this.saveProperty();
		}
	}

	public void IncreaseAttackDamage()
	{
		if (this.m_userProperty.AttakDamageLevel < m_kUpgradeMaxLevel)
		{
			this.m_userProperty.AttakDamageLevel++;
			this.saveProperty();
		}
	}

	public void UpdateAchievementList(AchievementType aType, int value, bool isIncrement = true)
	{
		// Incrementing adds to the count; otherwise the entry keeps the larger value, so stored 5
		// with value 3 stays 5 and value 8 makes it 8.
		if (isIncrement)
		{
			this.m_userProperty.AchievementList[(int)aType] += value;
		}
		else if (this.m_userProperty.AchievementList[(int)aType] < value)
		{
			this.m_userProperty.AchievementList[(int)aType] = value;
		}
		this.saveProperty();
	}

	public void UpdateFreeCoinTime()
	{
		this.m_userProperty.FreeCoinTime = Utility.ConvertToUnixTimestamp(DateTime.UtcNow);
		this.saveProperty();
	}

	public void UpdateDailyFreeCoinTime()
	{
		this.m_userProperty.DailyFreeCoinTime = Utility.ConvertToUnixTimestamp(DateTime.UtcNow);
		this.saveProperty();
	}

	public void UpdateBlindGiftCount()
	{
		this.m_userProperty.BlindGiftCount++;
		this.saveProperty();
	}

	public bool IsGetSorryReward()
	{
		// Only the key's presence counts; the 0 written by SetSorryRewardTrue is never read, and
		// this flag uses plain PlayerPrefs rather than ObscuredPrefs.
		return PlayerPrefs.HasKey("SorryReward");
	}

	public void SetSorryRewardTrue()
	{
		PlayerPrefs.SetInt("SorryReward", 0);
	}
}
