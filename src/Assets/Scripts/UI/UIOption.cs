/*
 * Runs the options popup. Initialize finds the sound and music on/off buttons and shows each pair
 * to match the OptionManager flags. Open and Close report to the UIManager before the base popup
 * logic runs. Most click handlers play the button sound and close the popup before passing control
 * to another panel. The make-boss path hides the menu and notice and sets a flag, so a later Close
 * brings them back.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor;
using PelbeLor.Library.Unity;

/// <summary>
/// ui option. usually in menupanel world map
/// </summary>
public class UIOption : UIBase
{
    /// <summary>
    /// Each on/off pair is kept with exactly one button active, matching the stored flag.
    /// </summary>
    GameObject m_btSoundOn;
    GameObject m_btSoundOff;
    GameObject m_btMusicOn;
    GameObject m_btMusicOff;
    
    /// <summary>
    /// Set only by OnClickMakeBoss and cleared only by Close.
    /// </summary>
    bool isMakeBoss; // is boss battle play

    public override void Initialize()
    {
        // Close is handed to the popup helper as a callback.
        m_popUp = new UIPopUp(gameObject, 4, Close);
        GameObject mobilePanel = transform.Find("BackPanel").gameObject;

        // The iOS panel is hidden, and all buttons are looked up under BackPanel.
        transform.Find("BackPanelIOS").gameObject.SetActive(false);
        m_btSoundOn = mobilePanel.transform.Find("BtSoundOn").gameObject;
        m_btSoundOff = mobilePanel.transform.Find("BtSoundOff").gameObject;
        m_btMusicOn = mobilePanel.transform.Find("BtMusicOn").gameObject;
        m_btMusicOff = mobilePanel.transform.Find("BtMusicOff").gameObject;

        mobilePanel.transform.Find("TextVersion").GetComponent<Text>().text = "Ver " + Application.version;

        // Must run after the lookups above, because it uses the button fields.
        initButtonUserValues();
    }

    public override void Open()
    {
        TMonoSingleton<UIManager>.Instance.PopUpOpen();
        
        base.Open();
    }

    public override void Close()
    {
        TMonoSingleton<UIManager>.Instance.PopUpClose();

        // is makeboss= ; only false at close()
        if (isMakeBoss)
        {
            // Reopens the two panels that OnClickMakeBoss closed.
            TMonoSingleton<UIManager>.Instance.uiMenu.Open();
            TMonoSingleton<UIManager>.Instance.uiNotice.Open();

            isMakeBoss = false;
        }

        base.Close();
    }

    public void OnClickRestorePuchase()
    {
        Close();
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton, false);
        TMonoSingleton<PurchaseManager>.Instance.RestorePurchase();
    }

    public void OnClickMakeBoss()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton, false);

        // Close runs before the flag is set, so this call does not reopen the menu; the next Close
        // will.
        Close();
        // temp for virtual funny boss battle
        isMakeBoss = true;
        TMonoSingleton<UIManager>.Instance.uiMenu.Close();
        TMonoSingleton<UIManager>.Instance.uiNotice.Close();
        TMonoSingleton<UIManager>.Instance.UIFriendBear.Open();
        
    }

    /// <summary>
    /// reset clearedPhase to clear, reset those on datebase - saved true or false values on dictionary
    /// </summary>
    public void OnClickResetTutorial()
    {
        // Clearing and then saving stores the empty phase set.
        TMonoSingleton<UserManager>.Instance.ClearedTutorialPhase.Clear();
        TMonoSingleton<UserManager>.Instance.SaveClearedTutorialPhase();
        Close();

        TMonoSingleton<UIManager>.Instance.UiPopUpMessage.Open(TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.message.tutorial.reset")
             , TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.message.tutorial.reset"), MessagePopUpType.Invaild, null, null);
    }

    public void OnClickSound(bool isOn)
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton, false);
        TMonoSingleton<SoundManager>.Instance.SetFxActive(isOn);

        // Visibility is read back from OptionManager rather than from isOn, so the buttons show
        // the stored state.
        m_btSoundOn.SetActive(TMonoSingleton<OptionManager>.Instance.FxEnable);
        m_btSoundOff.SetActive(!TMonoSingleton<OptionManager>.Instance.FxEnable);
    }

    public void OnClickMusic(bool isOn)
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton, false);
        TMonoSingleton<SoundManager>.Instance.SetBgmActive(isOn);

        m_btMusicOn.SetActive(TMonoSingleton<OptionManager>.Instance.BGMEnable);
        m_btMusicOff.SetActive(!TMonoSingleton<OptionManager>.Instance.BGMEnable);
    }

    public void OnClickLanguage()
    {
        Close();
        TMonoSingleton<UIManager>.Instance.UILanguage.Open();
    }

    /// <summary>
    /// Uses the same on/off logic as the click handlers, applied once at setup.
    /// </summary>
    void initButtonUserValues()
    {
        m_btSoundOn.SetActive(TMonoSingleton<OptionManager>.Instance.FxEnable);
        m_btSoundOff.SetActive(!TMonoSingleton<OptionManager>.Instance.FxEnable);

        m_btMusicOn.SetActive(TMonoSingleton<OptionManager>.Instance.BGMEnable);
        m_btMusicOff.SetActive(!TMonoSingleton<OptionManager>.Instance.BGMEnable);
    }
}
