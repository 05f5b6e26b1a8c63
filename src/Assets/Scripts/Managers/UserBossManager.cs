using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PelbeLor.Library.Unity;

// 가면 종류: 0~2 는 가면 (UIFriendBear 의 모델 번호), 3 은 없음
public enum EditBossType
{
    /// <summary>
    /// 3 is also the PlayerPrefs default, so no saved choice reads as no mask.
    /// </summary>
    Invaild = 3,
}

/// <summary>
/// 플레이어가 만든 보스(UIFriendBear): 가면 종류, 이름, 얼굴 사진. 3 스테이지에 이 보스가 나온다.
/// 가면 종류와 이름, 얼굴 파일(persistentDataPath/userBossFace{날짜}.png)의 날짜는 PlayerPrefs에 저장한다.
/// </summary>
public class UserBossManager : TMonoSingleton<UserBossManager>
{
    private const string m_kBossTypeKey = "UserBossType";
    private const string m_kBossNameKey = "UserBossName";
    private const string m_kBossFaceKey = "UserBossFace";
    private const int m_kUserBossModelId = 100;     // 보스 모델 Boss100 부터 가면 종류 순
    private const int m_kFaceId = 100;              // 얼굴은 하나 (UIFriendBear가 100으로 저장)
    private const int m_kReSizeFaceSize = 128;

    private Dictionary<int, Texture2D> m_faceDict = new Dictionary<int, Texture2D>();
    private Texture2D m_reSizeFaceTexture;

    #region Property
    public EditBossType CurrentUserBossType
    {
        get { return (EditBossType)PlayerPrefs.GetInt(m_kBossTypeKey, (int)EditBossType.Invaild); }
    }

    public int CurrentUserBossModelId
    {
        // Type 0 gives model 100. The unset value 3 gives 103.
        get { return m_kUserBossModelId + (int)CurrentUserBossType; }
    }

    // UI에 쓰는 128 크기 얼굴
    public Texture ReSizeFaceTexture
    {
        get
        {
            // Built once from face 100 and cached until SetUserBossFace clears it. While there is
            // no face it stays null and retries on each get.
            if (m_reSizeFaceTexture == null && GetUserBossFace(m_kFaceId) != null)
            {
                m_reSizeFaceTexture = ScaleTexture(GetUserBossFace(m_kFaceId), m_kReSizeFaceSize, m_kReSizeFaceSize);
            }
            return m_reSizeFaceTexture;
        }
    }

    // 이 보스를 이긴 장면: 결과 화면에서 공유한다
    public Texture2D ShareTexture { get; private set; }
    #endregion

    public void SetCurrentUserBoss(EditBossType bossType)
    {
        PlayerPrefs.SetInt(m_kBossTypeKey, (int)bossType);
    }

    #region Face
    public void SetUserBossFace(int id, string name, string dateString)
    {
        // Keys carry the id, e.g. "UserBossName100".
        PlayerPrefs.SetString(m_kBossNameKey + id, name);
        PlayerPrefs.SetString(m_kBossFaceKey + id, dateString);

        // Drop the cached face and the resized copy so the next get reads the new file.
        m_faceDict.Remove(id);
        m_reSizeFaceTexture = null;
    }

    // 저장한 적이 없으면 ""
    public string GetUserBossName(int id)
    {
        return PlayerPrefs.GetString(m_kBossNameKey + id, string.Empty);
    }

    // 저장한 적이 없으면 null
    public Texture2D GetUserBossFace(int id)
    {
        if (!m_faceDict.ContainsKey(id))
        {
            string path = Application.persistentDataPath + "/userBossFace" + PlayerPrefs.GetString(m_kBossFaceKey + id, string.Empty) + ".png";
            Texture2D face = null;

            // Both the key and the file must exist. Otherwise null is cached and not retried until
            // SetUserBossFace.
            if (PlayerPrefs.HasKey(m_kBossFaceKey + id) && File.Exists(path))
            {
                // LoadImage resizes the 2x2 texture to the image's size.
                face = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                face.LoadImage(File.ReadAllBytes(path));
            }
            m_faceDict[id] = face;
        }
        return m_faceDict[id];
    }

    // 보스 머리의 왼쪽, 오른쪽 얼굴 (myboss_facedummy00, 01)
    public Sprite[] GetUserBossHalfFace(int id)
    {
        Texture2D face = GetUserBossFace(id);
        if (face == null)
        {
            return null;
        }

        // Odd widths split at a fractional x. Width 127 gives two halves 63.5 wide.
        float halfWidth = face.width / 2f;
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        return new Sprite[]
        {
            Sprite.Create(face, new Rect(0, 0, halfWidth, face.height), pivot),
            Sprite.Create(face, new Rect(halfWidth, 0, halfWidth, face.height), pivot),
        };
    }

    public Texture2D ScaleTexture(Texture2D source, int width, int height)
    {
        Texture2D result = new Texture2D(width, height, TextureFormat.ARGB32, false);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Nearest-pixel sampling with integer division. A 512 source scaled to 128 reads
                // every 4th pixel.
                result.SetPixel(x, y, source.GetPixel(x * source.width / width, y * source.height / height));
            }
        }
        result.Apply();
        return result;
    }
    #endregion

    #region Share Picture
    // 이 보스를 이긴 순간 (BossLoseProcessor)
    public void startScreenShot(ClawDirection direction)
    {
        StartCoroutine(SaveSharePicture());
    }

    // 화면을 찍어 공유할 그림으로 둔다 (애니메이션 이벤트 saveSharePicture 도 부른다).
    // 게임 화면의 사진 틀과 결과 화면에 보스 이름과 함께 보이고, 결과 화면의 공유 글에 그 이름이 들어간다
    public IEnumerator SaveSharePicture()
    {
        // ReadPixels needs the frame fully rendered. Reading earlier captures an unfinished frame.
        yield return new WaitForEndOfFrame();

        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        // Destroy the previous capture so repeated wins don't pile up textures.
        if (ShareTexture != null)
        {
            Destroy(ShareTexture);
        }
        ShareTexture = tex;

        // The caption uses the name saved for face id 100.
        TMonoSingleton<UIManager>.Instance.uiGame.SetUserBossImage(tex, GetUserBossName(m_kFaceId));
        TMonoSingleton<UIManager>.Instance.uiResult.SetUserBossImage(tex, GetUserBossName(m_kFaceId));
    }
    #endregion
}
