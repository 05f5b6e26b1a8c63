/// <summary>
/// 뒤로 가기 키를 받는 팝업. UIManager가 깊이가 큰 것부터 물어본다.
/// </summary>
public interface IUIPopUp
{
    int GetDepth();
    bool IsActive();
    bool OnBackPressed();
}
