/*
 * Runs the continue-after-death popup. Opening it pauses the system and the game, hides input and
 * shows the coin price. The player can then pay coins, watch a reward video or end the run. Both
 * continue paths raise the Continue mission count, call playGame to restore the run according to
 * how the character died, and then Close. m_isPlayGame is set by playGame and cleared by Open, and
 * Close calls GameManager.Resume only when it is false, since a continue restarts play through
 * GameManager.Continue instead.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor;
using PelbeLor.Library;

public class UIPopUpContinue : UIBase
{
	#region StoreElement

	const string m_kPurchaseMoneyIDString = "";

	#endregion


	private int m_continueCoinPrice;
	private Text m_continueCoinPriceText;

	GameData m_GameData;
	Animator m_aniImgBear;

	bool m_isPlayGame;

	private Button m_btContinueAds;

	private GameObject m_imgFree;
	private GameObject m_imgDisableFree;

	/// <summary>
	/// Must run before Open, because Open uses the bear animator and ads button found here. The
	/// popup's single kYes button is wired to end the run.
	/// </summary>
	public override void Initialize()
	{
		m_popUp = new UIPopUp(gameObject, PopUpButtonType.kYes, OnClickGoResult);

		m_GameData = DataManager.Instance.gameDataStorage.GetGameData((int)MissionType.Continue);
		m_continueCoinPrice = m_GameData.continueCoin;

		m_aniImgBear = transform.Find("ImgBear").GetComponent<Animator>();

		m_btContinueAds = transform.Find("BtContinueAds").GetComponent<Button>();
		m_imgFree = m_btContinueAds.transform.Find("ImgFree").gameObject;
		m_imgDisableFree = m_btContinueAds.transform.Find("ImgDFree").gameObject;
	}

	public void OnClickContinueCoins()
	{
		SoundManager.Instance.PlaySound(SoundType.kFxButton);

		m_aniImgBear.speed = 0f;
		
		// ChangeCoin gets the negated price. A false result opens the purchase screen and leaves
		// this popup open with the bear animation still stopped.
		if (UserManager.Instance.ChangeCoin(-DataManager.Instance.gameDataStorage.GetGameData((int)MissionType.Continue).continueCoin))
		{
			GameManager.Instance.gameWorld.MissionCountDict[MissionType.Continue]++;

			// Play resumes only through the endContinueCoin callback passed to UpdateCoin.
			UIManager.Instance.uiNotice.UpdateCoin(endContinueCoin, 0.6f, true);
		}
		else
		{
			UIManager.Instance.UiPurchase.Open();
		}
	}

	private void endContinueCoin()
	{
		playGame();

		Close();
	}

	public void OnClickContinueAds()
	{
		SoundManager.Instance.PlaySound(SoundType.kFxButton);

		m_aniImgBear.speed = 0f;
	
		// The bear stays frozen while the video plays. The callback restarts its animation whether
		// or not the reward was earned, and only a successful view continues the run.
		DRABEROAdManager.Instance.ShowIronSourceRewardVideo((success) =>
		{
			if (success)
			{
				RePlay();
			}
				
			VideoFinish();
		});
	}

	public void VideoFinish(bool success = false)
	{
		m_aniImgBear.speed = 1f;
	}

	void RePlay()
	{
		GameManager.Instance.gameWorld.MissionCountDict[MissionType.Continue]++;

		playGame();

		Close();
	}
	void playGame()
	{
		UIManager.Instance.uiGame.Open();

		DeadType deadType = GameManager.Instance.gameWorld.character.GetDeadType;

		// A bomb death adds the extra time to the clock, while a time-over or boss death sets the
		// clock to exactly that time. A boss death always resets the boss display, and a bomb
		// death does so only during a boss battle.
		switch (deadType)
		{
			case DeadType.kBomb:
				GameManager.Instance.gameWorld.AddTime(DataManager.Instance.gameDataStorage.GetGameData((int)MissionType.Continue).extraTime);

				if (GameManager.Instance.IsBossBattle())
				{
					playGameBossSetting();
				}
				break;

			case DeadType.kTimeOver:
				GameManager.Instance.gameWorld.SetGameTime(DataManager.Instance.gameDataStorage.GetGameData((int)MissionType.Continue).extraTime);
				break;

			case DeadType.kBoss:
				GameManager.Instance.gameWorld.SetGameTime(DataManager.Instance.gameDataStorage.GetGameData((int)MissionType.Continue).extraTime);
				playGameBossSetting();
				break;

			default:
				break;
		}

		// Spawning restarts only outside boss battles and only when CheckRespawn allows it.
		if (!GameManager.Instance.IsBossBattle())
		{
			if (GameManager.Instance.CheckRespawn())
			{
				GameManager.Instance.RestartSpawn();
			}
		}

		GameManager.Instance.gameWorld.character.InitDeadType();

		GameManager.Instance.gameWorld.RemoveAllSpawnObject();

		GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(true);

		GameManager.Instance.Continue();  

		UIManager.Instance.uiStanby.Open();

		m_isPlayGame = true;
	}

	public bool CheckRespawn()
    {
		return true;
    }

	private void playGameBossSetting()
	{
		UIManager.Instance.uiEffect.EffectSetActive(EffectState.kResult, false);
		GameManager.Instance.gameWorld.character.Initialize((int)CharacterState.kIdle);

		Boss currentBoss = GameManager.Instance.GetCurrentBoss();

		UIManager.Instance.uiGame.GetUIBossState.Open(currentBoss.BossFaceIcon);
		UIManager.Instance.uiGame.GetUIBossState.UpdateBossHP(currentBoss.GetBossHP);

		currentBoss.BossAnimator.Play("boss00_idle");
	}

	public void OnClickGoResult()
	{
		GameManager.Instance.FinishGame();

		Close();
	}

	public override void Open()
	{
		base.Open();

		m_aniImgBear.speed = 1f;

		UIManager.Instance.PopUpOpen();
		SystemManager.Instance.Pause();
		GameManager.Instance.Pause();
		UIManager.Instance.uiNotice.Open();

		m_continueCoinPriceText = GameObject.Find("Price").GetComponent<Text>();
		m_continueCoinPriceText.text = string.Empty + m_continueCoinPrice;

		GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(false);

		m_isPlayGame = false;

		m_btContinueAds.interactable = true;
		m_imgFree.SetActive(true);
		m_imgDisableFree.SetActive(false);
	}

	void disabledAdsButton()
	{
		m_btContinueAds.interactable = false;
		m_imgFree.SetActive(false);
		m_imgDisableFree.SetActive(true);
	}

	public override void Close()
	{
		base.Close();

		UIManager.Instance.uiNotice.Close();

		UIManager.Instance.PopUpClose();
		SystemManager.Instance.Resume();

		GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(true);

		if (!m_isPlayGame)
		{
			GameManager.Instance.Resume();
		}
	}

	public bool IsAct()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Holding a press plays the bear animation at 15 times normal speed, and releasing sets it
	/// back to 1.
	/// </summary>
	public void OnScreenPointerDown()
    {
		m_aniImgBear.speed = 15f;
	}

	public void OnScreenPointerUp()
    {
		m_aniImgBear.speed = 1f;
	}
}
