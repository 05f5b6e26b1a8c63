/*
 * Finds and sets up every main-screen and pop-up UI component under the "Main UI" and "PopUp UI"
 * scene objects, and other scripts reach them through this singleton's read-only properties. Load
 * must run before any of those properties or handlers are used. It fills the fields and calls each
 * component's Initialize. It then builds the depth-sorted pop-up list, applies aspect-ratio camera
 * and canvas scaling, and registers OnBackPressed and OnPaused with SystemManager. Back presses go
 * first to the pop-ups, in order of GetDepth value, and otherwise open the pause or exit prompt.
 * Two shared overlays are toggled here: a dark backdrop for open pop-ups and a transparent blocker
 * that also stops back-key handling.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class UIManager : TMonoSingleton<UIManager>, IPreloadable
{
    // UI 메인 컨테이너
    public UIMenu uiMenu { get { return m_uiMenu; } }
    public UIGame uiGame { get { return m_uiGame; } }
    public UIResult uiResult { get { return m_uiResult; } }
    public UIStanby uiStanby { get { return m_uiStanby; } }
    public UINotice uiNotice { get { return m_uiNotice; } }
    public UIEffect uiEffect { get { return m_uiEffect; } }

    // UI 팝업 컨테이너
    public UIPopUpPause uiPopUpPause { get { return m_uiPopUpPause; } }
    public UIPopUpExit uiPopUpExit { get { return m_uiPopUpExit;} }
    public UIPopUpContinue uiPopUpContinue {  get { return m_uiPopUpContinue; } }
    public UIItemPanel UiItemPanel { get { return m_uiItemPanel; } }
    public UIGacha UiGacha { get { return m_uiGacha; } }
    public UIBingo UiBingo { get { return m_uiBingo; } }
    public UIPurchase UiPurchase { get { return m_uiPurchase; } }
    public UIGameService UIGameService { get { return m_uiGameService; } }
    public UIOption UiOption { get { return m_uiOption; } }
    public UILoading UILoading { get { return m_uiLoading; } }
    public UIPopUpMessage UiPopUpMessage { get { return m_uiPopUpMessage; } }
    public UISorryMessage UiSorryMessage { get { return m_uiSorryMessage; } }
    public UIBoost UiBoost { get { return m_uiBoost; } }
    public UIOutfit UIOutfit { get { return m_uiOutfit; } }
    public UIMission UIMission { get { return m_uiMission; } }
    public UIPopupMission UIPopUpMission { get { return m_uiPopUpMission; } }
    public UIPopUpMissionResult UIPopUpMissionResult { get { return m_uiPopUpMissionResult; } }
    public UILanguage UILanguage { get { return m_uiLanguage; } }
    public UIFriendBear UIFriendBear { get { return m_uiFriendBear; } }
    public UIFaceBookFriend UIFaceBookFriend { get { return m_uiFaceBookFriend; } }
    public UIFriendScore UIFriendScore { get { return m_uiFriendScore; } }

    // UI 스크립트
    private UIMenu m_uiMenu;
    private UIGame m_uiGame;
    private UIResult m_uiResult;
    private UIStanby m_uiStanby;
    private UINotice m_uiNotice;
    private UIEffect m_uiEffect;

    private UIPopUpPause m_uiPopUpPause;
    private UIPopUpExit m_uiPopUpExit;
    private UIPopUpContinue m_uiPopUpContinue;

    private UIItemPanel m_uiItemPanel;
    private UIGacha m_uiGacha;
    private UIBingo m_uiBingo;
    private UIPurchase m_uiPurchase;
    private UIGameService m_uiGameService;
    private UIOption m_uiOption;
    private UILoading m_uiLoading;

    private UIPopUpMessage m_uiPopUpMessage;
    private UISorryMessage m_uiSorryMessage;
    private UIBoost m_uiBoost;
    private UIOutfit m_uiOutfit;
    private UIMission m_uiMission;
    private UIPopupMission m_uiPopUpMission;
    private UIPopUpMissionResult m_uiPopUpMissionResult;
    private UILanguage m_uiLanguage;
    private UIFriendBear m_uiFriendBear;
    private UIFaceBookFriend m_uiFaceBookFriend;
    private UIFriendScore m_uiFriendScore;

    /// <summary>
    /// Filled and sorted by Load in descending GetDepth order; OnBackPressed walks it in that
    /// order. Components that are not added here, such as UIBingo, UIPopUpMission and
    /// UIPopUpMissionResult, never get back presses this way.
    /// </summary>
    private System.Collections.Generic.List<IUIPopUp> m_uiPopUpList;

    /// <summary>
    /// A single on/off object shared by all pop-ups, shown by PopUpOpen and hidden by PopUpClose.
    /// It is not a count, so one PopUpClose hides it however many PopUpOpen calls came before.
    /// </summary>
    private GameObject m_touchDisableBlackBack;
    /// <summary>
    /// While this object is active, OnBackPressed returns before any pop-up or screen reacts.
    /// </summary>
    private GameObject m_touchDisableAlphaBack;

    // 아이폰 X의 CanvasScaler 가 아니라 필요한 경우 수정;
    private int kIphoneXTopMargin = 88;
    private int kIphoneXBottomMargin = 240;

    /// <summary>
    /// Fixed reference width for both CanvasScalers; on tall screens only the reference height
    /// grows, to 750 × ratio.
    /// </summary>
    private float kWidthScreen = 750;

    public override void Initialize()
    {

    }

    /// <summary>
    /// The callback runs synchronously at the end. If any named child is missing, Find returns
    /// null, the following GetComponent call throws, and the callback never runs.
    /// </summary>
    public void Load(System.Action callback)
    {
        // Main UI 로딩
        Transform mainContainer = GameObject.Find("Main UI").transform;
        m_uiMenu = mainContainer.Find("UIMenu").GetComponent<UIMenu>();
        m_uiGame = mainContainer.Find("UIGame").GetComponent<UIGame>();
        m_uiResult = mainContainer.Find("UIResult").GetComponent<UIResult>();
        m_uiStanby = mainContainer.Find("UIStanby").GetComponent<UIStanby>();
        m_uiEffect = mainContainer.Find("UIEffect").GetComponent<UIEffect>();
        m_uiLoading = mainContainer.Find("UILoading").GetComponent<UILoading>();

        // UI PopUp 로딩
        Transform popUpContainer = GameObject.Find("PopUp UI").transform;
        m_uiGacha = popUpContainer.Find("UIGacha").GetComponent<UIGacha>();
        m_touchDisableBlackBack = popUpContainer.Find("ImgPopUpBack").gameObject;
        m_touchDisableAlphaBack = popUpContainer.Find("TouchDisabled").gameObject;
        m_uiPopUpPause = popUpContainer.Find("UIPopUpPause").GetComponent<UIPopUpPause>();
        m_uiPopUpExit = popUpContainer.Find("UIPopUpExit").GetComponent<UIPopUpExit>();
        m_uiPopUpContinue = popUpContainer.Find("UIPopUpContinue").GetComponent<UIPopUpContinue>();
        m_uiNotice = popUpContainer.Find("UINotice").GetComponent<UINotice>();
        m_uiItemPanel = popUpContainer.Find("UIItemPanel").GetComponent<UIItemPanel>();
        m_uiBingo = popUpContainer.Find("UIBingo").GetComponent<UIBingo>();
        m_uiPurchase = popUpContainer.Find("UIPurchase").GetComponent<UIPurchase>();
        m_uiGameService = popUpContainer.Find("UIGameService").GetComponent<UIGameService>();
        m_uiOption = popUpContainer.Find("UIOption").GetComponent<UIOption>();
        m_uiPopUpMessage = popUpContainer.Find("UIPopUpMessage").GetComponent<UIPopUpMessage>();
        m_uiSorryMessage = popUpContainer.Find("UISorryMessage").GetComponent<UISorryMessage>();
        m_uiBoost = popUpContainer.Find("UIBoost").GetComponent<UIBoost>();
        m_uiOutfit = popUpContainer.Find("UIOutfit").GetComponent<UIOutfit>();
        m_uiMission = popUpContainer.Find("UIMission").GetComponent<UIMission>();
        m_uiPopUpMission = popUpContainer.Find("UIPopUPMission").GetComponent<UIPopupMission>();
        m_uiPopUpMissionResult = popUpContainer.Find("UIPopUpMissionResult").GetComponent<UIPopUpMissionResult>();
        m_uiLanguage = popUpContainer.Find("UILanguage").GetComponent<UILanguage>();
        m_uiFriendBear = popUpContainer.Find("UIFriendBear").GetComponent<UIFriendBear>();
        m_uiFaceBookFriend = popUpContainer.Find("UIFaceBookFriend").GetComponent<UIFaceBookFriend>();
        m_uiFriendScore = popUpContainer.Find("UIFriendScore").GetComponent<UIFriendScore>();

        // All lookups finish before any Initialize call, so an Initialize that calls back into
        // UIManager can already read every property.
        m_uiMenu.Initialize();
        m_uiGame.Initialize();
        m_uiStanby.Initialize();
        m_uiNotice.Initialize();
        m_uiEffect.Initialize();
        m_uiLoading.Initialize();

        m_uiResult.Initialize();
        m_uiBoost.Initialize();
        m_uiItemPanel.Initialize();
        m_uiGacha.Initialize();
        m_uiBingo.Initialize();
        m_uiPurchase.Initialize();
        m_uiGameService.Initialize();
        m_uiOption.Initialize();
        m_uiPopUpMessage.Initialize();
        m_uiSorryMessage.Initialize();
        m_uiOutfit.Initialize();
        m_uiMission.Initialize();
        m_uiLanguage.Initialize();
        m_uiFriendBear.Initialize();
        m_uiFaceBookFriend.Initialize();
        m_uiFriendScore.Initialize();

        m_uiPopUpPause.Initialize();
        m_uiPopUpExit.Initialize();
        m_uiPopUpContinue.Initialize();
        m_uiPopUpMission.Initialize();
        m_uiPopUpMissionResult.Initialize();

        // Built only after the Initialize calls, because at least UIItemPanel creates its m_popUp
        // inside Initialize; building the list earlier would store nulls.
        m_uiPopUpList = new System.Collections.Generic.List<IUIPopUp>();
        m_uiPopUpList.Add(m_uiPopUpContinue.m_popUp);
        m_uiPopUpList.Add(m_uiPopUpPause.m_popUp);
        m_uiPopUpList.Add(m_uiPopUpExit.m_popUp);
        m_uiPopUpList.Add(m_uiGacha.m_popUp);
        m_uiPopUpList.Add(m_uiBoost.m_popUp);
        m_uiPopUpList.Add(m_uiItemPanel.m_popUp);
        m_uiPopUpList.Add(m_uiResult.m_popUp);
        m_uiPopUpList.Add(m_uiGameService.m_popUp);
        m_uiPopUpList.Add(m_uiOption.m_popUp);
        m_uiPopUpList.Add(m_uiPurchase.m_popUp);
        // UI가 얕은 순 으로 나열;
        m_uiPopUpList.Add(m_uiPopUpMessage.m_popUp);
        m_uiPopUpList.Add(m_uiSorryMessage.m_popUp);
        m_uiPopUpList.Add(m_uiOutfit.m_popUp);
        m_uiPopUpList.Add(m_uiMission.m_popUp);
        m_uiPopUpList.Add(m_uiLanguage.m_popUp);
        m_uiPopUpList.Add(m_uiFriendBear.m_popUp);
        m_uiPopUpList.Add(m_uiFaceBookFriend.m_popUp);
        m_uiPopUpList.Add(m_uiFriendScore.m_popUp);

        // Sorts by descending depth: with depths 1 and 3, y − x puts the depth-3 pop-up first.
        // List.Sort is not stable, so pop-ups with equal depth may end up in any order.
        m_uiPopUpList.Sort(
            (IUIPopUp x, IUIPopUp y)=> {
                return y.GetDepth() - x.GetDepth();
            }
        );

        UsePortraitCameraSettings(false);

        SystemManager.Instance.SetOnBackPressCallback(OnBackPressed);
        SystemManager.Instance.OnApplicationPauseCallback += OnPaused;

        callback.Invoke();
    }

    /// <summary>
    /// Reacts only when the app is pausing (true) and the game screen is active; resuming does
    /// nothing.
    /// </summary>
    private void OnPaused(bool pauseStatus)
    {
        if(pauseStatus && m_uiGame.gameObject.activeSelf)
        {
            m_uiPopUpPause.Open();
        }
    }

    /// <summary>
    /// The touch-blocker check is reached on the first list item, so an active blocker swallows the
    /// key. Otherwise each pop-up can take the key by returning true. If none does, the game screen
    /// opens the pause pop-up, the menu opens the exit prompt, and any other screen ignores the
    /// key.
    /// </summary>
    public void OnBackPressed()
    {
        // 현재 팝업 에니메이션 중인 경우 종료;

        foreach (IUIPopUp item in m_uiPopUpList)
        {
            if(m_touchDisableAlphaBack.activeSelf)
            {
                return;
            }

            if (item.OnBackPressed())
            {
                return;
            }
        }

        // 게임 중 정지
        if (UIManager.Instance.uiGame.gameObject.activeSelf)
        {
            m_uiPopUpPause.Open();
        }
        // 게임 메인 메뉴
        else if (UIManager.Instance.uiMenu.gameObject.activeSelf)
        {
            m_uiPopUpExit.Open();
        }
    }

    /// <summary>
    /// Reads Camera.main at call time, so it must run once the intended camera is tagged
    /// MainCamera. It sets the canvases that parent UIGame and UIBoost.
    /// </summary>
    public void SetGameMainCamera()
    {
        m_uiGame.transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;
        m_uiBoost.transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void UITouchDisable(bool isDisable)
    {
        m_touchDisableAlphaBack.SetActive(isDisable);
    }

    /// <summary>
    /// Plays the pop-up sound and shows the shared dark backdrop; PopUpClose hides it.
    /// </summary>
    public void PopUpOpen()
    {
        SoundManager.Instance.PlaySound(SoundType.kFxPopupAppear);
        m_touchDisableBlackBack.SetActive(true);
    }

    public void PopUpClose()
    {
        m_touchDisableBlackBack.SetActive(false);
    }

    /// <summary>
    /// Example: 1125×2436 gives a ratio of about 2.165, so a top element moves down by 88 and a
    /// bottom element moves down by 240. At 1080×1920 (ratio 1.777) nothing changes. The shift adds
    /// to the current position, so calling this twice on the same transform doubles it.
    /// </summary>
    public void CheckIphoneXTransform(Transform uiTransform, bool isTop = true)
    {
        float ratio = Screen.height / (float)Screen.width;

        if (ratio > 1.78f)
        {
            float margin = isTop? -kIphoneXTopMargin: -kIphoneXBottomMargin;

            uiTransform.localPosition = new Vector3(uiTransform.localPosition.x, uiTransform.localPosition.y + margin, uiTransform.localPosition.z);
        }
    }

    /// <summary>
    /// The orthographic size stays 5 at 16:9 and grows with taller ratios. Example: ratio 2.165
    /// gives 5 × 2.165 / 1.7786 ≈ 6.09, and a canvas reference height of 750 × 2.165 ≈ 1624. The
    /// canvas change happens even when no "Main Camera" object exists.
    /// </summary>
    private void UsePortraitCameraSettings(bool isInit = false)
    {
        float ratio = Screen.height / (float)Screen.width;
        float orthoSize = 5f;

        // 아이폰 X - 9:19.5
        if (ratio > 1.78f)
        {
            // 16:9 비율 기준
            orthoSize = 5f * ratio/1.7786f;

            // 레퍼런스 수정
            SetReferenceResolution(kWidthScreen*ratio);
        }

        GameObject tempMainCamera = GameObject.Find("Main Camera");

        // The camera is looked up by object name; when it is absent only the camera step is
        // skipped.
        if (tempMainCamera != null)
        {
            tempMainCamera.GetComponent<Camera>().orthographicSize = orthoSize;
        }
    }

    /// <summary>
    /// Applies the same 750-wide reference to both the pop-up and the main canvas so the two stay
    /// aligned. It throws if either object or its CanvasScaler is missing.
    /// </summary>
    public void SetReferenceResolution(float height)
    {
        CanvasScaler[] tempScalerList = new CanvasScaler[2];
        tempScalerList[0] = GameObject.Find("PopUp UI").GetComponent<CanvasScaler>();
        tempScalerList[1] = GameObject.Find("Main UI").GetComponent<CanvasScaler>();

        for (int i = 0; i < tempScalerList.Length; i++)
        {
            tempScalerList[i].referenceResolution = new Vector2(kWidthScreen, height);
        }
    }
}
