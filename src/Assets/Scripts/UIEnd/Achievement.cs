// UserManager.AchievementList 의 번호
public enum Achievement
{
    EndBossClear = (int)AchievementType.kBossCount,
}
