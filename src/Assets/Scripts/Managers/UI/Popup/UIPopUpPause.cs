/*
 * Pause popup. Open pauses the system and the game, hides input and opens the mission popup, and
 * Resume, Stop and Restart each close both popups. m_isPlayGame is set by Restart and keeps Close
 * from resuming the game. Initialize calls Close once to hide the popup, and that first call
 * returns before resuming anything.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor;

public class UIPopUpPause : UIBase
{
	bool m_isInit;

	bool m_isPlayGame;

	public override void Initialize()
	{
		m_isInit = false;

		m_popUp = new UIPopUp(gameObject, PopUpButtonType.kYes, OnClickResume);

		Close();
	}

	public void OnClickResume()
	{
		SoundManager.Instance.PlaySound(SoundType.kFxButton);

		// During the slice and boss tutorial steps, input comes back only if the tutorial
		// currently allows it.
		if (TutorialManager.Instance.CurrentTutorialState == TutorialState.kSlice || TutorialManager.Instance.CurrentTutorialState == TutorialState.kBoss)
		{
			if (TutorialManager.Instance.CurrentTutorialInputActive)
			{
				GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(true);
			}
		}
		else
		{
			GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(true);
		}

		UIManager.Instance.UIPopUpMission.Close();

		Close();
	}

	public void OnClickStop()
	{
		SoundManager.Instance.PlaySound(SoundType.kFxButton);

		UIManager.Instance.UIPopUpMission.Close();

		// Close resumes the system and the game before the boost screen opens and StopGame runs.
		Close();

		UIManager.Instance.uiGame.Close();

		UIManager.Instance.UiBoost.Open();

		UIManager.Instance.uiEffect.DisableAll();

		GameManager.Instance.StopGame();
	}

	public void OnClickReStart()
	{
		SoundManager.Instance.PlaySound(SoundType.kFxButton);  

		GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(true);

		GameManager.Instance.ReStartGame();
		
		UIManager.Instance.uiEffect.DisableAll();

		m_isPlayGame = true;

		UIManager.Instance.UIPopUpMission.Close();

		Close();
	}

	public override void Open()
	{
		base.Open();

		UIManager.Instance.PopUpOpen();

		GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(false);

		UIManager.Instance.UIPopUpMission.Open();

		SystemManager.Instance.Pause();
		GameManager.Instance.Pause();

		m_isPlayGame = false;
	}

	public override void Close()
	{
		base.Close();

		UIManager.Instance.PopUpClose();

		if (!m_isInit)
		{
			m_isInit = true;
			return;
		}

		SystemManager.Instance.Resume();

		if (!m_isPlayGame)
		{
			GameManager.Instance.Resume();
		}
	}
	
}
