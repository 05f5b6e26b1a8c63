/*
 * Shows the boss fight panel: the boss sprite and name, and an HP bar scaled by current over
 * maximum HP. SetBossHP must store the maximum before Open, since Open and every UpdateBossHP
 * divide by it. m_bossId picks the sprite index used for the normal, angry and crying faces, and
 * it is forced to 0 for a user-made boss.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

public class UIBossState : UIBase
{
	const string				kEffectAni = "fx_gage00";
	float						m_bossHP;
	int							m_initCharacterHP;
	float						m_characterStartPos;
	List<GameObject>			m_characterHPList;
	Transform					m_bossHPBar;
	Image						m_bossImg;
	Animator					m_bossAni;
	Text						m_bossName;
	public Sprite[]				BossImg;
	public Sprite[]				BossAngryImg;
	public Sprite[]				BossCryImg;
	public Sprite[]				UserBossImg;
	int							m_bossId;
	Animator					m_aniEffect;
	RawImage					m_rawImageUser;
	Image						m_imgUserBoss;
	GameObject					m_hurtEffect;

	public float SetBossHP
	{
		set{ this.m_bossHP = value; }	
	}

	public override void Initialize()
	{
		m_popUp = null;
		m_bossHPBar = transform.Find ("BossHP/HP");
		m_characterHPList = new List<GameObject> ();
		m_bossHP = 0.0f;
		m_bossId = 0;
		Transform tBoss = transform.Find ("Boss");

		m_bossImg = tBoss.Find ("Img").GetComponent<Image> ();

		m_rawImageUser = tBoss.Find ("Img/UserBear").GetComponent<RawImage>();
		m_imgUserBoss = tBoss.Find ("Img/UserBear/BearHead").GetComponent<Image>();
		m_hurtEffect = tBoss.Find ("Img/UserBear/BearHead/HurtEffect").gameObject;

		m_bossImg = tBoss.Find ("Img").GetComponent<Image> ();
		m_bossName = tBoss.Find ("TextName").GetComponent<Text> ();
		m_bossAni = m_bossImg.GetComponent<Animator> ();
		m_aniEffect = transform.Find ("ImgEffect").GetComponent<Animator> ();
	}

	public void Open(int _bossNum)
	{	
		base.Open ();
		// The hit effect and the boss animator start off; UpdateBossHP turns them on when HP
		// changes or drops low.
		m_aniEffect.gameObject.SetActive (false);
		m_bossAni.enabled = false;
		m_bossId = _bossNum;
		if(TMonoSingleton<GameManager>.Instance.IsCurrentUserBoss)
		{
			m_bossImg.sprite = TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.BossImg [0];
			// User bosses always use sprite index 0, so later angry and crying sprites come from
			// index 0 too.
			m_bossId = 0;
			m_rawImageUser.texture = TMonoSingleton<UserBossManager>.Instance.ReSizeFaceTexture;
			m_imgUserBoss.sprite = TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.UserBossImg[TMonoSingleton<UserBossManager>.Instance.CurrentUserBossModelId-100];
			m_bossName.text = TMonoSingleton<UserBossManager>.Instance.GetUserBossName (100);
			m_rawImageUser.gameObject.SetActive (true);
			m_hurtEffect.SetActive (false);
		}
		else
		{
			m_bossImg.sprite = BossImg [_bossNum];
			m_bossName.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString (TMonoSingleton<DataManager>.Instance.BossModelDataStorage.BossModelDataPack [TMonoSingleton<GameManager>.Instance.BossModelId].Name);
			m_bossName.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont (TMonoSingleton<DataManager>.Instance.BossModelDataStorage.BossModelDataPack [TMonoSingleton<GameManager>.Instance.BossModelId].Name);
			m_rawImageUser.gameObject.SetActive (false);
		}
			
		m_bossImg.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
		// Passing the maximum itself gives a full bar and no hit effect.
		UpdateBossHP (m_bossHP);
		
		TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kBgmBoss, true);
	}
	
	public void SetBossAngry()
	{
		m_bossImg.sprite = BossAngryImg [m_bossId];
	}

	public override void Close ()
	{
		// Passing 0 empties the bar and switches to the crying sprite before the panel closes.
		UpdateBossHP (0);
		base.Close ();
		TMonoSingleton<SoundManager>.Instance.StopSound (SoundType.kBgmBoss);
	}

	public void UpdateBossHP(float bossHP)
	{		
		// The ratio of current to maximum HP is clamped to 0 at or below zero. With a maximum of
		// 200, 70 HP gives 0.35; that is under 0.4, so the crying sprite shows and the boss
		// animator starts.
		float hpValue = bossHP <= 0 ? 0 : bossHP / m_bossHP;

		// Any value other than the stored maximum counts as a change and shows the hit effect.
		if (bossHP != m_bossHP)
			m_aniEffect.gameObject.SetActive (true);
		
		m_bossHPBar.localScale = new Vector3(hpValue, 1.0f, 1.0f);
		if(hpValue <= 0.4f)
		{	
			m_bossImg.sprite = BossCryImg [m_bossId];
			// The hurt overlay sits on the user-boss head, so it is turned on only for a user boss
			// and only if it is not already active.
			if (TMonoSingleton<GameManager>.Instance.IsCurrentUserBoss && m_hurtEffect.activeSelf == false)
				m_hurtEffect.SetActive (true);
			m_bossAni.enabled = true;
		}
	}
}
