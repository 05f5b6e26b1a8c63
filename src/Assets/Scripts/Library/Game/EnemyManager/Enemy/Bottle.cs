/*
 * Bottle enemy: a hazard that, when slashed, costs play time and breaks the continuous combo
 * unless a shield boost deflects it sideways. Like Bomb, it hides itself once below DestroyPosY
 * instead of using the base despawn.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class Bottle : EnemyBase
                    , IEffect
{
    GameObject   m_particle;

    const string m_kShieldString = "bottle_shield";

    void Awake()
    {
        InitBasicInfo();
        SetDestinationAngle = 0;
    }
    #region public
    public override void Initialize()
    {
        base.Initialize();
        ParticleSetActive(true);

        // 사운드
        SoundManager.Instance.PlaySound(SoundType.kFxBottleToss);
    }
    public void DoEffect(Collider2D collider)
    {
        // 실드 아이템 작용
        if (TMonoSingleton<BoostManager>.Instance.BoostUse(BoostType.kShield))
        {
            // The shield path mirrors Bomb's: it pushes the bottle away in the swipe direction,
            // shows the shield effect, then returns so no time penalty applies.
            GetAnimator.Play(m_kShieldString);
            UIManager.Instance.uiGame.UpdateBoostBomb();
            if (GameManager.Instance.gameWorld.GetInputSystem.currentDirection
                == ClawDirection.kLeft)
            {
                GetRigidbody.AddForce(new Vector2(-1000, 300));
            }
            else
            {
                GetRigidbody.AddForce(new Vector2(1000, 300));
            }
            // 쉴드 이펙트 실행
            UIManager.Instance.uiEffect.PlayShieldEffect();
            return;
        }

        //효과음
        SoundManager.Instance.PlaySound(SoundType.kFxBottleBreak);

        string aniName = "Die";

        GetRigidbody.velocity = new Vector2(0, 0);
        GetAnimator.Play(aniName);
        ParticleSetActive(false);

        GameManager.Instance.gameWorld.GetEffectCreateBox.SetEffectPosition(
            transform.position);

        //시간 감소
        float addTime = -(TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(
            1).BottleSubPlayTime - 
            TMonoSingleton<GameStatManager>.Instance.BottleBonus);

        // The change is the stored bottle time minus the player's bottle bonus, negated. For
        // example, 5 and 2 give AddTime(-3), and a bonus larger than the stored time makes the
        // change positive.
        GameManager.Instance.gameWorld.AddTime(addTime);

        //KillCnt 초기화
        GameManager.Instance.gameWorld.GetInputSystem.InitContinuousComboCnt();

        // 업적용카운트
        GameManager.Instance.gameWorld.SpecialFishCountDict[AchievementType.kBottle]++;
        // 미션 수치 지정
        GameManager.Instance.gameWorld.MissionCountDict[MissionType.Bottle]++;

        // With velocity zeroed and normal gravity, the broken bottle falls straight down until
        // checkDead hides it.
        GetRigidbody.gravityScale = 1;

        IsSlashed = true;
    }
    #endregion
    #region LifeCycle
    protected override void checkDead()
    {
        if (transform.position.y < DestroyPosY)
        {
            gameObject.SetActive(false);
        }
    }
    #endregion

    public override SpawnType GetSpawnType()
    {
        return SpawnType.kBottle;
    }
}
