/// <summary>
/// 게임 월드가 아직 로딩 중일 때 시작하면 보이는 화면 (GameManager.StartGame이 열고 로딩이 끝나면 닫는다).
/// </summary>
public class UILoading : UIBase
{
}
