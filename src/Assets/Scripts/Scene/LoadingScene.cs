/*
 * Drives the loading screen. While LoadingManager works, it raises a background image by load
 * progress and shows a random tip. Once loading is done, it starts the Initializer, sets local
 * notifications and opens the main menu. It may also start game service sign-in and show an
 * apology popup. Finally it destroys itself, unloads unused assets and loads the game world.
 */
using System;
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class LoadingScene : MonoBehaviour
{
    Transform m_loadBg = null;
    bool m_isFirst = false;
    UILabel m_tip;
    const float m_kLoadingPosY = 300f;
    const string m_kNextSceneName = "Game";
    const int m_kDailySecond = 86400;

    void Start()
    {
        // If loading has already finished, it hands off at once and disables the component so
        // Update never runs, because the lookups in the else branch that Update relies on are
        // skipped.
        if (LoadingManager.Instance.IsFinish)
        {
            onLoaded();
            enabled = false;
        }
        else
        {
            m_isFirst = true;
            m_loadBg = transform.Find("loading_bg/loading_bg-1");
            m_tip = transform.Find( "TextTip" ).GetComponent<UILabel>();
            loadRandomText();
        }
    }

    //method to display of randam tip
    void loadRandomText()
    {
        // The integer Range excludes 12, so with the two-digit format the keys run from "tip.00"
        // to "tip.11".
        int tipIndex = UnityEngine.Random.Range(0,12);

        string tipText;

        tipText = DataManager.Instance.stringBagStorage.GetString("tip." + tipIndex.ToString("00"));

        // Turns the two-character sequence backslash-n from the string table into a real line
        // break.
        tipText = tipText.Replace( "\\n" , "\n" );

        m_tip.text = tipText;
    }

    // Update is called once per frame
    void Update ()
    {
        // Progress from 0 to 1 maps to a y offset from 0 to 300, e.g. 0.5 puts the image at 150.
        m_loadBg.localPosition = new Vector3(0f, LoadingManager.Instance.GetProgress() * m_kLoadingPosY, 0f);

        if (LoadingManager.Instance.IsFinish)
        {
            // Destroy(gameObject) inside onLoaded takes effect at the end of the frame, so Update
            // does not keep handing off on later frames.
            onLoaded();
        }
    }

    void onLoaded()
    {
        GameObject.Find( "Initializer").GetComponent<Initializer>().StartInit();

        Destroy( GameObject.Find( "LoadingScene" ) );

        DRABEROPushNotificationManager.Instance.LocalNotificationReset();
        DRABEROPushNotificationManager.Instance.SetQuitLocalPush("Big Bear", "Big Bear is missing you.", 259200L, 0);
        DRABEROPushNotificationManager.Instance.SetQuitLocalPush("Big Bear", "Big Bear is missing you.", 604800L, 0);
        DRABEROPushNotificationManager.Instance.SetFreeCoinQuitLocalPush("Big Bear", "Big Bear is missing you. Come back and get a free prize.");

        UIManager.Instance.SetGameMainCamera();
        UIManager.Instance.uiMenu.Open();

        if (null != DRABEROGameServiceManager.Instance
            && !DRABEROGameServiceManager.Instance.IsAuthenticateSuccessed
            && !DRABEROGameServiceManager.Instance.IsLoginCancelUser)
        {
            DRABEROGameServiceManager.Instance.AuthenticateGameService();
        }

        // The popup opens only before a fixed UTC cutoff, and only if the user has not yet
        // received the reward.
        if (RewardTimeCheck() && !UserManager.Instance.IsGetSorryReward())
        {
            UIManager.Instance.UiSorryMessage.Open();
        }

        DRABEROAdManager.Instance.CheckNoAds();

        Destroy(gameObject);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        GameManager.Instance.gameWorld.Load();
    }

    /// <summary>
    /// True only while the current UTC time is earlier than the hard-coded cutoff.
    /// </summary>
    public bool RewardTimeCheck()
    {
        DateTime date = new DateTime(2015, 8, 14, 6, 0, 0, 0);
        if (DateTime.UtcNow.Ticks < date.Ticks)
        {
            return true;
        }

        return false;
    }
}
