// TStateController는 0을 "상태 없음"으로 본다
public enum BossState
{
    kInvalid = 0,
    kAppear,
    kIdle,
    kReady,
    kAttack,
    kAttackMiss,
    kWin,
    kLose,
}

// BossData.punch 의 순서 (Boss.GetHand 가 punch 의 번호로 고른다)
public enum BossHandState
{
    kLeft = 0,
    kRight = 1,
    kTwoHand = 2,
    /// <summary>
    /// GetHand maps punch index 0, 1 and 2 to left, right and two hands.
    /// </summary>
    kInvalid = 3,
}
