/*
 * Top bar showing the coin count and best score. Open reloads both from UserManager and hides the
 * best score while the bingo, continue, outfit or mission UIs are up. UpdateCoin and CoinAni share
 * the animation fields: UpdateCoin records the shown value and the gap, and the coroutine counts
 * the label toward the real total over limitTime. It then re-enables touches and runs the optional
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System;
using PelbeLor.Library;
using PelbeLor.Library.Unity; 
using System.Collections.Generic;
using PelbeLor.Library.GoogleServices;


public class UINotice : UIBase
{
	private GameObject m_coin;
	private Text m_lbCoin;

	private Vector3 m_initPos;

	private GameObject m_ImgBestScore;
	private Text m_textScore;

	private GameObject m_touchDisabled;

	private Text m_currentScore; 
		
	//코인 Ani 프로퍼티
	private float m_coinUpdateTime;
	private long m_coinStartTime;
	private int m_coinStep;
	private int m_currentCoin;

	private GameObject m_currentScoreSet;
	
	public override void Initialize()
	{
		base.Initialize();

		m_coin				= transform.Find("Coin").gameObject;
		m_lbCoin			= m_coin.transform.Find("LbCoin").GetComponent<Text>();

		m_textScore			= transform.Find("ImgBest/TextScore").GetComponent<Text>();
		m_ImgBestScore		= transform.Find("ImgBest").gameObject;

		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_coin.transform, true);
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_ImgBestScore.transform, true);
	}

	public override void Open()
	{
		base.Open();

		m_lbCoin.text = TMonoSingleton<UserManager>.Instance.GetCoin.ToString();
		m_textScore.text = TMonoSingleton<UserManager>.Instance.GetBestScore.ToString();

		if (!TMonoSingleton<UIManager>.Instance.UiBingo.gameObject.activeSelf)
		{
			m_ImgBestScore.SetActive(true);
		}

		if (TMonoSingleton<UIManager>.Instance.uiPopUpContinue.gameObject.activeSelf 
			|| TMonoSingleton<UIManager>.Instance.UIOutfit.gameObject.activeSelf || TMonoSingleton<UIManager>.Instance.UIMission.gameObject.activeSelf)
		{
			m_ImgBestScore.SetActive(false);
		}
	}

	public void SetBestScoreActive(bool isActive)
	{
		m_ImgBestScore.SetActive(isActive);
	}

	public override void Close()
	{
		base.Close();
	}

	public void UpdateCoin(Action AniEnd = null, float limitTime = 0.6f, bool touchDisable = true)
	{
		if(touchDisable)
			TMonoSingleton<UIManager>.Instance.UITouchDisable(true);

		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxCoinVariation);
		// The label is always written with int.ToString, so parsing it back gives the value
		// currently shown.
		m_currentCoin = Convert.ToInt32(m_lbCoin.text);                     //현재 코인 인트로 변환
		m_coinStep = TMonoSingleton<UserManager>.Instance.GetCoin - m_currentCoin;  //변경할 코인 - 현재 코인 = 추가된 코인
		// When the label already shows the total, the old m_coinUpdateTime stays. After a finished
		// run it is already ≥ limitTime, so the loop is skipped and only the callback runs.
		if (TMonoSingleton<UserManager>.Instance.GetCoin.ToString() != m_lbCoin.text)
		{
			m_coinUpdateTime = 0;
		}
		// Open writes the new total at once, but m_currentCoin is already read, so the animation
		// still starts from the old value.
		TMonoSingleton<UIManager>.Instance.uiNotice.Open();

		StartCoroutine(CoinAni(AniEnd, limitTime));
	}

	private IEnumerator CoinAni(Action AniEnd, float limitTime)
	{
		//A초 동안 Ani 진행
		m_coinStartTime = DateTime.UtcNow.Ticks;
		while (m_coinUpdateTime < limitTime)
		{
			// DateTime ticks are 100 ns, so multiplying by 0.0000001 gives seconds.
			m_coinUpdateTime = (DateTime.UtcNow.Ticks - m_coinStartTime) * 0.0000001f;
			// The 1.5 factor reaches the full gap at two thirds of limitTime. With 0.6 s and a gap
			// of 100, the label shows +75 at 0.3 s, and the exact total from 0.42 s on.
			if (m_coinUpdateTime < limitTime * 0.7f)
			{
				m_lbCoin.text = (m_currentCoin + (int)(m_coinStep * m_coinUpdateTime * 1.5f / limitTime)).ToString();   //매 프레임 코인 추가 Ani
			}
			else
			{
				m_lbCoin.text = TMonoSingleton<UserManager>.Instance.GetCoin.ToString();
			}
			yield return null;
		}

		// Touches are re-enabled even when UpdateCoin was told not to disable them.
		TMonoSingleton<UIManager>.Instance.UITouchDisable(false);
		if(AniEnd != null)
			AniEnd();
	} 
}
