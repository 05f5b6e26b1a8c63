using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class UIGameService : UIBase
{
	// members ----------------------------
	GameObject m_btAndroidLeaderBoard;
	GameObject m_btIosLeaderBoard;
	GameObject m_btAndroidAchievement;
	GameObject m_btIosAchievenment;

	// methods ----------------------------
	public UIGameService() : base() { }

	public override void Initialize()
	{
		m_popUp = new UIPopUp( gameObject, UIPopUp.OnEscapDown.Allow, Close );
		m_btAndroidLeaderBoard = transform.Find( "BackPanel/BtAndroidLeader" ).gameObject;
		m_btIosLeaderBoard = transform.Find( "BackPanel/BtIosLeader" ).gameObject;
		m_btAndroidAchievement = transform.Find( "BackPanel/BtAndroidAchieve" ).gameObject;
		m_btIosAchievenment = transform.Find( "BackPanel/BtIosAchieve" ).gameObject;
		setSwitchPlatformButtons();
	}

	public override void Open()
	{
		TMonoSingleton<UIManager>.Instance.PopUpOpen();
		base.Open();
	}

	public override void Close()
	{
		TMonoSingleton<UIManager>.Instance.PopUpClose();
		base.Close();
	}

	public void OnClickLeaderBoard()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound( SoundType.kFxButton );
		TMonoSingleton<DRABEROGameServiceManager>.Instance.ShowLeaderBoardUI();
	}

	public void OnClickAchievement()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound( SoundType.kFxButton );
		TMonoSingleton<DRABEROGameServiceManager>.Instance.ShowAchievementUI();
	}

	void setSwitchPlatformButtons()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			m_btAndroidLeaderBoard.SetActive( false );
			m_btAndroidAchievement.SetActive( false );
			m_btIosLeaderBoard.SetActive( true );
			m_btIosAchievenment.SetActive( true );
		}
		else
		{
			m_btAndroidLeaderBoard.SetActive( true );
			m_btAndroidAchievement.SetActive( true );
			m_btIosLeaderBoard.SetActive( false );
			m_btIosAchievenment.SetActive( false );
		}
	}
} // class UIGameService : UIBase
