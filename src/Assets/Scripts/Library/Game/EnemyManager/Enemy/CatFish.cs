/*
 * Special fish that, when slashed, scores as a perfect or normal cut, grants a timed double-score
 * buff and advances the combo counters. It keeps the base despawn. m_doEffect is cleared on each
 * Initialize and set after a slash, and it decides whether falling off screen counts as a miss.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class CatFish : EnemyBase
                     , IEffect
{
    #region LifeCycle
    void Awake()
    {
        InitBasicInfo();

        // The fish turns from 0 toward 120 degrees while it falls.
        SetDestinationAngle = 120;
    }
    #endregion

    #region public 
    public override void Initialize()
    {
        base.Initialize();
        m_doEffect = false;
        ParticleSetActive(false);
        SoundManager.Instance.PlaySound(SoundType.kFxFishTossSpecial);
    }
    public void DoEffect(Collider2D collider)
    {
        //효과음
        SoundManager.Instance.PlaySound(SoundType.kFxFishCutSpecial);

        GameManager.Instance.gameWorld.GetEffectCreateBox.SetEffectPosition(transform.position);
        // 퍼펙트일 경우 , 아닐경우 처리
        string aniName = string.Empty;
        int addScore;
        // isPerfect judges the cut from the last touch position relative to the fish's rotated
        // collider.
        if (isPerfect())
        {
            aniName = "Die_Perfect";
            GameManager.Instance.gameWorld.GetEffectCreateBox.PopEffectPerfect();
            addScore = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).SalmonPerfectScore;
        }
        else
        {
            aniName = "Die";
            GameManager.Instance.gameWorld.GetEffectCreateBox.PopSmashEffectNomal();
            addScore = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).SalmonNormalScore;
        }

        GetRigidbody.velocity = new Vector2(0, 0);
        GetAnimator.Play(aniName);
        ParticleSetActive(true);

        // IngameeEffect Double
        float effectTime = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).
                           CatfishAddDoubleScoreTime + 
                           TMonoSingleton<GameStatManager>.Instance.DoubleTime;

        // The duration is the stored base time plus the player's DoubleTime stat, for example 5 +
        // 2 gives 7. The same value drives both the effect timer and the buff.
        GameManager.Instance.gameWorld.GetFishEffectTimer.SetFishEffect(EffectState.kDouble, effectTime);
        TMonoSingleton<BuffManager>.Instance.AddBuff(new BuffDouble(effectTime));

        GameManager.Instance.gameWorld.AddScore(addScore);
        GameManager.Instance.gameWorld.GetInputSystem.IncreaseContinuousComboCnt();
        GameManager.Instance.gameWorld.IncreaseFishCount();

        // 업적용카운트
        GameManager.Instance.gameWorld.GetInputSystem.IncreaseComboCount();
        GameManager.Instance.gameWorld.SpecialFishCountDict[AchievementType.kCatFish] += 1;
        GameManager.Instance.gameWorld.MissionCountDict[MissionType.CatFish] += 1;

        // Marks the fish as cut, so the base checkDead skips the combo reset when it leaves the
        // screen.
        m_doEffect = true;
        GetRigidbody.gravityScale = 1;
        IsSlashed = true;
    }
    #endregion

    public override SpawnType GetSpawnType()
    {
        return SpawnType.kDouble;
    }
}
