// 긋는 방향. 긋지 않을 때는 kInvalid (= kNone)
public enum ClawDirection
{
    kInvalid = 0,
    kNone = kInvalid,
    kLeft,
    kRight,
}
