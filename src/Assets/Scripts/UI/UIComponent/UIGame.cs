/*
 * Runs the in-game HUD: a score label that counts up to each new value, a boss bar or boss state
 * panel depending on the battle type, boost icons, a boss speech bubble, the user-boss picture,
 * and a friend picture and score panel. Initialize finds every child element and must run before
 * any other method. UpdateScore starts a 0.1 s UpdateTimer tween whose per-step and finish
 * callbacks rewrite the label, and a new call stops the previous tween before starting its own.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class UIGame : UIBase
{
	// Members ---------------------------

	private UIBossState m_uiBossState;
	private UIBossBar m_uiBossBar;
	private UITimer m_uiTimer;

	private Text m_lbScore;
	private float m_hitTime;

	private Animator m_scoreAnimator;
	private const string m_scoreAnimatorString = "Score";
	private const string m_kAniUserBossPicture = "userbossPicture_play";

	private UpdateTimer m_timer;
	/// <summary>
	/// Start and end values of the running score tween.
	/// </summary>
	private int m_start;
	private int m_dest;
	private const float m_kScoreUpdatetime = 0.1f;
	private Text m_bossTalk;
	private Image m_boostScore;
	private Image m_boostStamina;
	private Image m_boostshield;

	private RawImage m_userBossImage;
	private Animator m_userBossPictureAni;
	private Text m_userBossName;

	private Animator m_facebookUserAni;
	private RawImage m_facebookUserImage;
	private Text m_facebookUserScore;

	private const string m_kStrFBAppear = "GameFBPictureAni_appear";
	private const string m_kStrFBDisAppear = "GameFBPictureAni_disappear";

	public UIGame() : base() { }

	public UIBossState GetUIBossState
	{
		get { return m_uiBossState; }
	}

	public UIBossBar GetUIBossBar
	{
		get { return m_uiBossBar; }
	}
	
	public UITimer GetUITimer
	{
		get { return m_uiTimer; }
	}

	// Methods -------------------------------

	// ----- init -----
	public override void Initialize()
	{
		base.Initialize();
		m_scoreAnimator = transform.Find( m_scoreAnimatorString ).GetComponent<Animator>();
		m_lbScore = transform.Find( "LbScore" ).GetComponent<Text>();
		m_uiBossBar = transform.Find( "UIBossBar" ).GetComponent<UIBossBar>();
		m_uiBossBar.Initialize();
		m_uiBossState = transform.Find( "UIBossState" ).GetComponent<UIBossState>();
		m_uiBossState.Initialize();
		m_uiTimer = transform.Find( "UITimer" ).GetComponent<UITimer>();
		m_uiTimer.Initialize();
		m_bossTalk = transform.Find( "BossTalkBox/TextTalk" ).GetComponent<Text>();
		m_bossTalk.transform.parent.gameObject.SetActive( false );
		m_start = 0;
		m_dest = 0;

		m_boostScore = transform.Find( "BoostSet/ImageScore" ).GetComponent<Image>();
		m_boostStamina = transform.Find( "BoostSet/ImageStamina" ).GetComponent<Image>();
		m_boostshield = transform.Find( "BoostSet/ImageShield" ).GetComponent<Image>();

		m_userBossImage = transform.Find( "UserScreen/UserBossImage" ).GetComponent<RawImage>();
		m_userBossPictureAni = m_userBossImage.transform.parent.GetComponent<Animator>();
		m_userBossName = m_userBossPictureAni.transform.Find( "Back/Text" ).GetComponent<Text>();

		m_facebookUserAni = transform.Find( "FaceBookFriendPanel" ).GetComponent<Animator>();
		m_facebookUserImage = transform.Find( "FaceBookFriendPanel/RawImage" ).GetComponent<RawImage>();
		m_facebookUserScore = transform.Find( "FaceBookFriendPanel/Text" ).GetComponent<Text>();

		m_timer = new UpdateTimer();
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform( m_scoreAnimator.transform );
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform( m_lbScore.transform );
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform( m_uiBossBar.transform );
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform( m_uiTimer.transform );
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform( transform.Find( "BtPause" ) );
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform( m_uiBossState.transform );
	}

	public void UpdateScore( int score )
	{
		// Starts from whatever the label shows now, so a call made mid-tween continues from the
		// value on screen. The label always holds an integer written by this class.
		m_start = int.Parse( m_lbScore.text );
		m_dest = score;

		// Stops the earlier tween so its callbacks do not overwrite the new target.
		m_timer.Stop();
		m_timer.Start( m_kScoreUpdatetime, OnScoreUpdateFinish, OnScoreUpdate );

		m_scoreAnimator.Play( m_scoreAnimatorString );
	}

	private void OnScoreUpdateFinish()
	{
		// Writes the exact target at the end, so the truncation in OnScoreUpdate leaves no gap.
		m_lbScore.text = m_dest.ToString();
	}

	private void OnScoreUpdate( float t, float per )
	{
		// Interpolates linearly with per as the weight and truncates. With start 100, dest 200 and
		// per 0.35, the label shows 135.
		m_lbScore.text = ((int)( m_start + ( m_dest - m_start ) * per )).ToString();
	}

	public void SetScore( int score )
	{
		m_lbScore.text = score.ToString();
	}

	public override void Open()
	{
		base.Open();
		CloseBossTalk();

		// A boss battle shows the boss state panel and hides the progress bar. Otherwise the
		// reverse.
		if( TMonoSingleton<GameManager>.Instance.IsBossBattle() == true )
		{
			GetUIBossBar.Close();
			m_uiBossState.Open();
		}
		else
		{
			GetUIBossBar.Open();
			m_uiBossState.Close();
		}

		InitBoostValue();
	}

	public void UpdateBoostBomb()
	{
		// The shield icon is fully opaque while the shield boost is in use and dimmed to 0.2 alpha
		// otherwise.
		var colorAlpha = TMonoSingleton<BoostManager>.Instance.GetBoostUse( BoostType.kShield ) == true
									? 1.0f
									: 0.2f;

		m_boostshield.color = new Color( 1.0f, 1.0f, 1.0f, colorAlpha );
	}

	public void InitBoostValue()
	{
		//최초 셋팅함수
		m_boostScore.gameObject.SetActive( TMonoSingleton<BoostManager>.Instance.GetBoostUse( BoostType.kScore ) );
		m_boostStamina.gameObject.SetActive( TMonoSingleton<BoostManager>.Instance.GetBoostUse( BoostType.kStamina ) );
		var colorAlpha = TMonoSingleton<BoostManager>.Instance.GetBoostUse( BoostType.kShield ) == true
									? 1.0f
									: 0.2f;

		m_boostshield.color = new Color( 1.0f, 1.0f, 1.0f, colorAlpha );
		// The shield icon is also hidden when the shield boost is not in use.
		m_boostshield.gameObject.SetActive( TMonoSingleton<BoostManager>.Instance.GetBoostUse( BoostType.kShield ) );
	}

	public override void Close()
	{
		GetUIBossBar.Close();
		m_uiBossState.Close();
		base.Close();
	}

	public void SetFBUser( Texture faceTexture, int score, bool isInit = false )
	{
		if( isInit == false )
		{
			// Toggling the object off and on restarts the animator before the disappear clip
			// plays.
			m_facebookUserAni.gameObject.SetActive( false );
			m_facebookUserAni.gameObject.SetActive( true );
			m_facebookUserAni.Play( m_kStrFBDisAppear );

			Debug.Log( "m_facebookUserAni.Play(m_kSTrFBDisAppear);" );

			// Shows the new picture and score 0.5 s after the disappear clip starts.
			StartCoroutine( STSUtility.SleepEndEvent( () =>
			{
				playFBUserAni( faceTexture, score );
			}, 0.5f ) );
		}
		else
		{
			playFBUserAni( faceTexture, score );
		}
	}

	/// <summary>
	/// With -1, which is also the default, this replays the appear clip and leaves the text
	/// unchanged. Any other value only sets the score text.
	/// </summary>
	public void SetFBBestScore( int score = -1 )
	{
		if( score == -1 )
		{
			m_facebookUserAni.Play( m_kStrFBAppear );
		}
		else
		{
			m_facebookUserScore.text = score.ToString();
		}
	}

	private void playFBUserAni( Texture faceTexture, int score )
	{
		m_facebookUserImage.texture = faceTexture;
		m_facebookUserScore.text = score.ToString();
		m_facebookUserAni.gameObject.SetActive( false );
		m_facebookUserAni.gameObject.SetActive( true );
		m_facebookUserAni.Play( m_kStrFBAppear );
	}

	public void OpenBossTalk()
	{
		// Only when the bubble is hidden, so repeated calls keep the line already on screen.
		if( m_bossTalk.transform.parent.gameObject.activeSelf == false )
		{
			// Picks a speech key with RandomUtil from the current boss model's speech list, then
			// looks up both its text and its font by that key.
			string talk = RandomUtil<string>.GenerateProbResult( TMonoSingleton<DataManager>.Instance.BossModelDataStorage.BossModelDataPack[TMonoSingleton<GameManager>.Instance.BossModelId].BossSpeechList );
			m_bossTalk.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString( talk );
			m_bossTalk.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont( talk );
			m_bossTalk.transform.parent.gameObject.SetActive( true );
		}
	}

	public void CloseBossTalk()
	{
		if( m_bossTalk.transform.parent.gameObject.activeSelf == true )
		{
			m_bossTalk.transform.parent.gameObject.SetActive( false );
		}
	}

	public void PlayUserPictureAni()
	{
		m_userBossPictureAni.Play( m_kAniUserBossPicture );
	}

	public void SetUserBossImage( Texture2D tex, string userBossName )
	{
		m_userBossImage.texture = tex;
		m_userBossName.text = userBossName;
	}

	// ---------- callback ------------

	public void OnClickPause()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound( SoundType.kFxButton );
		TMonoSingleton<UIManager>.Instance.uiPopUpPause.Open();
	}
}
