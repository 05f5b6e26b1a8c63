// BoostManager 의 목록 번호 (0부터 차례로)
public enum BoostType
{
    kScore = 0,
    kStamina,
    kShield,
}
