/*
 * Main menu screen. Awake skins the game-service button for the platform, and Initialize finds the
 * child objects and restores the gold salmon timer from PlayerPrefs. The timer alternates two
 * phases: the button stays hidden until GoldSalmonMinute minutes pass after m_lastGoldSalmonTime,
 * then stays shown for GoldSalmonMinute minutes counted from m_upTimeGoldSalmon. Update and Open
 * both run this check, and a successful reward video restarts the hidden phase. Open also
 * refreshes the sounds and the notice bar, and it shows the event banner only inside a fixed UTC
 * window for listed languages or countries.
 */
using UnityEngine;
using UnityEngine.UI;
    
using PelbeLor.Library;
using PelbeLor.Library.Unity; 
using System;

using IgaworksUnityAOS;
using PelbeLor.Library.GoogleServices;
using System.Text;

public class UIMenu : UIBase
{
	public Sprite[] ButtonAndroid;
	public Sprite[] ButtonIOS;

	private UITitle m_uiTitle;		
	private Button m_btStart;
	private GameObject m_center;

	public Text SceneTime;
	public Text TextTime;

	private GameObject m_BtLogin;
	private GameObject m_BtLogout;
	private GameObject m_BtFaceBookRank;

	private GameObject m_betweenPanel;

	private GameObject m_goldSalmon;

	private Text m_betweenText;

	private bool isSalmonSet = false;
	private bool popupOnce = false;

	/// <summary>
	/// Length in minutes of the current hidden or shown phase. It is saved under
	/// m_goldSalmonMinuteKey, so a reward's longer wait survives a restart.
	/// </summary>
	private int GoldSalmonMinute = 5;
	private string m_goldSalmonMinuteKey = "GoldSalmonMinute";
	private string m_lastGoldSalmonTimeKey = "LastGoldSalmonTime";
	/// <summary>
	/// Time the button was last hidden or claimed. It is stored as an integer Unix timestamp under
	/// m_lastGoldSalmonTimeKey.
	/// </summary>
	private DateTime m_lastGoldSalmonTime = new DateTime();
	/// <summary>
	/// Time the button last appeared. It is kept only in memory; Open re-evaluates the state after
	/// a restart.
	/// </summary>
	private DateTime m_upTimeGoldSalmon = new DateTime();
	private int GoldSalmonTime;


	private void Awake()
	{
		// Both sprite arrays need at least two entries. Index 0 serves as the normal, highlighted
		// and disabled look, and index 1 as the pressed look.
		Button btnGameService = this.transform.Find("Bottom/BtGameService").GetComponent<Button>();
		Sprite[] gameService;

		// Only iPhone builds use the iOS sprites; every other platform gets the Android set.
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
				gameService = ButtonIOS;
				break;

			default:
				gameService = ButtonAndroid;
				break;
		}

		SpriteState gameserviceSpriteState = new SpriteState();
		gameserviceSpriteState.disabledSprite = gameService[0];
		gameserviceSpriteState.highlightedSprite = gameService[0];
		gameserviceSpriteState.pressedSprite = gameService[1];
		btnGameService.spriteState = gameserviceSpriteState;

