/*
 * Gold salmon enemy whose slash scores with the salmon values and starts a fever, a timed effect
 * plus a buff that spawns a batch of coloured fish on each tick. DoEffect sizes the fever from
 * game data, the stat bonus and the current level. It then passes the same interval and tick count
 * to both FishEffectTimer and BuffFever.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using PelbeLor.Library.Unity;
using PelbeLor.Library;

public class GoldSalmon : EnemyBase , IEffect
{
	/// <summary>
	/// Alternates between -1 and 1 for each fish spawned during fever; it persists across ticks and
	/// is reset to -1 in Initialize.
	/// </summary>
	float			m_feverYState;

    void Awake()
    {
        InitBasicInfo();
        SetDestinationAngle = 120.0f;
		m_feverYState = -1;
    }

    public override void	Initialize()
    {
        base.Initialize();
        m_doEffect = false;
        ParticleSetActive(false);
        
        SoundManager.Instance.PlaySound(SoundType.kFxFishTossSpecial);
		m_feverYState = -1;
    }

	public void DoEffect(Collider2D collider)
	{
		SoundManager.Instance.PlaySound(SoundType.kFxFishCutSpecial);
		SoundManager.Instance.PlaySound(SoundType.kFxFever);

        GameManager.Instance.gameWorld.GetEffectCreateBox.SetEffectPosition(transform.position);

        int     _score = 0;
		string 	_animator = string.Empty;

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
		
        GetRigidbody.velocity = new Vector2( 0, 0);

        GetAnimator.Play(_animator);
        ParticleSetActive(true);

		GameManager.Instance.gameWorld.AddScore(_score);
        GameManager.Instance.gameWorld.GetInputSystem.IncreaseContinuousComboCnt();
        GameManager.Instance.gameWorld.IncreaseFishCount();
        GameManager.Instance.gameWorld.GetInputSystem.IncreaseComboCount();

        // Count
        GameManager.Instance.gameWorld.SpecialFishCountDict[AchievementType.kGoldSalmon]++;

        GameManager.Instance.gameWorld.MissionCountDict[MissionType.GoldSalmon]++;

		float	_totalFeverTime = ( DataManager.Instance.gameDataStorage.GetGameData(1).GoldsalmonFeverTime + GameStatManager.Instance.FeverTime);
		float   _interval = GameManager.Instance.GetCurrentLevelData().continuousInterval;

		// Number of ticks in the fever, truncated: 10 s over a 0.5 s interval gives 20. A total
		// fever time below one interval gives 0, and the integer division below then throws.
		int	  _allTime =(int)(_totalFeverTime/ _interval);
               
        int   _fishMaxCount = (int)((GameManager.Instance.GetCurrentLevelData().quantityMin + GameManager.Instance.GetCurrentLevelData().quantityMax) /2
                                   * GameManager.Instance.GetCurrentLevelData().feverQuantity);
		

		float _spawnNum = (float)_fishMaxCount/(float)_allTime;
		

		int _salmonCount = _fishMaxCount/_allTime;

		// When the fish don't split evenly over the ticks, the batch is rounded up and the tick
		// count recomputed as a ceiling: 25 fish over 20 ticks gives 1.25, so batches of 2 over 12
		// + 1 = 13 ticks.
		if(_salmonCount != _spawnNum)
		{
			_salmonCount = (int)_spawnNum+1;

			_allTime = _fishMaxCount/_salmonCount;

			if(_fishMaxCount%_salmonCount !=0)
				_allTime +=1;
		}

		// In a boss battle or outside play, no fever effect or buff is started.
		if(GameManager.Instance.IsBossBattle() || !GameManager.Instance.IsGaming)
		{
			_totalFeverTime = 0;
			_interval = 0;
			_allTime = 0;
			_fishMaxCount = 0;
			_spawnNum = 0;
			_salmonCount = 0;
		}else{
			GameManager.Instance.gameWorld.GetFishEffectTimer.SetFishEffect(EffectState.kFever,_interval * _allTime);

			BuffManager.Instance.AddBuff(new BuffFever(_interval,_allTime,()=>{
				List<SpawnType>	_spawnType = new List<SpawnType>();
				_spawnType.Add(SpawnType.kRed);
				_spawnType.Add(SpawnType.kGreen);
				_spawnType.Add(SpawnType.kYellow);
				_spawnType.Add(SpawnType.kPurple);				
				_spawnType.Add(SpawnType.kBlue);
				// Each tick spawns _salmonCount fish of one type, which RandomUtil picks from the
				// five colours.
				List<EnemyBase> _newFishList = GameManager.Instance.gameWorld.Spawn(RandomUtil<SpawnType>.GenerateProbResult(_spawnType),_salmonCount);
				
				foreach(EnemyBase _enemy in _newFishList)
				{
					// Every second fish spawned is moved to a random x within its collider size at
					// height CameraSize.y, stopped, set to drop, and enables combo fever time; the
					// others keep their spawn position.
					if(m_feverYState == 1)
					{
                        Vector3 _newFishPos = new Vector3();
                        _newFishPos.x = Random.Range(-_enemy.GetColliderMaxSize, _enemy.GetColliderMaxSize);
						SoundManager.Instance.PlaySound(SoundType.kFxFishToss);
						_newFishPos.y = CameraSize.y * m_feverYState;
						_enemy.transform.position = _newFishPos;
						_enemy.GetRigidbody.velocity = Vector3.zero;
						_enemy.IsDrop = true;

						GameManager.Instance.gameWorld.EnableComboFeverTime();
						
						m_feverYState = -1;
					}
					else
					{
						m_feverYState = 1;
					}
				}
			}));
		}
		m_doEffect = true;
		
		GetRigidbody.gravityScale = 1.0f;
		
		IsSlashed = true;
	}
	
	public override SpawnType GetSpawnType()
	{
		return SpawnType.kFever;
	}
	
}
