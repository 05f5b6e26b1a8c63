// UIFriendBear.OnDownButton 이 받는 번호 (사진 키우기, 줄이기, 돌리기)
public enum UIFriendButtonType
{
    /// <summary>
    /// Zero marks no button; the other values follow from 1 in this order.
    /// </summary>
    Invaild = 0,
    ScaleUp,
    ScaleDown,
    RotateLeft,
    RotateRigth,
}
