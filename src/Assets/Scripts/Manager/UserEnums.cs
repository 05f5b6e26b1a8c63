// UserProperty 에 저장되는 열거형.

// AchievementList 의 인덱스 (GameManager.UpdateGameService 의 순서).
public enum AchievementType
{
    /// <summary>
    /// Values index AchievementList by position in saved data. Append new members only at the end.
    /// </summary>
    kTotalSalmon = 0,
    kGoldSalmon,
    kUnagi,
    kTurtle,
    kCatFish,
    kBottle,
    kBomb,
    kBossCount,
    kPlayCount,
    kTotalCoin,
    kBestBossCountOnce,
    kBestComboCountOnce,
    kBestScore,
}

public enum TutorialState
{
    kInvalid = 0,
    kSlice,
    kBoss,
    KSliceInGamePlay,
}
