/*
 * Bomb enemy: it launches like other thrown objects but with a fixed upward speed and plays a
 * looping burning sound. On a slash it either bounces away on a shield boost or explodes,
 * disabling input and recording a bomb death. Its checkDead replaces the base despawn, so it only
 * hides itself below DestroyPosY and stops the burning loop.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class Bomb : EnemyBase
                   , IEffect
{
    GameObject m_particle;

    #region 애니메이션 State 이름 지정
    const string m_kBombShield = "Bomb_Shiled";
    #endregion

    #region LifeCycle
    void Awake()
    {
        InitBasicInfo();

        // A destination angle of 0 keeps Rotate's angle from ever growing, so the bomb does not
        // spin as it falls.
        SetDestinationAngle = 0;
    }
    protected override void checkDead()
    {
        if (transform.position.y < DestroyPosY)
        {
            SoundManager.Instance.StopSound(SoundType.kFxBombBurning);
            gameObject.SetActive(false);
        }
    }
   #endregion

    #region public

    public override void Initialize()
    {
        base.Initialize();

        // Keeps the x speed from the base's random launch. Outside slow mode it sets the vertical
        // speed to 13, below the 14 to 16 range the base picks.
        Vector3 velo = GetRigidbody.velocity;

        if (!GameManager.Instance.gameWorld.GetisSlow())
        {
            velo.y = 13;
        }
    
        GetRigidbody.velocity = velo;

        ParticleSetActive(true);

        SoundManager.Instance.PlaySound(SoundType.kFxBombToss);
        SoundManager.Instance.PlaySound(SoundType.kFxBombBurning, true);
    }

    
    public void Destroy()
    {
        iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.4f, 0.4f , 0.4f), 0.5f);
        GameManager.Instance.gameWorld.GetEffectCreateBox.PopDeadBomb();
    }

    public void DoEffect(Collider2D collider)
    {
        if (TMonoSingleton<BoostManager>.Instance.BoostUse(BoostType.kShield))
        {
            Debug.Log("BoostManager.Instance.BoostUse");
            // When the shield boost use succeeds, the bomb is knocked sideways in the claw's swipe
            // direction, for example (-1000, 300) for a left swipe, and no explosion follows.
            GetAnimator.Play(m_kBombShield);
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

            m_doEffect = true;
            IsSlashed = true;
            return;
        }

        GameManager.Instance.gameWorld.Bomb();
        SoundManager.Instance.PlaySound(SoundType.kFxBombExplode);
        GameManager.Instance.gameWorld.GetInputSystem.gameObject.SetActive(false);

        string aniName = "Die";

        GetRigidbody.velocity = new Vector2(0, 0);
        GetAnimator.Play(aniName);
        ParticleSetActive(false);

        GameManager.Instance.gameWorld.character.SetDeadType(DeadType.kBomb);

        GameManager.Instance.gameWorld.SpecialFishCountDict[AchievementType.kBomb] +=1;
        GameManager.Instance.gameWorld.MissionCountDict[MissionType.Bomb] +=1;

        // With velocity zeroed and normal gravity, the exploded bomb drops straight down until
        // checkDead hides it.
        GetRigidbody.gravityScale = 1;

        IsSlashed = true;
    }
    #endregion
    public override SpawnType GetSpawnType()
    {
        return SpawnType.kBomb;
    }
}
