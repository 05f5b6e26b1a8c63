using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PelbeLor.Library.Unity;

/// <summary>
/// 팝업 나와있을때 뒷배경 터치 방지 / 블러 컨트롤
/// </summary>
public class UIBlurBack : MonoBehaviour {

	/// <summary>
	/// Looked up by child name in Initialize, so Initialize must run before any of the coroutines.
	/// </summary>
	Renderer m_blurRenderer;
	GameObject m_touchDisable;
	Image m_background;

	float m_distortion;
	float m_maxDistortion;
	float m_blurTime;
	float m_darkTime;

	Action m_darkOn;
	Action m_blurOn;
	Action m_darkOff;
	Action m_blurOff;

	/// <summary>
	/// 팝업 시작 시 바로 호출, Off 에서만 호출
	/// </summary>
	public void Initialize(float _blurTime = 1f, float _maxDistortion = 20f, float _darkTime = 0f)
	{
		m_blurRenderer = transform.Find("BlurBack").GetComponent<Renderer>();
		// Copies the sorting order of the "Main UI" canvas, so the blur draws at the same sorting
		// order as the main UI.
		m_blurRenderer.sortingOrder = GameObject.Find("Main UI").GetComponent<Canvas>().sortingOrder;
		m_touchDisable = transform.Find("TouchDisabled").gameObject;
		m_background = transform.Find("Background").GetComponent<Image>();

		// Callbacks are reset to NoEvent so the coroutines can call Invoke without a null check.
		// Passing null to a setter undoes this.
		m_darkOn = NoEvent;
		m_blurOn = NoEvent;
		m_darkOff = NoEvent;
		m_blurOff = NoEvent;

		m_blurTime = _blurTime;
		m_maxDistortion = _maxDistortion;
		m_darkTime = _darkTime;
	}


	public void NoEvent(){}



	/// <summary>
	/// 코루틴으로 블러가 Max치에 올라간 뒤 동작
	/// </summary>
	/// <param name="_func">Func.</param>
	public void SetDarkOnCallBackFunc(Action _func)
	{
		m_darkOn = _func;
	}
	/// <summary>
	/// 코루틴으로 블러가 0이 된 뒤 동작
	/// </summary>
	/// <param name="_func">Func.</param>
	public void SetDarkOffCallBackFunc(Action _func)
	{
		m_darkOff = _func;
	}

	/// <summary>
	/// 코루틴으로 블러가 Max치에 올라간 뒤 동작
	/// </summary>
	/// <param name="_func">Func.</param>
	public void SetBlurOnCallBackFunc(Action _func)
	{
		m_blurOn = _func;
	}
	/// <summary>
	/// 코루틴으로 블러가 0이 된 뒤 동작
	/// </summary>
	/// <param name="_func">Func.</param>
	public void SetBlurOffCallBackFunc(Action _func)
	{
		m_blurOff = _func;
	}

	public IEnumerator CoroutineDarkOn()
	{
		float tempTime = 0;
		float alpha = 0;
        float maxAlpha = 0.3922f;
		Color color = new Color (1f, 1f, 1f, 0f);
		m_touchDisable.gameObject.SetActive (true);

		// With the default dark time of 0 the loop is skipped: the touch block turns on, the
		// background colour is left as it was, and the callback fires at once.
		while(tempTime < m_darkTime)
		{
			tempTime += Time.deltaTime;
			// Alpha grows linearly to maxAlpha. For example, with dark time 0.5 and 0.25 s
			// elapsed, alpha is 0.5 * 0.3922 = 0.1961.
			alpha = (tempTime / m_darkTime) * maxAlpha;
			color.a = alpha;
			m_background.color = color;
			yield return new WaitForSeconds(.01f);
		}

		m_darkOn.Invoke ();
	}



	public IEnumerator CoroutineDarkOff()
	{
		float tempTime = 0;
		float alpha = 0;
        float maxAlpha = 0.3922f;
        Color color = new Color (1f, 1f, 1f, maxAlpha);

		while(tempTime < m_darkTime)
		{
			tempTime += Time.deltaTime;
			alpha = (1 - (tempTime / m_darkTime)) * maxAlpha;
			color.a = alpha;
			m_background.color = color;
			yield return new WaitForSeconds(.01f);
		}

		// Touches stay blocked until the fade-out has finished.
		m_touchDisable.gameObject.SetActive (false);
		m_darkOff.Invoke ();
	}


	/// <summary>
	/// 팝업 They stand alone 여러개에 쓸 수 있도록 한다
	/// 마지막에 뒷배경은 0으로 
	/// 터치 disable도 해제 이때
	/// </summary>
	/// <returns>The coroutine open.</returns>
	public IEnumerator CoroutineBlurOn()
	{
		float tempTime = 0;
		float progress = 0;

		while(tempTime < m_blurTime)
		{
			tempTime += Time.deltaTime;
			progress = tempTime / m_blurTime;
			
			// "_Size" is the shader property driven by the blur. Renderer.material gives this
			// renderer its own material instance.
			m_blurRenderer.material.SetFloat("_Size", progress * m_maxDistortion);

			yield return new WaitForSeconds(.01f);
		}

		// The last loop step can end short of or past the target, so the exact maximum is set once
		// the loop ends.
		m_blurRenderer.material.SetFloat("_Size", m_maxDistortion);
		m_blurOn.Invoke ();

		yield return null;
	}




	/// <summary>
	/// They stand alone 팝업이 다 꺼지면 블러 0
	/// </summary>
	/// <returns>The coroutine close.</returns>
	public IEnumerator CoroutineBlurOff()
	{
		float tempTime = 0;
		float progress = 0;

		while(tempTime < m_blurTime)
		{
			tempTime += Time.deltaTime;
			progress = tempTime / m_blurTime;
			m_blurRenderer.material.SetFloat("_Size", m_maxDistortion - (progress * m_maxDistortion));
			yield return new WaitForSeconds(.01f);
		}

		// Resets to exactly 0 for the same reason, whatever the last step left.
		m_blurRenderer.material.SetFloat("_Size", 0);
		m_blurOff.Invoke ();
	}
}
