/*
 * Coloured salmon enemy whose Id picks its idle animation and spawn colour. Slashing it scores
 * from game data, counts a critical on a perfect cut, and raises achievement and mission counters,
 * including one named after the prefab.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using PelbeLor.Library.Unity;
using PelbeLor.Library;

public class Salmon : EnemyBase , IEffect
{
	/// <summary>
	/// Expected to be 0 to 4; any other value maps to kInvalid in GetSpawnType.
	/// </summary>
	public int Id;
	const string m_animatorString = "Salmon_Idle0";

	// Use this for initialization
	void Awake ()
    {
        InitBasicInfo();
        SetDestinationAngle = 120.0f;
	}

	public override void	Initialize()
    {
        base.Initialize();
		m_doEffect = false;
        ParticleSetActive(false);
		
		// Id is appended to the clip name, so Id 3 plays "Salmon_Idle03".
		GetAnimator.Play(m_animatorString +Id.ToString());

		SoundManager.Instance.PlaySound(SoundType.kFxFishToss);
	}

	public void DoEffect(Collider2D collider)
    {
        GameManager.Instance.gameWorld.GetEffectCreateBox.SetEffectPosition(transform.position);

        int     _score = 0;
		string 	_animator = string.Empty;

		// A perfect cut also plays its own sound and counts toward the Critical mission.
		if(isPerfect())
		{
			_animator = "Die_Perfect";
			SoundManager.Instance.PlaySound(SoundType.kFxFishCutPerfect);
            GameManager.Instance.gameWorld.GetEffectCreateBox.PopEffectPerfect();
			_score 	=	DataManager.Instance.gameDataStorage.GetGameData(1).SalmonPerfectScore;
            GameManager.Instance.gameWorld.MissionCountDict[MissionType.Critical]++;
        }
		else
		{
			_animator = "Die";
			SoundManager.Instance.PlaySound(SoundType.kFxFishCut);
			GameManager.Instance.gameWorld.GetEffectCreateBox.PopSmashEffectNomal();
			_score 	=	DataManager.Instance.gameDataStorage.GetGameData(1).SalmonNormalScore;
		}

        GetRigidbody.velocity = new Vector2(0, 0);
		
		GetAnimator.Play(_animator);
        ParticleSetActive(true);

        GameManager.Instance.gameWorld.AddScore(_score);
        GameManager.Instance.gameWorld.GetInputSystem.IncreaseContinuousComboCnt();
        GameManager.Instance.gameWorld.IncreaseFishCount();
        GameManager.Instance.gameWorld.SpecialFishCountDict[AchievementType.kTotalSalmon]++;
		
		// The instance name without Unity's "(Clone)" suffix must equal a MissionType member, or
		// Enum.Parse throws an ArgumentException.
		string key = this.gameObject.name.Replace("(Clone)",string.Empty);
		MissionType _missiontype = (MissionType)System.Enum.Parse(typeof(MissionType), key);
        
        GameManager.Instance.gameWorld.MissionCountDict[_missiontype]++;
        // Every salmon also counts toward the general Salmon mission besides its own.
        GameManager.Instance.gameWorld.MissionCountDict[MissionType.Salmon]++;
        
		GameManager.Instance.gameWorld.GetInputSystem.IncreaseComboCount();
        
        m_doEffect = true;
        
		GetRigidbody.gravityScale = 1.0f;
        IsSlashed = true;

	}

	public override SpawnType GetSpawnType()
	{
		switch(Id)
		{
			case 0:
				return SpawnType.kRed;
			case 1:
				return SpawnType.kPurple;
			case 2:
				return SpawnType.kBlue;
			case 3:
				return SpawnType.kYellow;
			case 4:
				return SpawnType.kGreen;
			default:
				return SpawnType.kInvalid;
		}
	}
}
