/*
 * Tracks bingo on a 6 by 6 grid of item ids 1–36 held in UserManager's list. Completing a row or
 * column grants a reward item, and owning all twelve line rewards grants one more.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class BingoManager : TMonoSingleton<BingoManager> 
{
	public const int kBingoMaxIndex = 6;
	public int RewardRowItemId;
	public int RewardColItemId;
	// Use this for initialization



	public override void Initialize ()
	{
		RewardRowItemId = 0;
		RewardColItemId = 0;
	}
	public void BingoCheck(int itemId)
	{
		RowCheck(itemId);
		ColCheck(itemId);

	}

	public void RowCheck(int itemId)
	{
		// Rows run 1–6, 7–12 and so on. itemId 8 gives row 1 and checks ids 7–12, and a full row
		// grants 36 + 2 = 38, so row rewards are 37–42.
		int row = (itemId-1)/kBingoMaxIndex;
		RewardRowItemId =0;
		for(int i = 1; i <= kBingoMaxIndex; i++)
		{
			if(!TMonoSingleton<UserManager>.Instance.GetItemList.Contains(row*kBingoMaxIndex+i))
				return; 
		}

		RewardRowItemId =kBingoMaxIndex*kBingoMaxIndex + (row+1);
		TMonoSingleton<UserManager>.Instance.AddGetItem(RewardRowItemId);
	}

	public void ColCheck(int itemId)
	{
		// Columns are ids col, col+6, ..., col+30. itemId 8 gives col 2, checks 2, 8, 14, 20, 26
		// and 32, and grants 36 + 6 + 2 = 44, so column rewards are 43–48. A multiple of 6 such as
		// 12 maps to column 6.
		int col = itemId%kBingoMaxIndex;
		RewardColItemId =0;
		if(col == 0) col = kBingoMaxIndex;

		for(int i = 0; i < kBingoMaxIndex; i++)
		{
			if(!TMonoSingleton<UserManager>.Instance.GetItemList.Contains(col+kBingoMaxIndex*i))
				return; 
		}

		RewardColItemId =kBingoMaxIndex*kBingoMaxIndex +kBingoMaxIndex + col;
		TMonoSingleton<UserManager>.Instance.AddGetItem(RewardColItemId);

	}

	public bool SpecialItemCheck ()
	{
		// Checks ids 37–48, every row and column reward, and grants 49 only when all of them are
		// owned.
		for(int i = kBingoMaxIndex*kBingoMaxIndex+1;i< kBingoMaxIndex*kBingoMaxIndex + kBingoMaxIndex*2+1;i++)
		{
			if(!TMonoSingleton<UserManager>.Instance.GetItemList.Contains(i))
				return false;
		}

		TMonoSingleton<UserManager>.Instance.AddGetItem(kBingoMaxIndex*kBingoMaxIndex + kBingoMaxIndex*2+1);
		return true;
	}
}
