// UIPopUpMessage 의 버튼: Invaild, Ok 는 확인만, OkAndCanCel 은 확인과 취소
public enum MessagePopUpType
{
    /// <summary>
    /// The explicit zero makes Invaild the default of an unset field.
    /// </summary>
    Invaild = 0,
    Ok,
    OkAndCanCel,
}
