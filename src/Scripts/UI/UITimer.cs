/*
 * Displays the remaining-time gauge: a bar scaled to the remaining fraction, labels for seconds
 * and tenths of a second, and a clock icon that depends on the outfit. InitTimer stores the
 * maximum and draws the full gauge, and UpdateRemainedTime redraws it on each change. EffectTime
 * arms a one-shot bar animation that the next UpdateRemainedTime call starts. Below ten seconds,
 * the bar and clock switch to warning sprites with their animators running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PelbeLor.Library.Unity;
using UnityEngine.UI;

public class UITimer : UIBase
{
#region TimerInspector
    public Sprite[] ImgBarSet;
    public Sprite[] ImgClockSet;

    Animator m_clockAnimator;
    Animator m_barAnimator;

    Image m_imgBar;
    Image m_imgDamageBar;
    Image m_imgClock;

    bool m_isStaminaAni = false;
    bool m_isStaminaPlus = false;

    Text m_lbSec;
    Text m_lbMSec;

    Image m_aniEffect;
    Animator m_EffectAnimator;
    Text m_textAddTime;

    float m_maxStaminaValue;

    float m_startScaleValue;
    #endregion

    const string m_kEffectAni = "fx_gage00";

    public override void Initialize()
    {
        base.Initialize();
        m_imgBar = transform.Find("Bar").GetComponent<Image>();
        m_imgDamageBar = transform.Find("DamageBar").GetComponent<Image>();
        m_imgClock = transform.Find("Clock").GetComponent<Image>();
        m_lbSec = transform.Find("LbSec").GetComponent<Text>();
        m_lbMSec = transform.Find("LbMSec").GetComponent<Text>();

        m_clockAnimator = m_imgClock.GetComponent<Animator>();
        m_barAnimator = m_imgBar.GetComponent<Animator>();

        m_aniEffect = transform.Find("ImgEffect").GetComponent<Image>();
        m_EffectAnimator = m_aniEffect.GetComponent<Animator>();

        m_textAddTime = m_aniEffect.transform.Find("TextTime").GetComponent<Text>();

        m_imgDamageBar.gameObject.SetActive(false);

        // Holds the normal and warning clock sprites, which InitIcon fills.
        m_imageClockSet = new Sprite[2];

        // The timer opens itself as soon as it is initialized.
        Open();
    }
    //sprite array추가
    private Sprite[] m_imageClockSet;

    public void InitTimer(float time)
    {
		m_maxStaminaValue = time;

		UpdateRemainedTime(m_maxStaminaValue);
		m_imgBar.color = new Color(1f, 1f, 1f, 1f);
		m_imgClock.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

        InitIcon();
    }

    public void InitIcon()
    {
        //타이머 아이콘 추가
        if (TMonoSingleton<CostumeManager>.Instance.CurrentOutfitType == OutfitType.Invaild)
        {
            m_imageClockSet[0] = ImgClockSet[0];
            m_imageClockSet[1] = ImgClockSet[1];
        }
            
        else
        {
            // Outfit types above Male2 shift the boss sprite index up by one, and all others shift
            // it down by one.
            int bearIndex = TMonoSingleton<CostumeManager>.Instance.CurrentOutfitType > OutfitType.Male2? 1 : -1;

            m_imageClockSet[0] = TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.BossImg[(int)TMonoSingleton<CostumeManager>.Instance.CurrentOutfitType + bearIndex];
            m_imageClockSet[1] = TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.BossCryImg[(int)TMonoSingleton<CostumeManager>.Instance.CurrentOutfitType + bearIndex];
        }
    }

    public void EffectTime(float time)
    {
        Color startColor = Color.white;
        // Gains show in blue with a plus sign, e.g. 1.5 gives "+1.5"; losses show in red, e.g. -2
        // gives "-2.0".
        if (time >= 0)
        {
            m_textAddTime.text = "+" + time.ToString("0.0");
            startColor = new Color(0f, 183f / 255f, 1f);
            m_imgDamageBar.color = startColor;
            m_aniEffect.color = startColor;
            m_textAddTime.color = startColor;
            // While this is set, UpdateRemainedTime leaves the bar scale to BarEffect.
            m_isStaminaPlus = true;
        }
        else
        {
            startColor = new Color(234f / 255f, 0, 0);
            m_textAddTime.text = time.ToString("0.0");
            m_imgDamageBar.color = startColor;
            m_aniEffect.color = startColor;
            m_textAddTime.color = startColor;
        }
        m_isStaminaAni = true;
        // The bar's current width is kept as the starting point for BarEffect.
        m_startScaleValue = m_imgBar.transform.localScale.x;         

        m_aniEffect.gameObject.SetActive(true);
        m_EffectAnimator.Play(m_kEffectAni);
    }

    private IEnumerator BarEffect(float resultScale)
    {
        m_imgDamageBar.gameObject.SetActive(true);
        Image img = null;
		// When the bar grows, the damage bar marks the new width and the main bar animates up to
		// it. When it shrinks, the main bar already shows the new width and the damage bar shrinks
		// from the old one.
		if (resultScale > m_startScaleValue) 
		{
            m_imgDamageBar.transform.localScale = new Vector3(resultScale, 1, 1);
            img = m_imgBar;
            
        }
		else 
		{
            m_imgDamageBar.transform.localScale = new Vector3(m_startScaleValue, 1, 1);
            img = m_imgDamageBar;
            

        }
		long startTime = DateTime.UtcNow.Ticks;
		float updateTime = 0f;
		float scaleStep = resultScale - m_startScaleValue;
		while(updateTime < 0.7f)
		{
			// Elapsed time comes from wall-clock ticks (10 million per second), so the animation
			// does not depend on Time.timeScale.
			updateTime = (DateTime.UtcNow.Ticks - startTime) * 0.0000001f;
			if(updateTime > 0.3f)
			{
                // The bar holds for 0.3 s and then moves over 0.4 s, since factor 2.5 reaches 1 at
                // 0.7 s; e.g. from 0.8 to 0.5 it reads 0.65 at 0.5 s.
                img.transform.localScale = new Vector3(m_startScaleValue +(scaleStep) * (updateTime - 0.3f) * 2.5f , 1, 1);
			}
			yield return null;
		}
        m_isStaminaPlus = false;
        m_imgDamageBar.gameObject.SetActive(false);
    }

    public void ReSetImgBar()
    {
        m_barAnimator.enabled = false;
        m_imgClock.sprite = m_imageClockSet[0];
        m_imgBar.sprite = ImgBarSet[0];
        m_imgBar.color = new Color(m_imgBar.color.r, m_imgBar.color.g, m_imgBar.color.b, 1);
    }

    public void UpdateRemainedTime(float stamina)
	{
        // Index 0 is the normal look and index 1 the warning look below 10 seconds; the clock and
        // bar animators are enabled only for the warning look.
        int imgIndex = (stamina >= 10) ? 0 : 1;
        m_imgBar.sprite = ImgBarSet[imgIndex];
        m_imgClock.sprite = m_imageClockSet[imgIndex];
        bool isAnimated = imgIndex == 1;
        m_clockAnimator.enabled = isAnimated;
        m_barAnimator.enabled = isAnimated;

        // The BGM switches once, because afterwards the current track is no longer the in-game
        // one; it does not switch during a boss battle.
        if (stamina < 10f && TMonoSingleton<SoundManager>.Instance.CurrentBgmType == SoundType.kBgmInGame && !TMonoSingleton<GameManager>.Instance.IsBossBattle())
        {
            TMonoSingleton<SoundManager>.Instance.StopSound(SoundType.kBgmInGame);
            TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kBgmAlert, true);
        }
        
        if ( stamina <= 0 )
			stamina = 0;

		m_lbSec.text = ((int)stamina).ToString();
		// Tenths come from the scaled value, e.g. 12.34 shows 12 and 3.
		m_lbMSec.text = ((int)(stamina * 10) % 10).ToString("0");
		
		// Stamina at or above the maximum fills the bar; e.g. 15 of 60 gives 0.25.
		float percent = 1f;		// stamina == max stamina
		if( stamina < m_maxStaminaValue )
			percent = stamina / m_maxStaminaValue;

        if(!m_isStaminaPlus)
            m_imgBar.transform.localScale = new Vector3(percent, 1, 1);


        //스테미나 줄어드는 애니 실행
        if (m_isStaminaAni == true)
        {
            StartCoroutine(BarEffect(percent));
            m_isStaminaAni = false;
        }
    }


}
