/*
 * Manages the friend list popup: Initialize finds the grid, login button and text objects, and
 * Open(bool) resets the popup to its login state with localized title and button text. The login
 * button passes the grid's parent mask to UIManager's UIFriendScore to load data.
 * LoadDataOpenGridPanel moves the grid under a ScrollRect and shows it. Once the platform's friend
 * list loads, it creates one row prefab for each friend beyond the rows already built. The score
 * mode chosen in Open is kept in a field until login.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using System.Collections.Generic;

/// <summary>
/// 用來記錄所有Friend的OBJ資訊
/// 控制Friend的相關操作事件
/// 
/// 如要調整相關Grid的內容 就在此執行
/// 
/// 如若讓FriendObj與其他方式插在一起的話
/// 一定要關閉.GridLayout Group
/// 不然UI訊號會亂掉
/// </summary>
public class UIFaceBookFriend : UIBase
{
    /// <summary>
    /// Set by Open and read by OnClickLogin, so Open must run before the login button is used.
    /// </summary>
    bool m_isScoreMode;

    /// <summary>
    /// 大背景panel
    /// </summary>
    RectTransform m_gridPanelRect;

    /// <summary>
    /// 整個一行的PANEL
    /// </summary>
    Transform m_maskPanelTransform;

    /// <summary>
    /// 顏色列表
    /// </summary>
    public Color[] BackPanelColor;

    /// <summary>
    /// Rows created so far; the list only grows, so index i holds the row for the i-th friend and
    /// existing rows are kept on later loads.
    /// </summary>
    public List<UIFBScorePanel> m_uiFBScorePanelList;

    GameObject m_btLogin;

    Text m_textTitle;

    Text m_textInviteButton;

    /// <summary>
    /// 取得可用的Friend行數
    /// </summary>
    public RectTransform GridPanelRect => m_gridPanelRect;

    /// <summary>
    /// 取得組件資訊
    /// </summary>
    public override void Initialize()
    {
        // Escape closes the popup through this class's Close.
        m_popUp = new UIPopUp(gameObject, escActionType: UIPopUp.EscActionType.Close, closeCallBack: () => this.Close());

        m_gridPanelRect = transform.Find("BackPanel/ItemBackPanel/MaskBack/GridPanel").GetComponent<RectTransform>();
        m_btLogin = transform.Find("BackPanel/ItemBackPanel/MaskBack/BtLogin").gameObject;

        // The grid's original parent is kept here and passed on by OnClickLogin.
        m_maskPanelTransform = m_gridPanelRect.parent;
        m_uiFBScorePanelList = new List<UIFBScorePanel>();

        m_textTitle = transform.Find("BackPanel/Title").GetComponent<Text>();
        m_textInviteButton = transform.Find("BtClicked/Text").GetComponent<Text>();
    }

    public void SetFriendPanelItem(bool isScore)
    {
        if (Social.localUser.authenticated)
        {
            // LoadFriends is asynchronous, so the list is read inside the callback; nothing
            // happens when the player is not authenticated or has no friends.
            Social.localUser.LoadFriends((bool suc) =>
            {
                if (Social.localUser.friends != null && Social.localUser.friends.Length > 0)
                {
                    List<IUserProfile> friendList = new List<IUserProfile>();
                    friendList.AddRange(Social.localUser.friends);

                    for (int i = 0; i < friendList.Count; i++)
                    {
                        //新增檢查
                        if (i >= m_uiFBScorePanelList.Count)
                        {
                            addFriendPanelList();
                            m_uiFBScorePanelList[i].Initialize();
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// 選單控制的 Parent代入源
    /// </summary>
    /// <param name="parent"></param> 用來更換Parent的目標
    public void SetGridPanelParent(Transform parent)
    {
        m_gridPanelRect.SetParent(parent);
        // The target must carry a ScrollRect, whose content is pointed at the grid so the grid
        // scrolls.
        parent.GetComponent<ScrollRect>().content = m_gridPanelRect;
    }

    /// <summary>
    /// 用來產生Friend 行使用
    /// </summary>
    void addFriendPanelList()
    {
        GameObject friendPanelInit = GameObject.Instantiate(ResourceManager.Instance.Load<GameObject>("Prefabs/UIFBScorePanel"));
        // SetParent keeps the world transform by default, which can change local scale, so scale
        // is reset to one.
        friendPanelInit.transform.SetParent(m_gridPanelRect);
        friendPanelInit.transform.localScale = Vector3.one;
        UIFBScorePanel currentFBPanel = friendPanelInit.GetComponent<UIFBScorePanel>();

        m_uiFBScorePanelList.Add(currentFBPanel);
    }

    /// <summary>
    /// [途徑:Login Event]
    /// Login的事件触发
    /// </summary>
    public void OnClickLogin()
    {
        m_btLogin.SetActive(false);
        TMonoSingleton<UIManager>.Instance.UIFriendScore.LoadDataOpenGridPanel(m_maskPanelTransform, m_isScoreMode);
    }

    /// <summary>
    /// 打開好友分數畫面
    /// </summary> 
    /// <param name="isScoreMode"></param> 要顯示的是否為分數模式
    public void Open(bool isScoreMode)
    {
        Open();
        // Each open starts with the grid hidden and the login button shown until OnClickLogin
        // runs.
        SetActiveGridPanel(false);
        m_btLogin.SetActive(true);

        m_isScoreMode = isScoreMode;

        // Title text and font come from the same string key, so switching modes swaps both.
        if (isScoreMode)
        {
            m_textTitle.text = DataManager.Instance.stringBagStorage.GetString("ui.facebook.highscore.title");
            m_textTitle.font = DataManager.Instance.stringBagStorage.GetFont("ui.facebook.highscore.title");
        }
        else
        {
            m_textTitle.text = DataManager.Instance.stringBagStorage.GetString("ui.facebook.photo.title");
            m_textTitle.font = DataManager.Instance.stringBagStorage.GetFont("ui.facebook.photo.title");
        }

        m_textInviteButton.text = DataManager.Instance.stringBagStorage.GetString("ui.facebook.invite.button");
        m_textInviteButton.font = DataManager.Instance.stringBagStorage.GetFont("ui.facebook.invite.button");
    }

    /// <summary>
    /// 強制開啟相關Friend功能
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveGridPanel(bool isActive)
    {
        m_gridPanelRect.gameObject.SetActive(isActive);
    }

    #region LoadData//設置FriendPanle
    /// <summary>
    /// [途徑: 打開Panel]
    /// 設置friendPanel內的Grid 然後換Parent 就可取得Friend行數
    /// </summary>
    public void LoadDataOpenGridPanel(Transform gridParent, bool isScoreMode = true)
    {
        // The parent changes first so the ScrollRect content is set before the grid is shown and
        // filled.
        SetGridPanelParent(gridParent);
        SetActiveGridPanel(true);
        SetFriendPanelItem(isScoreMode);
    }
    #endregion

    #region InviteFuction
    /// <summary>
    /// [途徑:Invite Friend Event]
    /// 打開邀請好友的事件觸發
    /// </summary>
    public void OnClickInvite()
    {
    }

    void inviteFriend()
    {
    }
    #endregion

    #region UI
    /// <summary>
    /// [途徑:繼承部分]
    /// 開啟窗戶
    /// </summary> 
    public override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// [途徑:繼承部分]
    /// 關閉窗戶
    /// </summary> 
    public override void Close()
    {
        base.Close();
    }
    #endregion
}
