/*
 * Controls the gacha screen: a back button, a re-gacha button, and a full-screen touch button that
 * advances the animation, with the animations themselves run through GachaManager's AniController.
 * The opener sets IsType so that Close returns to the screen it came from. Re-gacha charges the
 * coin price from game data entry 1, and only after the coin display finishes updating does it
 * reset the buttons and replay the sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class UIGacha : UIBase
{
	// class params ----------------------
	public enum UITYPE
	{
		UIRESULT = 0,
		UIITEM
	}

	// Members ---------------------------

	private Button m_btScreen;
	private GameObject m_btBack;
	private GameObject m_btReGacha;
	private Text m_textGachaGold;

	/// <summary>
	/// Set by whoever opens this screen, and read in Close to pick the screen to reopen.
	/// </summary>
	[HideInInspector] public UITYPE IsType;

	// Methods ---------------------------

	// ----- init -----
	public override void Initialize()
	{
		// Escape is routed to OnClickBack, so it does nothing while the back button is hidden.
		m_popUp = new UIPopUp( gameObject, UIPopUp.OnEscapDown.Close, OnClickBack );
		m_btScreen = transform.Find( "BtScreenTouch" ).GetComponent<Button>();
		// The touch button stays hidden until TouchButtonEnable, so a tap cannot advance the
		// animation early.
		m_btScreen.gameObject.SetActive( false );
		m_btBack = transform.Find( "BtBack" ).gameObject;
		m_btReGacha = transform.Find( "BtReGacha" ).gameObject;
		m_textGachaGold = m_btReGacha.transform.Find( "TextGold" ).GetComponent<Text>();
		// The same game data entry supplies both the price shown here and the amount charged in
		// OnClickReGacha.
		GameData gameData = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData( 1 );
		m_textGachaGold.text = gameData.blindGiftCoin.ToString();

		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform( m_btBack.transform );
	}

	// ----- active method -----
	public override void Open()
	{
		base.Open();
		TMonoSingleton<UIManager>.Instance.uiNotice.SetBestScoreActive( false );
		// Back and re-gacha stay hidden until some animation step calls ActiveButtons(true).
		ActiveButtons( false );
	}

	public void InsertGachaAni()
	{
		m_btScreen.gameObject.SetActive( false );
		TMonoSingleton<GachaManager>.Instance.AniController.PlayInsertAni();
	}

	public override void Close()
	{
		base.Close();
		TMonoSingleton<GachaManager>.Instance.AniController.CloseGacha();
		// 뒤로 갈 화면.
		if( IsType == UITYPE.UIRESULT )
		{
			TMonoSingleton<UIManager>.Instance.UiBoost.Open();
			TMonoSingleton<UIManager>.Instance.UiBingo.Close();
		}
		else if( IsType == UITYPE.UIITEM )
		{
			TMonoSingleton<UIManager>.Instance.UiItemPanel.Open();
		}
	}

	public void OpenGetItemBingoBoard()
	{
		TMonoSingleton<GachaManager>.Instance.AniController.SetGachaState( GachaState.kBingo );
		TMonoSingleton<UIManager>.Instance.UiBingo.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		TMonoSingleton<UIManager>.Instance.UiBingo.Open();
		TMonoSingleton<UIManager>.Instance.UiBingo.PlayGetItemBingoAni();
	}

	// ----- button -----
	public void TouchButtonEnable()
	{
		m_btScreen.gameObject.SetActive( true );
	}

	public void GetItemCountTime()
	{
		// Advances the animation automatically after 1.5 s. If the player already tapped, the
		// touch button is inactive and OnClickScreen does nothing.
		StartCoroutine( STSUtility.SleepEndEvent( OnClickScreen, 1.5f ) );
	}

	public void OnClickScreen()
	{
		// Hiding the button before playing ensures a second tap or the delayed call cannot trigger
		// the next animation twice.
		if( m_btScreen.gameObject.activeSelf == true )
		{
			m_btScreen.gameObject.SetActive( false );
			TMonoSingleton<GachaManager>.Instance.AniController.playEventAni();
		}
	}

	public void ActiveButtons( bool isActive )
	{
		m_btBack.SetActive( isActive );
		m_btReGacha.SetActive( isActive );
	}

	public void OnClickBack()
	{
		if( m_btBack.activeSelf == true )
		{
			TMonoSingleton<SoundManager>.Instance.PlaySound( SoundType.kFxButton );
			Close();
		}
	}

	public void OnClickReGacha()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound( SoundType.kFxButton );

		GameData gameData = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData( 1 );

		// Passes the price as a negative change. When ChangeCoin reports false, the purchase
		// screen opens instead of a new gacha.
		if( TMonoSingleton<UserManager>.Instance.ChangeCoin( -gameData.blindGiftCoin ) == true )
		{
			// endGachaCoinAni is handed over as the callback for the coin display update.
			TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin( endGachaCoinAni );
			TMonoSingleton<GachaManager>.Instance.getGacha( 0 );
		}
		else
		{
			TMonoSingleton<UIManager>.Instance.UiPurchase.Open();// 돈이 모자랍니다...
		}
	}

	public void endGachaCoinAni()
	{
		// Returns the screen to the in-animation state: buttons hidden, bingo board closed and
		// touch enabled, then the re-gacha animation plays.
		ActiveButtons( false );
		TMonoSingleton<UIManager>.Instance.UiBingo.Close();
		TouchButtonEnable();
		TMonoSingleton<UIManager>.Instance.uiNotice.SetBestScoreActive( false );
		TMonoSingleton<GachaManager>.Instance.AniController.SetGachaState( GachaState.kInvalid );
		TMonoSingleton<GachaManager>.Instance.AniController.PlayReGachaAni();
	}

	public void PlayRewardItem(int rewardId)
	{
		TMonoSingleton<GachaManager>.Instance.AniController.PlayGetRewardItem( rewardId );
	}
}
