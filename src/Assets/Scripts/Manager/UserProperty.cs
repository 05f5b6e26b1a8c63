/*
 * Plain serializable record of a player's progress that UserManager saves and loads as a whole;
 * upgrade levels start at 1, everything else at zero or empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserProperty
{
	public int Coin;

	public int BestScore;

	public int CurrentItemId;

	public int FreeCoinTime;

	public int DailyFreeCoinTime;

	public int BlindGiftCount;

	public int ScoreBonusLevel = 1;

	public int StaminaLevel = 1;

	public int AttakDamageLevel = 1;

	public List<int> ItemList = new List<int>();

	public List<float> ItemProbList = new List<float>();

	public List<TutorialState> ClearedTutorialPhase = new List<TutorialState>();

	public List<int> AchievementList = new List<int>();
}
