using UnityEngine;

/// <summary>
/// 화면과 팝업의 바탕. Open은 보이고 Close는 숨긴다.
/// </summary>
public class UIBase : MonoBehaviour
{
    // 뒤로 가기 키 처리 (UIManager가 깊이 순으로 모은다)
    public IUIPopUp m_popUp;

    public virtual void Initialize()
    {
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
