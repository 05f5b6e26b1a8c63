/*
 * Shows the boss progress bar, the boss picture and a combo counter during play. Initialize caches
 * child objects by path and must run before the other methods. A back bar jumps at once to each
 * new value, and a front bar creeps up to it through a repeating invoke of UpdateBar.
 * m_currentBossBarScale is the target that both bars share.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library.Unity;

public class UIBossBar : UIBase
{
	Transform					m_bar;
	Transform					m_preBar;
	/// <summary>
	/// Target x-scale for both bars; Initialize sets it to 0 and it is not cleared on Close, so
	/// Open restores the last value.
	/// </summary>
	float						m_currentBossBarScale;
	Image						m_imgBoss;
	GameObject					m_combo;
	Text						m_textValue;
	Text						m_textCombo;
	Text						m_lbBossComming;
	Image						m_imgUserBoss;
	RawImage					m_rawImageUser;


	public override void Initialize()
	{
		base.Initialize();
		m_imgBoss = transform.Find("Bear").GetComponent<Image>();
		m_bar = transform.Find("Bar");
		m_preBar = transform.Find("PreBar");
		m_combo = transform.Find("ComboText").gameObject;
		m_textValue = m_combo.transform.Find("TextValue").GetComponent<Text>();
		m_textCombo = m_combo.transform.Find("TextCombo").GetComponent<Text>();
		m_currentBossBarScale = 0.0f;
		m_lbBossComming = transform.Find("Text").GetComponent<Text>();
		m_imgUserBoss = transform.Find("Bear/UserBear/BearHead").GetComponent<Image>();
		m_rawImageUser = transform.Find("Bear/UserBear").GetComponent<RawImage>();
	}

	public override void Open()
	{
		m_preBar.localScale = new Vector3 (m_currentBossBarScale, 1, 1);
		m_bar.localScale = new Vector3 (m_currentBossBarScale, 1, 1);
		m_imgBoss.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
		
		if(TMonoSingleton<GameManager>.Instance.IsCurrentUserBoss)
		{
			m_imgBoss.sprite = TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.BossImg [0]; //몸통
			m_rawImageUser.texture = TMonoSingleton<UserBossManager>.Instance.ReSizeFaceTexture;//텍스쳐뿌려주고 128 size
			// Model ids here start at 100, so id 102 selects UserBossImg[2].
			m_imgUserBoss.sprite = TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.UserBossImg[TMonoSingleton<UserBossManager>.Instance.CurrentUserBossModelId - 100]; //얼굴에 뚜껑달기
			m_rawImageUser.gameObject.SetActive (true);
		}
		else
		{
			m_imgBoss.sprite = TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.BossImg [TMonoSingleton<DataManager>.Instance.BossModelDataStorage.BossModelDataPack [TMonoSingleton<GameManager>.Instance.BossModelId].FaceSpriteId];
			m_rawImageUser.gameObject.SetActive (false);
		}

		// A leftover animation from an earlier round is cancelled so it cannot keep growing the
		// freshly reset bar.
		if (IsInvoking ("UpdateBar"))
			CancelInvoke ("UpdateBar");

		m_lbBossComming.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.bosscoming");
		m_lbBossComming.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont ("ui.bosscoming");

		base.Open ();
		TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kBgmInGame, true);
	}

	public override void Close()
	{
		base.Close ();
		TMonoSingleton<SoundManager>.Instance.StopSound (SoundType.kBgmInGame);
	}

	public void UpdateBossBar(float _scale)
	{
		m_currentBossBarScale = _scale;
		m_preBar.localScale = new Vector3 (m_currentBossBarScale, 1, 1);
		// If the animation is already running, only the target changes and the running UpdateBar
		// uses it on its next tick.
		if (IsInvoking ("UpdateBar"))
			return;
		// The first step comes after one second, then repeats at the frame time measured at this
		// call.
		InvokeRepeating ("UpdateBar", 1.0f, Time.deltaTime);
	}

	void UpdateBar()
	{
		Vector3 localScale = m_bar.localScale;

		// The front bar only grows: each tick adds 0.4 times deltaTime, about 0.4 per second, so
		// 0.2 to 0.6 takes roughly one second. Once the bar reaches or passes the target, or the
		// target is below it, the bar snaps to the target and the invoke stops.
		if (localScale.x >= m_currentBossBarScale) {
			localScale.x = m_currentBossBarScale;
			m_bar.localScale = localScale;
			CancelInvoke ("UpdateBar");
		} 
		else
		{
			localScale.x = localScale.x + Time.deltaTime * 0.4f;
			m_bar.localScale = localScale;
		}
	}

	/// <summary>
	/// Sets both bars at once with no animation; a running UpdateBar then finds the bar already at
	/// the target and stops.
	/// </summary>
	public void SetBossBar(float scale)
	{
		m_currentBossBarScale = scale;
		m_preBar.localScale = new Vector3 (scale, 1, 1);
		m_bar.localScale = new Vector3 (scale, 1, 1);
	}

	public void SetComboValue(int comboValue)
	{
		if (comboValue > 0) 
		{
			Color color = new Color (0, 0, 0);
			// The colour steps every 10 combos and stays on the last colour from 70 up: 25 gives
			// index 2, (255,193,77)/255, while 95 is capped to 7.
			int index = comboValue / 10;
			
			if (index > 7) 
			{
				index = 7;
			}

			switch(index)
			{
				case 0:
					// Dividing the whole Color by 255 turns the 0–255 channels, alpha included,
					// into Unity's 0–1 range.
					color = new Color (246.0f, 69.0f, 103.0f, 255.0f) / 255;
					break;
				case 1:
					color = new Color (239.0f, 119.0f, 13.0f, 255.0f) / 255;
					break;
				case 2:
					color = new Color (255.0f, 193.0f, 77.0f, 255.0f) / 255;
					break;
				case 3:
					color = new Color (142.0f, 216.0f, 55.0f, 255.0f) / 255;
					break;
				case 4:
					color = new Color (30.0f, 178.0f, 47.0f, 255.0f) / 255;
					break;
				case 5:
					color = new Color (47.0f, 187.0f, 224.0f, 255.0f) / 255;
					break;
				case 6:
					color = new Color (47.0f, 137.0f, 224.0f, 255.0f) / 255;
					break;
				case 7:
					color = new Color (107.0f, 88.0f, 223.0f, 255.0f) / 255;
					break;
				default:
					break;
			
			}
			m_textCombo.color = color;
			m_textValue.color = color;
			m_textValue.text = comboValue.ToString ();
			m_combo.SetActive (true);
		}
		else
		{
			// Zero or negative combos hide the counter instead of showing a number.
			m_combo.SetActive (false);
		}
	}



}
