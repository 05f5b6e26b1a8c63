/*
 * Turtle enemy whose slash scores with the salmon values and starts a slow effect. The slow time
 * from game data plus the stat bonus goes to both FishEffectTimer and a BuffSlow, and the world is
 * switched to slow.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using PelbeLor.Library.Unity;
using PelbeLor.Library;


public class Turtle : EnemyBase, IEffect
{
    void Awake()
    {
        InitBasicInfo();
        SetDestinationAngle = 180.0f;
    }

    public override void Initialize()
    {
        base.Initialize();
        m_doEffect = false;
        ParticleSetActive(false);
        SoundManager.Instance.PlaySound(SoundType.kFxFishTossSpecial);
    }

	public void DoEffect(Collider2D collider)
	{
		SoundManager.Instance.PlaySound(SoundType.kFxFishCutSpecial);

        GameManager.Instance.gameWorld.GetEffectCreateBox.SetEffectPosition(transform.position);

        int _score = 0;
		string 	_animator = string.Empty;

		// A perfect cut picks the perfect die animation and effect; both scores come from row 1 of
		// the game data.
		if(isPerfect())
		{
			_animator = "Die_Perfect";
			GameManager.Instance.gameWorld.GetEffectCreateBox.PopEffectPerfect();
			_score 	=	DataManager.Instance.gameDataStorage.GetGameData(1).SalmonPerfectScore;
		}
		else
		{
			_animator = "Die";
			GameManager.Instance.gameWorld.GetEffectCreateBox.PopSmashEffectNomal();
			_score 	=	DataManager.Instance.gameDataStorage.GetGameData(1).SalmonNormalScore;
		}

		GetRigidbody.velocity = new Vector2(0, 0);
        GetAnimator.Play(_animator);
        ParticleSetActive(true);

        GameManager.Instance.gameWorld.AddScore(_score);
        GameManager.Instance.gameWorld.IncreaseFishCount();
        GameManager.Instance.gameWorld.GetInputSystem.IncreaseComboCount();
        GameManager.Instance.gameWorld.GetInputSystem.IncreaseContinuousComboCnt();

        GameManager.Instance.gameWorld.SpecialFishCountDict[AchievementType.kTurtle]++;
        GameManager.Instance.gameWorld.MissionCountDict[MissionType.Turtle]++;

		//Slow
		float	_slowTime = DataManager.Instance.gameDataStorage.GetGameData(1).TurtleSlowTime+ GameStatManager.Instance.SlowTime;
		// SetFishEffect shows the slow icon and ice overlay and schedules endSlow, which later
		// turns world slow off. Unlike the gold salmon's fever, this runs even in a boss battle,
		// where endSlow ends the effect on its first poll.
		GameManager.Instance.gameWorld.GetFishEffectTimer.SetFishEffect(EffectState.kSlow,_slowTime);
		GameManager.Instance.gameWorld.SetSlow(true);
		
		// Buff
		BuffManager.Instance.AddBuff(new BuffSlow(_slowTime));

		m_doEffect = true;
		
		GetRigidbody.gravityScale = 1.0f;
		
		IsSlashed = true;
	}
	
	public override SpawnType GetSpawnType()
	{
		return SpawnType.kSlow;
	}
}
