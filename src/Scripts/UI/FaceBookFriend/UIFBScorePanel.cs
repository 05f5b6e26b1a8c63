/*
 * Fills one leaderboard row prefab: Initialize must run first to find the child Text, RawImage and
 * button objects by name, then SetInitValues writes rank, name, score and face texture and picks a
 * background color.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library.Unity;

/// <summary>
/// [FaceBookFriend內的Prefab]
/// 用來記錄每一行的物件細部資訊
/// 如要調整相關PANEL資訊 就在此執行
/// </summary>

public class UIFBScorePanel : MonoBehaviour
{
    Text m_textRank;

    Text m_textScore;

    Text m_textName;

    RawImage m_rawFaceImage;

    Image m_backImage;

    GameObject m_btSelect;

    string m_userId;

    /// <summary>
    /// 取得組件資訊
    /// </summary> 
    public void Initialize()
    {
        m_textRank = transform.Find("TextRank").GetComponent<Text>();
        m_textScore = transform.Find("TextScore").GetComponent<Text>();
        m_textName = transform.Find("TextName").GetComponent<Text>();
        m_rawFaceImage = transform.Find("ImageFace").GetComponent<RawImage>();
        m_btSelect = transform.Find("BtSelect").gameObject;

        m_backImage = transform.GetComponent<Image>();

        m_userId = string.Empty;
    }

    public void SetInitValues(string userId, int rank, string name, int score, Texture faceTexture, bool isScoreMode)
    {
        m_userId = userId;
        m_textRank.text = rank.ToString();
        m_textName.text = name;
        m_textScore.text = score.ToString();
        // A null texture leaves the face image the row already shows, so a row set again keeps its
        // earlier picture.
        if (faceTexture != null)
        {
            m_rawFaceImage.texture = faceTexture;
        }

        #region Color Control
        // Index 0 marks the signed-in player's own row; other rows alternate, index 1 for odd
        // ranks and 2 for even ranks, e.g. rank 3 uses index 1.
        if (userId == Social.localUser.id)
        {
            m_backImage.color = UIManager.Instance.UIFriendScore.BackPanelColor[0];
        }
        else
        {
            if (rank % 2 == 1)
            {
                m_backImage.color = UIManager.Instance.UIFriendScore.BackPanelColor[1];
            }
            else
            {
                m_backImage.color = UIManager.Instance.UIFriendScore.BackPanelColor[2];
            }
        }
        #endregion

        // Score mode shows the score text and hides the select button; otherwise the reverse.
        m_btSelect.SetActive(!isScoreMode);
        m_textScore.gameObject.SetActive(isScoreMode);
    }

    /// <summary>
    /// [途徑: FriendButton Event]
    /// 按下後關閉好友畫面
    /// </summary>
    public void OnClickSelect()
    {
        UIManager.Instance.UIFaceBookFriend.Close();
    }
}
