/*
 * Holds the player's stat modifiers for a run, exposed through read-only properties.
 * UpdateStatData rebuilds them from zero on every call. The current costume's effect sets one stat
 * and picks the claw tint, the current outfit's effect adds to one stat, and the upgrade levels
 * then add stamina, score and attack bonuses. Because of the reset, repeated calls do not pile up.
 * Initialize also clears everything.
 */
using PelbeLor.Library;
using PelbeLor.Library.Unity;

using UnityEngine;

public class GameStatManager : TMonoSingleton<GameStatManager>
{
  /// <summary>
  /// Each field stays zero unless the costume, outfit or upgrades feed it; only stamina, score and
  /// attack damage take upgrade bonuses.
  /// </summary>
  float m_slowTime;
  float m_doubleTime;
  float m_feverTime;
  float m_attackDamage;
  float m_bossGaugeValue;
  float m_scoreBonus;
  float m_bossClearBonus;
  float m_bottleBonus;
  float m_bossDamageBonus;
  float m_staminaBonus;
  float m_coinBonus;

  Renderer m_clawRender;

  public float SlowTime
  {
    get
    {
      return m_slowTime;
    }
  }


  public float DoubleTime
  {
    get
    {
      return m_doubleTime;
    }
  }


  public float FeverTime
  {
    get
    {
      return m_feverTime;
    }
  }

  public float AttackDamage
  {
    get
    {
      return m_attackDamage;
    }
  }


  public float BossGaugeValue
  {
    get
    {
      return m_bossGaugeValue;
    }
  }


  public float ScoreBonus
  {
    get
    {
      return m_scoreBonus;
    }
  }


  public float BossClearBonus
  {
    get
    {
      return m_bossClearBonus;
    }
  }


  public float BottleBonus
  {
    get
    {
      return m_bottleBonus;
    }
  }


  public float BossDamageBonus
  {
    get
    {
      return m_bossDamageBonus;
    }
  }


  public float StaminaBonus
  {
    get
    {
      return m_staminaBonus;
    }
  }


  public float CoinBonus
  {
    get
    {
      return m_coinBonus;
    }
  }

  public override void Initialize()
  {
    InitValues();
  }

  /// <summary>
  /// Zeroes everything so UpdateStatData can assign the costume value and then add the outfit and
  /// upgrade values on top.
  /// </summary>
  public void InitValues()
  {
    m_slowTime = 0;
    m_doubleTime = 0;
    m_feverTime = 0;
    m_attackDamage = 0;
    m_bossGaugeValue = 0;
    m_scoreBonus = 0;
    m_bossClearBonus = 0;
    m_bottleBonus = 0;
    m_bossDamageBonus = 0;
    m_staminaBonus = 0;
    m_coinBonus = 0;
  }

  public void UpdateStatData()
  {
    // Clearing first means a stat whose costume or outfit effect has changed does not keep its
    // previous value.
    InitValues();

    // The costume is looked up by the user's current item id, and the outfit by the numeric value
    // of the current outfit type.
    CostumeData costumeData = DataManager.Instance.costumeDataStorage.CostumeDataPack[UserManager.Instance.GetCurrentItemId];
    OutfitData outfitData = DataManager.Instance.OutfitDataStorage.OutfitDataPack[(int)CostumeManager.Instance.CurrentOutfitType];

    Color color = Color.white;
    // The costume assigns its value outright and chooses the tint. For example, kAttackDamage
    // gives red and sets attack damage to the costume's effectValue. An effect type not listed
    // leaves every stat at zero and the tint white.
    switch (costumeData.effectType)
    {
    case ItemEffectType.kSlowTime:
      color = Color.green;
      m_slowTime = costumeData.effectValue;
      break;
    case ItemEffectType.kDoubleTime:
      color = Color.green;
      m_doubleTime = costumeData.effectValue;
      break;
    case ItemEffectType.kFeverTime:
      color = Color.green;
      m_feverTime = costumeData.effectValue;
      break;
    case ItemEffectType.kAttackDamage:
      color = Color.red;
      m_attackDamage = costumeData.effectValue;
      break;
    case ItemEffectType.kBossGaugeValue:
      color = Color.green;
      m_bossGaugeValue = costumeData.effectValue;
      break;
    case ItemEffectType.kScoreBonus:
      color = Color.magenta;
      m_scoreBonus = costumeData.effectValue;
      break;
    case ItemEffectType.kBossClearBonus:
      color = Color.magenta;
      m_bossClearBonus = costumeData.effectValue;
      break;
    case ItemEffectType.kBottleBonus:
      color = Color.cyan;
      m_bottleBonus = costumeData.effectValue;
      break;
    case ItemEffectType.kBossDamageBonus:
      color = Color.cyan;
      m_bossDamageBonus = costumeData.effectValue;
      break;
    case ItemEffectType.kStaminaBonus:
      color = Color.green;
      m_staminaBonus = costumeData.effectValue;
      break;
    case ItemEffectType.kCoinBonus:
      color = Color.yellow;
      m_coinBonus = costumeData.effectValue;
      break;
    }

    // The outfit adds instead of assigning, so a costume and an outfit with the same effect stack:
    // costume 0.2 and outfit 0.1 on kScoreBonus give 0.3 before upgrades. The outfit never changes
    // the tint.
    switch (outfitData.effectType)
    {
    case ItemEffectType.kSlowTime:
      m_slowTime += outfitData.effectValue;
      break;
    case ItemEffectType.kDoubleTime:
      m_doubleTime += outfitData.effectValue;
      break;
    case ItemEffectType.kFeverTime:
      m_feverTime += outfitData.effectValue;
      break;
    case ItemEffectType.kAttackDamage:
      m_attackDamage += outfitData.effectValue;
      break;
    case ItemEffectType.kBossGaugeValue:
      m_bossGaugeValue += outfitData.effectValue;
      break;
    case ItemEffectType.kScoreBonus:
      m_scoreBonus += outfitData.effectValue;
      break;
    case ItemEffectType.kBossClearBonus:
      m_bossClearBonus += outfitData.effectValue;
      break;
    case ItemEffectType.kBottleBonus:
      m_bottleBonus += outfitData.effectValue;
      break;
    case ItemEffectType.kBossDamageBonus:
      m_bossDamageBonus += outfitData.effectValue;
      break;
    case ItemEffectType.kStaminaBonus:
      m_staminaBonus += outfitData.effectValue;
      break;
    case ItemEffectType.kCoinBonus:
      m_coinBonus += outfitData.effectValue;
      break;
    }

    // The tint reaches the input system before the upgrade bonuses are added, and the upgrades
    // never affect the colour.
    GameManager.Instance.gameWorld.GetInputSystem.ReSetClawColor(color);

    // Each upgrade row is looked up by its own level and only its matching field is used, so these
    // bonuses land on top of the costume and outfit values.
    m_staminaBonus += DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.StaminaLevel).staminaBonus;
    m_scoreBonus += DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.ScoreBonusLevel).scoreBonus;
    m_attackDamage += DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.AttakDamageLevel).attackDamage;
  }

  void SetEffect<T>(T data)
  {

  }
}
