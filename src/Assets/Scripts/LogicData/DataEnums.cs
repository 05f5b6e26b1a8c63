// 로직 데이터(plist)가 쓰는 열거형. 이름과 값은 데이터 파일과 맞춘다.

// SpawnProbData 의 키. 특수 물고기는 KHighSalmon(황금연어) ~ KUnagi(장어) 사이에 둔다 (GameManager 범위 비교).
public enum SpawnType
{
    kInvalid = 0,
    kRed,
    kPurple,
    kBlue,
    kYellow,
    kGreen,
    kFever,
    kSlow,
    kDouble,
    kTime,
    kBomb,
    kBottle,

    /// <summary>
    /// These are aliases: KHighSalmon == kFever == 6 and KUnagi == kTime == 9. A range between them
    /// also takes in kSlow and kDouble, and Enum.Parse accepts either name.
    /// </summary>
    KHighSalmon = kFever,
    KUnagi = kTime,
}

// CostumeData/OutfitData 의 effectType. 값은 문자열 키 "item.effect.N" 의 N.
public enum ItemEffectType
{
    kSlowTime = 0,
    kDoubleTime,
    kFeverTime,
    kAttackDamage,
    kBossGaugeValue,
    kScoreBonus,
    kBossClearBonus,
    kBottleBonus,
    kBossDamageBonus,
    kStaminaBonus,
    kCoinBonus,
}

// MissionData 의 object. Continue 는 GameData 키(1)로도 쓰인다 (UIPopUpContinue).
public enum MissionType
{
    Score = 0,
    Continue = 1,
    Coin,
    Combo,
    Miss,
    Hit,
    Critical,
    Salmon,
    Salmon00,
    Salmon01,
    Salmon02,
    Salmon03,
    Salmon04,
    GoldSalmon,
    Turtle,
    Unagi,
    CatFish,
    Bottle,
    Bomb,
    Boss,
    BossAccHat,
    BossAccSungle,
    BossAccBody,
    BossCombo,
    BossAvoidOneHand,
    BossAvoidTwoHand,
    // "Boss" + BossModelData.model
    Boss01,
    Boss02,
    Boss03,
    Boss04,
    Boss05,
    Boss06,
    // "Boss" + 유저 보스 모델 (100 + EditBossType)
    Boss100,
    Boss101,
    Boss102,
}

public enum MissionRewardType
{
}

// PlayerPrefs 에 int 로 저장된다.
public enum SupportLanguage
{
    /// <summary>
    /// The value is persisted as an int. Add new languages at the end only.
    /// </summary>
    kEnglish = 0,
    kKorean,
    kChineseCn,
    kChineseTw,
    kJapanese,
    kFrench,
    kSpanish,
    kPortuguese,
}

// OutfitData 의 키 (0..8). 미션 레벨 5*n 에서 n 번이 열린다. kNormal 은 곰이 아니다 (목록에서 맨 뒤).
public enum OutfitType
{
    Invaild = 0,
    Panda,
    Polar,
    Female,
    Male1,
    Male2,
    Gorila,
    Cow,
    Lion = 8,

    /// <summary>
    /// -1 lies outside the 0..8 key range, so it never matches an OutfitData entry.
    /// </summary>
    kNormal = -1,
}
