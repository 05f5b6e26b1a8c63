/*
 * Drives the end-of-run result screen. Initialize caches child widgets once and hooks application
 * pause events; Open hides the reward buttons and loads localized labels; the caller then supplies
 * values through SetValueAni, SetBest and SetRenew. When the coin counter finishes counting up,
 * endValueAni reveals the main-menu button and setBandButtons picks which reward buttons fill the
 * band; coin rewards re-run that layout through endGetCoin once the coin notice finishes. Sharing
 * writes a PNG and sends an Android share intent, and OnSharePause grants an outfit when the app
 * resumes after a share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using PelbeLor;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using System.IO;
using System.Text;

public class UIResult : UIBase
{
    Text m_lbScore;
    Text m_lbCoin;
    Text m_lbBest;

    GameObject m_renew;
    GameObject m_btGotoMain;
    Transform m_bandBtSet;
    bool isFreeCoinUse;

    GameObject m_btFreeCoin;
    GameObject m_btBlindGift;
    GameObject m_btDailyFreeCoin;
    GameObject m_btRateUs;

    GameObject m_imgDailyFreeCoin;
    Text m_DailyFreeCoinTime;

    /// <summary>
    /// kFreeDailyCoinTime is compared against Unix-timestamp differences, so it is a 24-hour window
    /// in seconds.
    /// </summary>
    const int kFreeCoinTime = 300;
    const int kFreeDailyCoinTime = 86400;
    /// <summary>
    /// Passed to the int overload of Random.Range, whose maximum is exclusive, so random daily
    /// coins fall between 100 and 600.
    /// </summary>
    const int kFreeCoinMin = 100;
    const int kFreeCoinMax = 601;

    /// <summary>
    /// Seconds that must pass between the share click and the app resuming before OnSharePause
    /// grants its reward.
    /// </summary>
    const int m_kShareLimitSecond = 3;

    const string kUserBossAniKey = "ResultUserBoss_play";

    /// <summary>
    /// Confetti objects, created once by paperAni (45 of them) and re-activated on later best
    /// scores instead of being created again.
    /// </summary>
    List<GameObject> m_paperList;
    /// <summary>
    /// Reset on Open and on each share click; OnSharePause measures the time elapsed since this
    /// moment.
    /// </summary>
    DateTime m_preShareClickTime;
    Transform m_paperEffect;

    Animator m_AniBlindGift;
    
    GameObject m_blindGiftBack;
    RectTransform m_rectBlindGift;
    Animator m_AniDailyCoin;

    bool m_isBestScore;

    Animator m_AniBtRateUs;

    Text m_lbResultText;
    Text m_lbScoreText;
    Text m_lbBestScoreText;
    Text m_lbCoinText;

    RawImage m_userBossImage;
    Animator m_userBossPictureAni;
    Text m_userBossName;
    Text m_userShareText;

    /// <summary>
    /// Set only by a share click and cleared on Open, Close and the first resume, so that ordinary
    /// pauses are ignored.
    /// </summary>
    bool m_isSharePause;
    string m_shareMessage;

    Transform m_ScrollMaskRectTransform;

    Text m_textHighScoreTitle;

    public override void Initialize()
    {
        // Depth 0 with OnClickGoToMain as the back action: pressing back while this screen is
        // active leaves to the main flow.
        m_popUp = new UIPopUp(gameObject, 0,
            () => { OnClickGoToMain(); });

        m_lbScore = transform.Find("LbScore").GetComponent<Text>();
        m_lbCoin = transform.Find("LbCoin").GetComponent<Text>();
        m_lbBest = transform.Find("LbBestScore").GetComponent<Text>();


        m_renew = transform.Find("Renew").gameObject;
        m_btGotoMain = transform.Find("BtGotoMain").gameObject;
        m_bandBtSet = transform.Find("BandBtSet");
        m_btFreeCoin = m_bandBtSet.Find("BtFreeCoin").gameObject;
        m_btBlindGift = m_bandBtSet.Find("BtBlindGift").gameObject;
        m_btDailyFreeCoin = m_bandBtSet.Find("BtDailyFreeCoin").gameObject;
        m_btRateUs = m_bandBtSet.Find("BtRateUs").gameObject;
        m_AniBtRateUs = m_btRateUs.GetComponent<Animator>();

        m_imgDailyFreeCoin = m_bandBtSet.Find("ImgDailyFreeCoin").gameObject;

        m_blindGiftBack = m_bandBtSet.Find("ImgPopUpBack").gameObject;

        m_DailyFreeCoinTime = m_imgDailyFreeCoin.transform.Find("TimeText").GetComponent<Text>();
        m_AniDailyCoin = m_btDailyFreeCoin.GetComponent<Animator>();

        m_paperEffect = transform.Find("PaperEffect");

        m_AniBlindGift = m_btBlindGift.GetComponent<Animator>();

        m_rectBlindGift = m_btBlindGift.GetComponent<RectTransform>();

        m_isBestScore = false;
        m_paperList = new List<GameObject>();

        m_lbResultText = transform.Find("Background/Result").GetComponent<Text>();
        m_lbScoreText = transform.Find("Background/Background/Score").GetComponent<Text>();
        m_lbCoinText = transform.Find("Background/Background/Coin").GetComponent<Text>();
        m_lbBestScoreText = transform.Find("Background/Background/BestScore").GetComponent<Text>();

        m_userBossImage = transform.Find("UserScreen/UserBossImage").GetComponent<RawImage>();
        m_userBossPictureAni = transform.Find("UserScreen").GetComponent<Animator>();
        m_userBossName = transform.Find("UserScreen/Back/Text").GetComponent<Text>();
        m_userShareText = transform.Find("MessageBoxBack/Text").GetComponent<Text>();

        m_ScrollMaskRectTransform = this.transform.Find("Background/ItemBackPanel/MaskBack");

        m_textHighScoreTitle = transform.Find("Background/ItemBackPanel/NameBack/Text").GetComponent<Text>();

        // OnSharePause now runs on every pause and resume of the application; it relies on
        // m_isSharePause to react only after a share.
        TMonoSingleton<SystemManager>.Instance.OnApplicationPauseCallback += OnSharePause;

        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_bandBtSet.transform);
       
    }

    public override void Open()
    {
        // All band buttons start hidden so they appear only after the coin counter finishes and
        // endValueAni runs setBandButtons.
        initButtonValues();
        TMonoSingleton<UIManager>.Instance.uiNotice.Open();

        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxResult, false);

        // The button animators stay off until setBandButtons enables the one it wants to
        // highlight.
        m_AniBlindGift.enabled = false;
        m_AniDailyCoin.enabled = false;
        m_AniBtRateUs.enabled = false;

        m_blindGiftBack.SetActive(false);

        m_lbResultText.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.result");
        m_lbResultText.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.result");

        m_lbScoreText.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.score");
        m_lbScoreText.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.score");

        m_lbCoinText.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.result.coins");
        m_lbCoinText.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.result.coins");

        m_lbBestScoreText.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.bestscore");
        m_lbBestScoreText.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.bestscore");

        m_userShareText.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.unlock.update.bubble");
        m_userShareText.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.unlock.update.bubble");

        m_textHighScoreTitle.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.facebook.highscore.title");
        m_textHighScoreTitle.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.facebook.highscore.title");

        m_isSharePause = false;
        // Labels and the share flag are set before base.Open so the screen shows them on its first
        // frame.
        base.Open();

        m_preShareClickTime = DateTime.UtcNow;

        // The share bubble's parent is hidden on every open; OnSharePause also hides it after
        // granting the outfit.
        m_userShareText.transform.parent.gameObject.SetActive(false);
    }

    public override void Close()
    {
        base.Close();
        m_isSharePause = false;
        // aniReset hides the pooled confetti so paperAni can re-activate it next time.
        aniReset();
    }

    void aniReset()
    {
        foreach (var paper in m_paperList)
        {
            paper.SetActive(false);
        }

        TMonoSingleton<UIManager>.Instance.uiEffect.SetCoinEffectDisable();
    }

    void initButtonValues()
    {
        m_btGotoMain.SetActive(false);
        m_btFreeCoin.SetActive(false);
        isFreeCoinUse = false;
        m_btBlindGift.SetActive(false);
        m_btDailyFreeCoin.SetActive(false);
        m_imgDailyFreeCoin.SetActive(false);
        m_btRateUs.SetActive(false);

        // Restores unit scale on the blind-gift button before it can be shown again.
        m_rectBlindGift.localScale = Vector3.one;
    }

    public void SetValueAni(int score, int fish, int boss, int coin)
    {
        // Both counters animate in parallel for about 0.8 s; only the coin counter carries
        // endValueAni, so the reward buttons appear when that counter finishes.
        StartCoroutine(this.updateAni(m_lbScore, score));
        StartCoroutine(this.updateAni(m_lbCoin, coin, this.endValueAni));

        TMonoSingleton<UIManager>.Instance.UIFriendScore.LoadDataOpenGridPanel(m_ScrollMaskRectTransform, true);
        TMonoSingleton<UIManager>.Instance.UIFaceBookFriend.SetActiveGridPanel(false);

    }

    void endValueAni()
    {
        
        m_btGotoMain.SetActive(true);

        setBandButtons();

        TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin(null, 0.6f);
    }

    /// <summary>
    /// Lays out up to two reward buttons in the band, moving it 250 units right for each slot that
    /// ends up empty.
    /// </summary>
    void setBandButtons()
    {
        // Resetting x to 0 first keeps repeated calls, such as the ones from endGetCoin, from
        // adding up their shifts.
        m_bandBtSet.localPosition = new Vector3(0, m_bandBtSet.localPosition.y, 0);

        int Timestamp = Utility.ConvertToUnixTimestamp(DateTime.UtcNow);
        // Seconds left until the daily coin is available again. Example: last claim 90000 s ago
        // gives 86400 - 90000 = -3600, so the daily button shows; with DailyFreeCoinTime at 0 the
        // value is far below zero as well.
        int fillCount = kFreeDailyCoinTime - (Timestamp - TMonoSingleton<UserManager>.Instance.DailyFreeCoinTime);

        // First slot: the daily button if its window has passed, else the video free-coin button
        // if it has not been used on this screen, else the countdown text.
        if (fillCount < 0)
        {
            m_btDailyFreeCoin.SetActive(true);
        }
        else if (isFreeCoinUse == false)
        {
            m_btFreeCoin.SetActive(true);
        }
        else
        {
            m_imgDailyFreeCoin.SetActive(true);

            // Hours and minutes of the remaining time, e.g. fillCount 5000 gives 5000/3600 = 1 and
            // (5000 % 3600)/60 = 23, shown as 01:23.
            m_DailyFreeCoinTime.text = "free coins\nin " +
                    (fillCount / 3600).ToString("00") + ":" +
                    ((fillCount % 3600) / 60).ToString("00");
        }

        // Assumes the second slot is empty; the branches below move the band back 250 units when
        // they fill it.
        m_bandBtSet.localPosition = new Vector3(m_bandBtSet.localPosition.x + 250, m_bandBtSet.localPosition.y, 0);

        // Highlight case: no blind gift bought yet and enough coins for one, or no daily claim
        // ever recorded; the daily animator wins when DailyFreeCoinTime is 0, otherwise the
        // blind-gift animator runs.
        if (
           (TMonoSingleton<UserManager>.Instance.BlindGiftCount == 0 &&
           TMonoSingleton<UserManager>.Instance.GetCoin >= TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).blindGiftCoin)
           || TMonoSingleton<UserManager>.Instance.DailyFreeCoinTime == 0)
        {
            m_blindGiftBack.SetActive(true);
            m_AniDailyCoin.enabled = TMonoSingleton<UserManager>.Instance.DailyFreeCoinTime == 0;
            m_AniBlindGift.enabled = !m_AniDailyCoin.enabled;
        }
        else if (TMonoSingleton<UserManager>.Instance.AchievementList[(int)Achievement.EndBossClear] >= 3
            && m_isBestScore && TMonoSingleton<UserManager>.Instance.GetBestScore >= 1200)
        {
            m_btRateUs.SetActive(true);
            m_bandBtSet.localPosition = new Vector3(m_bandBtSet.localPosition.x - 250, m_bandBtSet.localPosition.y, 0);
            m_AniBtRateUs.enabled = true;
            return;
        }

        // Second slot: the blind-gift button whenever the player can afford it.
        if (TMonoSingleton<UserManager>.Instance.GetCoin >= TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).blindGiftCoin)
        {
            m_btBlindGift.SetActive(true);
            m_bandBtSet.localPosition = new Vector3(m_bandBtSet.localPosition.x - 250, m_bandBtSet.localPosition.y, 0);
        }

    }

    public void SetBest(int best)
    {
        m_lbBest.text = best.ToString();
    }

    public void SetRenew(bool isAct)
    {
        m_isBestScore = isAct;

        // Confetti plays only when this run set a new best; m_isBestScore also feeds the rate-us
        // check in setBandButtons.
        if (isAct == true)
        {
            StartCoroutine(this.paperAni());
        }

        m_renew.SetActive(isAct);
    }

    public void OnClickGoToMain()
    {
        // An interstitial ad is requested on every third play, skipping a count of 0.
        if (TMonoSingleton<GameManager>.Instance.GamePlayCount % 3 == 0 && 
            TMonoSingleton<GameManager>.Instance.GamePlayCount != 0)
        {
            TMonoSingleton<DRABEROAdManager>.Instance.ShowIronSourceInterstitial(false);
        }

        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton, false);
        // Input is re-enabled and the result and game screens are closed before the boost screen
        // opens; the effects are then cleared and the game world deactivated last.
        TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.gameObject.SetActive(true);
        Close();
        TMonoSingleton<UIManager>.Instance.uiGame.Close();
        TMonoSingleton<UIManager>.Instance.UiBoost.Open();
        TMonoSingleton<GameManager>.Instance.gameWorld.GetEffectCreateBox.AllObjectDisable();
        TMonoSingleton<UIManager>.Instance.uiEffect.DisableAll();
        TMonoSingleton<GameManager>.Instance.gameWorld.character.DisabledAllEffect();
        TMonoSingleton<GameManager>.Instance.gameWorld.gameObject.SetActive(false);
    }

    public void OnClickFreeCoin(bool isDaily)
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton, false);
        // The video path pays only when the rewarded callback reports true; the daily path pays
        // immediately.
        if (!isDaily)
        {
            TMonoSingleton<DRABEROAdManager>.Instance.ShowIronSourceRewardVideo((bool rewarded) =>
                                                                 {
                                                                     // CoinUpdate pays the configured freeCoin;
                                                                     // VideoFinish then hides the video button and marks
                                                                     // it used, so the next layout shows the countdown in
                                                                     // that slot.
                                                                     if (rewarded == true)
                                                                     {
                                                                         CoinUpdate();
                                                                         VideoFinish();
                                                                     }
                                                                 });
        }
        else
        {
            int randomCoin;

            // The first daily claim, when no timestamp is recorded yet, gives the fixed dailyCoin
            // amount; later claims give a random 100 to 600.
            if (TMonoSingleton<UserManager>.Instance.DailyFreeCoinTime == 0)
            {
                randomCoin = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).dailyCoin;
            }
            else
            {
                randomCoin = UnityEngine.Random.Range(kFreeCoinMin, kFreeCoinMax);
            }

            TMonoSingleton<UserManager>.Instance.ChangeCoin(randomCoin);
            TMonoSingleton<UserManager>.Instance.UpdateDailyFreeCoinTime();
            m_btDailyFreeCoin.SetActive(false);

            StartCoroutine(TMonoSingleton<UIManager>.Instance.uiEffect.coinAni());
            // When the coin notice finishes, endGetCoin lays out the band again with the new
            // balance.
            TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin(endGetCoin);
        }
    }

    /// <summary>
    /// The success argument does not affect the result; the button is hidden and the video reward
    /// is marked as used for this screen.
    /// </summary>
    public void VideoFinish(bool success = false)
    {
        m_btFreeCoin.SetActive(false);
        isFreeCoinUse = true;
    }

    void CoinUpdate()
    {
        TMonoSingleton<UserManager>.Instance.ChangeCoin(TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).freeCoin);
        TMonoSingleton<UserManager>.Instance.UpdateFreeCoinTime();

        StartCoroutine(TMonoSingleton<UIManager>.Instance.uiEffect.coinAni());
        TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin(endGetCoin);
    }

    /// <summary>
    /// Both branches rebuild the band with the updated coin count; when a first blind gift has just
    /// become affordable the video button is hidden and the blind-gift animation is started.
    /// </summary>
    void endGetCoin()
    {
        if (TMonoSingleton<UserManager>.Instance.BlindGiftCount == 0 &&
            TMonoSingleton<UserManager>.Instance.GetCoin >= TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).blindGiftCoin)
        {
            setBandButtons();
            m_btFreeCoin.SetActive(false);
            m_AniBlindGift.enabled = true;
        }
        else
        {
            setBandButtons();
            m_blindGiftBack.SetActive(false);
        }
    }

    public void OnClickBlindGift()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton, false);
        // The character enters the gacha state before the coin check, so it is set even when the
        // purchase screen opens instead.
        TMonoSingleton<GameManager>.Instance.gameWorld.character.StateController.ChangeState(CharacterState.kGacha);

        // A negative amount spends the blind-gift cost; a false result from ChangeCoin sends the
        // player to the purchase screen instead.
        if (TMonoSingleton<UserManager>.Instance.ChangeCoin(-TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).blindGiftCoin))
        {
            TMonoSingleton<UserManager>.Instance.UpdateBlindGiftCount();
            // Once the coin notice finishes, endGachaCoinAni opens the gacha screen and closes
            // this one.
            TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin(endGachaCoinAni);
            TMonoSingleton<GachaManager>.Instance.getGacha((int)GachaType.Purple);
        }
        else
        {
            TMonoSingleton<UIManager>.Instance.UiPurchase.Open();
        }
    }

    public void OnClickRateUs()
    {
        // The button hides on click, then the store page for the current platform opens; other
        // platforms open nothing.
        m_btRateUs.SetActive(false);
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://details?id=com.example.game");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("https://itunes.apple.com/app/idAPP_STORE_ID");
        }
    }

    void endGachaCoinAni()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kBgmMain, true);
        TMonoSingleton<UIManager>.Instance.UiGacha.Open();
        TMonoSingleton<UIManager>.Instance.UiGacha.IsType = UIGacha.UITYPE.UIRESULT;
        TMonoSingleton<UIManager>.Instance.UiGacha.InsertGachaAni();

        Close();
    }

    IEnumerator paperAni()
    {
        int paperCount = 0;

        // The first best score creates 45 confetti pieces, cycling their colour by index mod 3;
        // later calls re-activate and re-place the same pieces.
        if (m_paperList.Count == 0)
        {
            while (paperCount < 45)
            {
                GameObject paper = GameObject.Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>("Prefabs/Paper"));
                paper.transform.parent = m_paperEffect;

                initPaper(paper);

                if (paperCount % 3 == 0)
                {
                    paper.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = new Color(0.9674f, 0.2705f, 0.403f, 1f);
                }
                else if (paperCount % 3 == 1)
                {
                    paper.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = new Color(1f, 0.713f, 0f, 1f);
                }
                else
                {
                    paper.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = new Color(0.094f, 0.729f, 0.894f, 1f);
                }

                paperCount++;
                m_paperList.Add(paper);
                // Random.Range(0, 100) is an int with an exclusive max, so each piece waits 0 to
                // 0.099 s before the next one starts.
                yield return new WaitForSeconds(UnityEngine.Random.Range(0, 100) * 0.001f);
            }
        }
        else
        {
            foreach (var paper in m_paperList)
            {
                paper.SetActive(true);
                initPaper(paper);
                yield return new WaitForSeconds(UnityEngine.Random.Range(0, 100) * 0.001f);
            }
        }
    }

    void initPaper(GameObject paper)
    {
        // Random start x from -2 to 1.998 and y from 2.8 to 11.998 world units, with uniform scale
        // from 0.8 to 1.549.
        paper.transform.position = new Vector3(UnityEngine.Random.Range(-1000, 1000) * 0.002f, UnityEngine.Random.Range(1400, 6000) * 0.002f, 1f);
        float value = UnityEngine.Random.Range(800, 1550) * 0.001f;
        paper.transform.localScale = new Vector3(value, value, 1);
    }

    /// <summary>
    /// Counts a label up to value using wall-clock time from DateTime, so Time.timeScale does not
    /// change its speed, then calls endFunc if one is given.
    /// </summary>
    IEnumerator updateAni(Text textObject, int value, Action endFunc = null)
    {
        long startTime = DateTime.UtcNow.Ticks;
        float updateTime = 0;

        while (updateTime < 0.8f)
        {
            // Ticks are 100 ns, so multiplying by 1e-7 gives seconds.
            updateTime = (DateTime.UtcNow.Ticks - startTime) * 0.0000001f;

            if (updateTime < 0.5f)
            {
                // Linear rise over the first 0.5 s, e.g. value 1000 at 0.25 s shows 1000 * 0.25 *
                // 2 = 500; from 0.5 s to 0.8 s the exact value is held.
                textObject.text = ((int)(value * updateTime * 2f)).ToString();
            }
            else
            {
                textObject.text = value.ToString();
            }

            yield return null;
        }

        if (endFunc != null)
            endFunc();

        yield return null;
    }

	public void OnClickKamcord()
	{
        m_preShareClickTime = DateTime.UtcNow;
        // Marks a share as pending so that OnSharePause can reward the player when the app
        // resumes.
        m_isSharePause = true;
        StartCoroutine(ScreenshotShare());
    }

	public void OnClickInvite()
	{
	}

	void inviteFriend()
	{
	}

    public void playUserBossAni()
    {
        m_userBossPictureAni.Play(kUserBossAniKey);
    }

    public void SetUserBossImage(Texture2D tex, string userBossName)
    {
        m_userBossImage.texture = tex;
        m_userBossName.text = userBossName;
    }

	IEnumerator ScreenshotShare()
	{
        // ReadPixels must run after the frame has finished rendering, otherwise the capture would
        // not show the finished screen.
        yield return new WaitForEndOfFrame();

        string title = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.share.title");

        Texture2D tex;
        string shareText;

        // After a user-boss clear the shared texture and the boss name are used; otherwise the
        // screen is captured and the best score goes into the text.
        if (TMonoSingleton<GameManager>.Instance.IsClearUserBoss)
        {
            tex = TMonoSingleton<UserBossManager>.Instance.ShareTexture;
            shareText = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.share.photo");
            shareText = shareText.Replace("[name]", m_userBossName.text);
        }
        else
        {

            int width = Screen.width;
            int height = Screen.height;
            tex = new Texture2D(width, height, TextureFormat.RGB24, false);

            shareText = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.share.score");
            shareText = shareText.Replace("[bestScore]", m_lbBest.text.ToString());

            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();

        }

        // The [score] placeholder is filled in both cases from the displayed score label.
        m_shareMessage = shareText.Replace("[score]", m_lbScore.text.ToString());
        
        byte[] bytes = tex.EncodeToPNG();
        // Only the texture captured here is destroyed; the texture owned by UserBossManager is
        // left intact.
        if (tex != TMonoSingleton<UserBossManager>.Instance.ShareTexture)
        {
            Destroy(tex);
        }
        // The tick count makes a new file name; earlier MyImage*.png files are deleted before the
        // write, so only the newest share image from this code remains.
        string path = Application.persistentDataPath + "/MyImage" + DateTime.UtcNow.Ticks.ToString() + ".png";
        foreach (string sharedPath in Directory.GetFiles(Application.persistentDataPath, "MyImage*.png"))
        {
            File.Delete(sharedPath);
        }
        File.WriteAllBytes(path, bytes);

        string subject = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.share.title");

        StartCoroutine(SaveAndShare(path, title, subject, m_shareMessage));
    }

    private IEnumerator SaveAndShare(string path, string title, string subject, string text)
    {
        yield return new WaitForEndOfFrame();

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);


        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");

        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
        // The image is attached as a file URI through Uri.fromFile, and only when the file exists;
        // otherwise the intent is sent with text only.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

        bool fileExist = fileObject.Call<bool>("exists");

        Debug.Log("File exist : " + fileExist);

        if (fileExist)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);

    }

    public void OnSharePause(bool pauseStatus)
    {
        // Acts only on a resume (pauseStatus false) after a share click; the flag is cleared
        // first, so a single resume handles it.
        if (m_isSharePause && !pauseStatus)
        {
            m_isSharePause = false;

            if(TMonoSingleton<GameManager>.Instance.IsClearUserBoss)
            {
                // The Lion outfit is granted only after a user-boss clear, when more than 3
                // seconds passed since the share click and the outfit is not owned yet.
                if ((DateTime.UtcNow - m_preShareClickTime).TotalSeconds > m_kShareLimitSecond && !TMonoSingleton<CostumeManager>.Instance.GetOutfitList[(int)OutfitType.Lion])
                {
                    TMonoSingleton<UIManager>.Instance.uiEffect.GetBearEffect(OutfitType.Lion);
                    TMonoSingleton<CostumeManager>.Instance.SetOutfitList(OutfitType.Lion);
                    m_userShareText.transform.parent.gameObject.SetActive(false);
                }
            }

        }
    }

    public void OnClickFaceBookLogin()
    {
    }

}
