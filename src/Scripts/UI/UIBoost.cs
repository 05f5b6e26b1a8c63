/*
 * Runs the pre-game boost screen: three boosts (score, time, shield), each with a paid toggle and
 * a watch-video toggle, plus a mission list. Each toggle is a pair of GameObjects, and whichever
 * one is active shows the state; OnClickStart reads these active states to decide which boosts are
 * used and what they cost. Earning a boost by rewarded video sets a per-boost flag. That flag
 * makes the boost free, blocks its paid toggle, and lasts through closing the screen until a game
 * actually starts. Coins are deducted through UserManager.ChangeCoin; if that fails, the paid
 * toggles are reset and the purchase screen opens.
 */
using UnityEngine;
using PelbeLor.Library.Unity;
using UnityEngine.UI;
using PelbeLor.Library;

public class UIBoost : UIBase
{
    int m_scoreBonusLevel;
    int m_staminaBonusLevel;
    int m_attackDamageLevel;

    /// <summary>
    /// Each On/Off pair is a two-state toggle that the code always switches together, and an active
    /// On object means the boost is chosen.
    /// </summary>
    GameObject m_btScoreBoostOn;
    GameObject m_btScoreBoostOff;
    GameObject m_btScoreBoostVideoOn;
    GameObject m_btScoreBoostVideoOff;
    GameObject m_btTimeBoostOn;
    GameObject m_btTimeBoostOff;
    GameObject m_btTimeBoostVideoOn;
    GameObject m_btTimeBoostVideoOff;
    GameObject m_btShieldBoostOn;
    GameObject m_btShieldBoostOff;
    GameObject m_btShieldBoostVideoOn;
    GameObject m_btShieldBoostVideoOff;

    Text m_lbBoost;
    Text m_lbScoreItem;
    Text m_lbStaminaItem;
    Text m_lbShieldItem;
    Image[] m_missionImg;
    Image[] m_missionCheck;
    Text m_lbMission;
    Text m_lbWatchVideo;

    /// <summary>
    /// True once a rewarded video finished for that boost. Only startGame clears it, so an earned
    /// boost survives the back, mission and failed-purchase paths.
    /// </summary>
    bool m_isScoreBoostVideo;
    bool m_isTimeBoostVideo;
    bool m_isShieldBoostVideo;