		btnGameService.GetComponent<Image>().sprite = gameserviceSpriteState.highlightedSprite;

		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(transform.Find("Top/UITitle"), true);
	}
	private void Update()
	{
		// isSalmonSet becomes true only in Initialize, which keeps Update away from m_goldSalmon
		// before it has been found.
		if (isSalmonSet) {
			if (!m_goldSalmon.activeSelf) {
				if ((DateTime.UtcNow - m_lastGoldSalmonTime).TotalMinutes >= GoldSalmonMinute) {
					// Resetting to 5 makes the shown phase and the next wait 5 minutes, even after
					// a 10-minute reward wait.
					GoldSalmonMinute = 5;
					PlayerPrefs.SetInt (m_goldSalmonMinuteKey, 5);
					m_goldSalmon.SetActive (true);

					m_upTimeGoldSalmon = DateTime.UtcNow;
				}
			} else {
				// When the shown phase ends, the hide time is saved, and the next hidden phase
				// counts from it.
				if ((DateTime.UtcNow - m_upTimeGoldSalmon).TotalMinutes >= GoldSalmonMinute) {
					m_lastGoldSalmonTime = DateTime.UtcNow;
					PlayerPrefs.SetInt (m_lastGoldSalmonTimeKey, Utility.ConvertToUnixTimestamp (m_lastGoldSalmonTime));
					m_goldSalmon.SetActive (false);
				}
			}
		}
	}

	public override void Initialize()
	{
		base.Initialize();

		m_center = transform.Find("Center").gameObject;

		m_uiTitle = transform.Find("Top/UITitle").GetComponent<UITitle>();		
		m_center = transform.Find("Center").gameObject;

		m_btStart		= transform.Find("Center/BtStart").GetComponent<Button>();
		m_BtLogout		= transform.Find("Bottom/BtFaceBook/BtLogOut").gameObject;
		m_BtLogin		= transform.Find("Bottom/BtFaceBook/BtLogin").gameObject;
		m_BtFaceBookRank = transform.Find("Bottom/BtFaceBook/BtBoard").gameObject;
		m_betweenPanel = transform.Find ("Bottom/Between").gameObject;
		m_betweenText = transform.Find ("Bottom/Between/TextBack/Text").GetComponent<Text> ();
		m_goldSalmon = transform.Find ("Bottom/BtGoldSalmon").gameObject;

		m_uiTitle.Initialize();

		// On first run the 5-minute default is written, so later reads always find the key.
		if (PlayerPrefs.HasKey (m_goldSalmonMinuteKey)) {
			GoldSalmonMinute = PlayerPrefs.GetInt (m_goldSalmonMinuteKey);
		} else {
			GoldSalmonMinute = 5;
			PlayerPrefs.SetInt (m_goldSalmonMinuteKey, 5);
		}

		if (PlayerPrefs.HasKey (m_lastGoldSalmonTimeKey)) {
			m_lastGoldSalmonTime = Utility.ConvertFromUnixTimestamp(PlayerPrefs.GetInt (m_lastGoldSalmonTimeKey));
			isSalmonSet = true;
		} else {
			// On first run the last time is backdated by one phase. With 5 minutes, the elapsed
			// time is already 5 ≥ 5, so the button appears on the first Open.
			m_lastGoldSalmonTime = DateTime.UtcNow.AddMinutes (-GoldSalmonMinute);
			PlayerPrefs.SetInt (m_lastGoldSalmonTimeKey, Utility.ConvertToUnixTimestamp (m_lastGoldSalmonTime));
			isSalmonSet = true;
		}
	}

	public void OpenCenter()
	{
		m_center.SetActive (true);
	}

	public override void Open()
	{
		base.Open();

		// The cross-banner popup is requested only once per lifetime of this component.
		if (!popupOnce) {
			popupOnce = true;
			IgaworksUnityPluginAOS.LiveOps.showPopUp ("crossbanner");
		}

		// The event banner needs both the time window and a matching language or country.
		m_betweenPanel.SetActive (isBetweenTime() && isBetweenCounty());

		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kBgmMain, true);
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kBgmRiver, true);

		// Closing and reopening the notice bar makes it re-read the coin count and best score.
		TMonoSingleton<UIManager>.Instance.uiNotice.Close();
		TMonoSingleton<UIManager>.Instance.uiNotice.Open();

		m_betweenText.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString ("ui.event.between.banner");
		m_betweenText.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont ("ui.event.between.banner");

		// Re-enables the start button that OnClickStart disabled.
		m_btStart.enabled = true;
		m_uiTitle.Open();

		TMonoSingleton<DRABEROAdManager>.Instance.InitIronSource ();

		// Repeats the hidden-phase check so the button is correct on opening. Reopening while the
		// button is up restarts its shown phase, because m_upTimeGoldSalmon is reset.
		if ((DateTime.UtcNow - m_lastGoldSalmonTime).TotalMinutes >= GoldSalmonMinute) {
			GoldSalmonMinute = 5;
			PlayerPrefs.SetInt (m_goldSalmonMinuteKey, 5);
			m_goldSalmon.SetActive (true);

			m_upTimeGoldSalmon = DateTime.UtcNow;
		} else {
			m_goldSalmon.SetActive (false);
		}
	}

	public void HandleLiveOpsPopupGetPopupsResponded()
	{
	}

	//재 로그인시 숨어있는 페이스북 버튼 제어.
	public void ActiveFaceBookBts(bool isLogin)
	{
		// The rank and logout buttons show together, and login shows only when they are hidden.
		m_BtFaceBookRank.SetActive(isLogin);
		m_BtLogout.SetActive(isLogin);
		m_BtLogin.SetActive(!isLogin);
	}

	public override void Close()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
		// Hides the center before the base close; OpenCenter shows it again.
		m_center.SetActive (false);
		base.Close();
	}

	public void OnClickStart()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
		// Disabling the button and screen touches blocks repeated start taps until Open enables
		// the button again.
		m_btStart.enabled = false;
		TMonoSingleton<UIManager>.Instance.UITouchDisable(true);
		m_uiTitle.StartGame();
	}

	public void OnClickMore()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
		// Hands an external store page to the system's URL handler.
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=1234567890123456789");
	}

	public void OnClickBetween()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.partnerapp");
	}
	
	public void OnClickOutFit()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
		TMonoSingleton<UIManager>.Instance.UIOutfit.Open();
	}

	/// <summary>
	/// Returns true for a Korean or Traditional Chinese system language, or when the network or SIM
	/// country code matches a listed code. Both codes are lowercased, so letter case does not
	/// matter.
	/// </summary>
	private bool isBetweenCounty() {
		String myCountry = DraberoNativeManager.Instance.NetworkCountryCode;
		String simCountry = DraberoNativeManager.Instance.SimCountryCode;
		Debug.Log ("isBetweenCounty :" + myCountry.ToLower() + simCountry.ToLower());

		if (Application.systemLanguage == SystemLanguage.Korean || Application.systemLanguage == SystemLanguage.ChineseTraditional ||
			string.Equals(myCountry.ToLower(), "us") || string.Equals(myCountry.ToLower(), "kr") || string.Equals(myCountry.ToLower(), "tw") ||
			string.Equals(simCountry.ToLower(), "us") || string.Equals(simCountry.ToLower(), "kr") || string.Equals(simCountry.ToLower(), "tw")) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// The window is closed at both ends and compared in UTC ticks.
	/// </summary>
	private bool isBetweenTime() {

		DateTime startTime = new DateTime (2015, 9, 23, 1, 0, 0, 0);
		DateTime endTime = new DateTime (2015, 10, 7, 1, 0, 0, 0);

		if (DateTime.UtcNow.Ticks >= startTime.Ticks && DateTime.UtcNow.Ticks <= endTime.Ticks)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void OnClickStore()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
		TMonoSingleton<UIManager>.Instance.UiPurchase.Open();
	}

	public void OnClickGameService()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
		TMonoSingleton<UIManager>.Instance.UIGameService.Open();
	}

	public void OnClickOption()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
		TMonoSingleton<UIManager>.Instance.UiOption.Open();
	}

	public void OnClickFaceBookLogin()
	{
	}

	/// <summary>
	/// Logging out here only swaps the buttons back to the logged-out layout.
	/// </summary>
	public void OnClickFaceBookLogOut()
	{
		ActiveFaceBookBts(false);
	}

	public void OnClickFaceBookRank()
	{
		TMonoSingleton<UIManager>.Instance.UIFaceBookFriend.Open(true);
	}

	public void OnClickGoldSalmon() {
		// Only a successful video changes anything. The next wait becomes 10 minutes from now, the
		// coin reward comes from salmonCoin of game data entry 1, and the coin label animates to
		// the new total.
		TMonoSingleton<DRABEROAdManager>.Instance.ShowIronSourceRewardVideo((suc) => {
			if (suc){
				GoldSalmonMinute = 10;
				PlayerPrefs.SetInt(m_goldSalmonMinuteKey, 10);

				m_lastGoldSalmonTime = DateTime.UtcNow;
				PlayerPrefs.SetInt(m_lastGoldSalmonTimeKey, Utility.ConvertToUnixTimestamp(m_lastGoldSalmonTime));

				TMonoSingleton<UserManager>.Instance.ChangeCoin(TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).salmonCoin);
				TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin(null, 0.6f, true);

				m_goldSalmon.SetActive(false);
			}
		});
	}
}
