/// <summary>
/// 게임 중 확인 팝업의 버튼 종류. UIPopUp의 깊이로 쓰인다: 이어하기/일시정지(kYes), 종료(kNo).
/// </summary>
public enum PopUpButtonType
{
    kYes,
    kNo,
}