    public override void Initialize()
    {
        // The popup wrapper's back action is OnClickBack.
        m_popUp = new UIPopUp(gameObject, 1, OnClickBack);

        m_btScoreBoostOn = transform.Find("BackPanel/BoostPanel/ScoreSet/Toggle/BtClicked").gameObject;
        m_btScoreBoostOff = transform.Find("BackPanel/BoostPanel/ScoreSet/Toggle/Background").gameObject;
        m_btTimeBoostOn = transform.Find("BackPanel/BoostPanel/TimeSet/Toggle/BtClicked").gameObject;
        m_btTimeBoostOff = transform.Find("BackPanel/BoostPanel/TimeSet/Toggle/Background").gameObject;
        m_btShieldBoostOn = transform.Find("BackPanel/BoostPanel/ShieldSet/Toggle/BtClicked/").gameObject;
        m_btShieldBoostOff = transform.Find("BackPanel/BoostPanel/ShieldSet/Toggle/Background").gameObject;

        m_btScoreBoostVideoOn = transform.Find("BackPanel/BoostPanel/ScoreSet/ToggleVideo/BtClicked").gameObject;
        m_btScoreBoostVideoOff = transform.Find("BackPanel/BoostPanel/ScoreSet/ToggleVideo/Background").gameObject;
        m_btTimeBoostVideoOn = transform.Find("BackPanel/BoostPanel/TimeSet/ToggleVideo/BtClicked").gameObject;
        m_btTimeBoostVideoOff = transform.Find("BackPanel/BoostPanel/TimeSet/ToggleVideo/Background").gameObject;
        m_btShieldBoostVideoOn = transform.Find("BackPanel/BoostPanel/ShieldSet/ToggleVideo/BtClicked/").gameObject;
        m_btShieldBoostVideoOff = transform.Find("BackPanel/BoostPanel/ShieldSet/ToggleVideo/Background").gameObject;

        // Both states of each paid toggle show the price from game data 1, which OnClickStart also
        // charges, so the shown and charged prices come from the same values.
        transform.Find("BackPanel/BoostPanel/ScoreSet/Toggle/BtClicked/Price").GetComponent<Text>().text
                                    = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).scoreUpCoin.ToString();
        transform.Find("BackPanel/BoostPanel/ScoreSet/Toggle/Background/Price").GetComponent<Text>().text
                                    = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).scoreUpCoin.ToString();
        transform.Find("BackPanel/BoostPanel/TimeSet/Toggle/BtClicked/Price").GetComponent<Text>().text
                                    = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).timeUpCoin.ToString();
        transform.Find("BackPanel/BoostPanel/TimeSet/Toggle/Background/Price").GetComponent<Text>().text
                                    = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).timeUpCoin.ToString();
        transform.Find("BackPanel/BoostPanel/ShieldSet/Toggle/BtClicked/Price").GetComponent<Text>().text
                                    = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).shieldCoin.ToString();
        transform.Find("BackPanel/BoostPanel/ShieldSet/Toggle/Background/Price").GetComponent<Text>().text
                                    = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).shieldCoin.ToString();

        m_lbBoost = transform.Find("BackPanel/BoostPanel/LbBoost").GetComponent<Text>();
        m_lbScoreItem = transform.Find("BackPanel/BoostPanel/ScoreSet/LbScoreItem").GetComponent<Text>();
        m_lbStaminaItem = transform.Find("BackPanel/BoostPanel/TimeSet/LbStaminaItem").GetComponent<Text>();
        m_lbShieldItem = transform.Find("BackPanel/BoostPanel/ShieldSet/LbShieldItem").GetComponent<Text>();
        m_lbWatchVideo = transform.Find("BackPanel/BoostPanel/LbBoostVideo").GetComponent<Text>();

        // One image and one check icon per mission, found by index-suffixed names; the scene must
        // hold kMissionCount of each, or the lookup fails.
        m_missionImg = new Image[MissionManager.kMissionCount];
        m_missionCheck = new Image[MissionManager.kMissionCount];
        for (int i = 0; i < MissionManager.kMissionCount; i++)
        {
            m_missionImg[i] = transform.Find(string.Format("BackPanel/MissionPanel/MissionImage{0}", i)).GetComponent<Image>();
            m_missionCheck[i] = transform.Find(string.Format("BackPanel/MissionPanel/CheckIcon{0}", i)).GetComponent<Image>();
        }
        m_lbMission = transform.Find("BackPanel/MissionPanel/Mission").GetComponent<Text>();
    }

    public override void Open()
    {
        // Video toggles are first shown off; UpdateUIValues then turns back on the ones whose
        // video was already watched.
        m_btScoreBoostVideoOn.SetActive(false);
        m_btScoreBoostVideoOff.SetActive(true);
        m_btTimeBoostVideoOn.SetActive(false);
        m_btTimeBoostVideoOff.SetActive(true);
        m_btShieldBoostVideoOn.SetActive(false);
        m_btShieldBoostVideoOff.SetActive(true);

        UpdateUIValues();

        TMonoSingleton<UIManager>.Instance.uiNotice.Open();
        TMonoSingleton<UIManager>.Instance.PopUpOpen();

        if (TMonoSingleton<UIManager>.Instance.uiGame.gameObject.activeSelf)
        {
            TMonoSingleton<UIManager>.Instance.uiGame.Close();
        }

        base.Open();
    }

    public override void Close()
    {
        TMonoSingleton<UIManager>.Instance.PopUpClose();

        base.Close();
    }

    /// <summary>
    /// Refreshes localized labels, mission images and checks, and the video toggles; it is called
    /// on open and after each successful rewarded video.
    /// </summary>
    void UpdateUIValues()
    {
        //Set DataValue
        m_scoreBonusLevel = TMonoSingleton<UserManager>.Instance.ScoreBonusLevel;
        m_staminaBonusLevel = TMonoSingleton<UserManager>.Instance.StaminaLevel;
        m_attackDamageLevel = TMonoSingleton<UserManager>.Instance.AttakDamageLevel;

        m_lbBoost.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.boost");
        m_lbScoreItem.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.boost.score");
        m_lbStaminaItem.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.boost.stamina");
        m_lbShieldItem.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.boost.shield");

        m_lbBoost.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.boost");
        m_lbScoreItem.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.boost.score");
        m_lbStaminaItem.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.boost.stamina");
        m_lbShieldItem.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.boost.shield");

        for (int i = 0; i < MissionManager.kMissionCount; i++)
        {
            m_missionImg[i].sprite = TMonoSingleton<MissionManager>.Instance.GetSprite(i);
            if (TMonoSingleton<MissionManager>.Instance.IsMissionClear(i))
            {
                m_missionCheck[i].gameObject.SetActive(true);
            }
            else
            {
                m_missionCheck[i].gameObject.SetActive(false);
            }
        }
        m_lbMission.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.mission");
        m_lbMission.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.mission");

        m_lbWatchVideo.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.boost.reward");

        // An earned video boost turns its video toggle on and forces its paid toggle off, so each
        // boost has one active choice.
        if (m_isScoreBoostVideo)
        {
            m_btScoreBoostVideoOn.SetActive(true);
            m_btScoreBoostVideoOff.SetActive(false);
            if(m_btScoreBoostOn.activeSelf)
            {
                m_btScoreBoostOn.SetActive(false);
                m_btScoreBoostOff.SetActive(true);
            }
        }
        if (m_isTimeBoostVideo)
        {
            m_btTimeBoostVideoOn.SetActive(true);
            m_btTimeBoostVideoOff.SetActive(false);
            if (m_btTimeBoostOn.activeSelf)
            {
                m_btTimeBoostOn.SetActive(false);
                m_btTimeBoostOff.SetActive(true);
            }
        }
        if (m_isShieldBoostVideo)
        {
            m_btShieldBoostVideoOn.SetActive(true);
            m_btShieldBoostVideoOff.SetActive(false);
            if (m_btShieldBoostOn.activeSelf)
            {
                m_btShieldBoostOn.SetActive(false);
                m_btShieldBoostOff.SetActive(true);
            }
        }
    }

    public void OnClickStart()
    {
        // A boost is used when either its paid toggle or its video toggle is on.
        bool useScoreBoost = m_btScoreBoostOn.activeSelf || m_btScoreBoostVideoOn.activeSelf;
        bool useTimeBoost = m_btTimeBoostOn.activeSelf || m_btTimeBoostVideoOn.activeSelf;
        bool useShieldBoost = m_btShieldBoostOn.activeSelf || m_btShieldBoostVideoOn.activeSelf;

        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);

        //쿠폰 차감
        int minusCoin = (useScoreBoost ? (m_isScoreBoostVideo ? 0 : 1) : 0) * TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).scoreUpCoin
                      + (useTimeBoost ? (m_isTimeBoostVideo ? 0 : 1) : 0) * TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).timeUpCoin
                      + (useShieldBoost ? (m_isShieldBoostVideo ? 0 : 1) : 0) * TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).shieldCoin;

        // minusCoin sums the game-data price of each used boost that was not earned by video.
        // Example: score bought, time unused and shield earned by video gives scoreUpCoin + 0 + 0.
        // ChangeCoin receives the negative amount, and its result chooses between starting the
        // game and the purchase path; with nothing to pay, it is called with 0.
        if (TMonoSingleton<UserManager>.Instance.ChangeCoin(-minusCoin))
        {
            // Boost choices reach BoostManager only after the charge succeeds.
            TMonoSingleton<BoostManager>.Instance.SetBoostUse(BoostType.kScore, useScoreBoost);
            TMonoSingleton<BoostManager>.Instance.SetBoostUse(BoostType.kStamina, useTimeBoost);
            TMonoSingleton<BoostManager>.Instance.SetBoostUse(BoostType.kShield, useShieldBoost);
            // When coins were spent, startGame is passed to uiNotice.UpdateCoin as a callback with
            // 0.6f and true instead of being called directly.
            if (minusCoin > 0)
            {
                TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin(()=> {
                    startGame();
                }, 0.6f, true);
            }
            else
            {
                startGame();
            }
        }
        else
        {
            // On a failed charge, paid choices are dropped while earned video boosts stay on, and
            // the purchase screen opens; this screen is not closed on this path.
            resetBoostButtons();
            TMonoSingleton<UIManager>.Instance.UiPurchase.Open();
        }
    }

    /// <summary>
    /// Video flags are cleared only here, so each earned video boost covers the one game started by
    /// this call.
    /// </summary>
    void startGame()
    {
        Close();
        m_isScoreBoostVideo = false;
        m_isTimeBoostVideo = false;
        m_isShieldBoostVideo = false;
        TMonoSingleton<GameManager>.Instance.StartGame();
        TMonoSingleton<SoundManager>.Instance.StopSound(SoundType.kBgmMain);
    }

    /// <summary>
    /// Turns every paid toggle off and re-shows the video toggle as on only for boosts whose flag
    /// is set; video toggles of unearned boosts are left as they are.
    /// </summary>
    void resetBoostButtons()
    {
        m_btScoreBoostOn.SetActive(false);
        m_btScoreBoostOff.SetActive(true);
        m_btTimeBoostOn.SetActive(false);
        m_btTimeBoostOff.SetActive(true);
        m_btShieldBoostOn.SetActive(false);
        m_btShieldBoostOff.SetActive(true);
        if (m_isScoreBoostVideo)
        {
            m_btScoreBoostVideoOn.SetActive(m_isScoreBoostVideo);
            m_btScoreBoostVideoOff.SetActive(!m_isScoreBoostVideo);
        }
        if (m_isTimeBoostVideo)
        {
            m_btTimeBoostVideoOn.SetActive(m_isTimeBoostVideo);
            m_btTimeBoostVideoOff.SetActive(!m_isTimeBoostVideo);
        }
        if (m_isShieldBoostVideo)
        {
            m_btShieldBoostVideoOn.SetActive(m_isShieldBoostVideo);
            m_btShieldBoostVideoOff.SetActive(!m_isShieldBoostVideo);
        }
    }

    /// <summary>
    /// Closes without clearing the video flags, so earned boosts are still in place when the screen
    /// reopens.
    /// </summary>
    public void OnClickBack()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        Close();
        TMonoSingleton<UIManager>.Instance.uiMenu.Open();
    }

    /// <summary>
    /// Leaves for the mission screen and keeps the video flags, as OnClickBack does.
    /// </summary>
    public void OnClickMission()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        Close();
        TMonoSingleton<UIManager>.Instance.UIMission.Open();
    }

    /// <summary>
    /// Ignored once the score boost was earned by video, so the same boost cannot also be bought.
    /// </summary>
    public void OnClickScoreBoostOn()
    {
        if (m_isScoreBoostVideo)
        {
            return; 
        }
        
        m_btScoreBoostOn.SetActive(true);
        m_btScoreBoostOff.SetActive(false);
    }

    /// <summary>
    /// Same rule as OnClickScoreBoostOn, for the time boost.
    /// </summary>
    public void OnClickTimeBoostOn()
    {
        if (m_isTimeBoostVideo)
        {
            return;
        }

        m_btTimeBoostOn.SetActive(true);
        m_btTimeBoostOff.SetActive(false);
    }

    /// <summary>
    /// Same rule as OnClickScoreBoostOn, for the shield boost.
    /// </summary>
    public void OnClickShieldBoostOn()
    {
        if (m_isShieldBoostVideo)
        {
            return;
        }

        m_btShieldBoostOn.SetActive(true);
        m_btShieldBoostOff.SetActive(false);
    }

    /// <summary>
    /// The flag is set only when the ad callback reports true; UpdateUIValues then shows the video
    /// toggle on and switches the paid score toggle off. A false result changes nothing.
    /// </summary>
    public void OnClickScoreBoostVideo()
    {
        TMonoSingleton<DRABEROAdManager>.Instance.ShowIronSourceRewardVideo((reward) =>
        {
            if (reward)
            {
                m_isScoreBoostVideo = true;
                UpdateUIValues();
            }
        });
    }

    /// <summary>
    /// Same flow as OnClickScoreBoostVideo, for the time boost.
    /// </summary>
    public void OnClickTimeBoostVideo()
    {
        TMonoSingleton<DRABEROAdManager>.Instance.ShowIronSourceRewardVideo((reward) =>
        {
            if (reward)
            {
                m_isTimeBoostVideo = true;
                UpdateUIValues();
            }
        });

    }

    /// <summary>
    /// Same flow as OnClickScoreBoostVideo, for the shield boost.
    /// </summary>
    public void OnClickShieldBoostVideo()
    {
        TMonoSingleton<DRABEROAdManager>.Instance.ShowIronSourceRewardVideo((reward) =>
        {
            if (reward)
            {
                m_isShieldBoostVideo = true;
                UpdateUIValues();
            }
        });
    }
}
