/*
 * Shows the quit-confirmation popup. Open blocks game input and shows an AdMob banner at the
 * bottom, Yes quits the application, and No or the popup's kNo button closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor;
using PelbeLor.Library;

public class UIPopUpExit : UIBase
{
	bool m_isInit;

	public override void Initialize()
	{
		m_isInit = false;

		m_popUp = new UIPopUp(gameObject, PopUpButtonType.kNo, OnClickNo);

		Close();
	}

	public void OnClickYes()
	{
		SoundManager.Instance.PlaySound(SoundType.kFxButton);

		SystemManager.Instance.Quit();
	}

	public void OnClickNo()
	{
		SoundManager.Instance.PlaySound(SoundType.kFxButton);

		Close();
	}

	public override void Open()
	{
		base.Open();

		UIManager.Instance.PopUpOpen();

		DRABEROAdManager.Instance.InitAdMob();

		DRABEROAdManager.Instance.ShowAdMobMiddleBanner(GoogleMobileAds.Api.AdPosition.Bottom);

		GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(false);
	}

	public override void Close()
	{
		base.Close();

		// Initialize calls Close once to hide the popup. That first call only sets m_isInit and
		// skips the pop-up count, the banner and the input steps.
		if (!m_isInit)
		{
			m_isInit = true;
			return;
		}

		UIManager.Instance.PopUpClose();

		DRABEROAdManager.Instance.HideAdMobMiddleBanner();

		GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(true);
	}

}
