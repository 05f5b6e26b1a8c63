/*
 * Swaps the static title image for an animated title when a game starts. It then polls that
 * animation each frame, and after one full play it closes itself and the menu, re-enables touch
 * and opens the boost UI.
 */
using PelbeLor.Library.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UITitle : UIBase
{
	private float m_hitTime;

	private const string m_animationString = "fx_text_title03";

	private GameObject m_title;

	private Animator m_animator;

	private Image m_titleNomal;

	public Image GetTitleNomal
	{
		get
		{
			return this.m_titleNomal;
		}
	}

	public override void Initialize()
	{
		base.Initialize();
		this.m_titleNomal = base.transform.Find("Title_Nomal").GetComponent<Image>();
		this.m_title = GameObject.Find("UIEffect").transform.Find("Title").gameObject;
		// Screens taller than about 16:9 get the title raised and shrunk: 1080x2340 gives 2.17,
		// above 1.78.
		float aspectRatio = (float)Screen.height / (float)Screen.width;
		if (aspectRatio > 1.78f)
		{
			this.m_title.transform.localPosition = new Vector3(this.m_title.transform.localPosition.x, 3.73f, this.m_title.transform.localPosition.z);
			this.m_title.transform.localScale = new Vector3(0.85f, 0.85f, 0f);
		}
		this.m_animator = this.m_title.transform.Find("fx_text_title").GetComponent<Animator>();
		this.m_title.SetActive(false);
	}

	public override void Open()
	{
		base.Open();
		this.m_titleNomal.enabled = true;
		this.m_title.SetActive(false);
	}

	public override void Close()
	{
		this.m_title.SetActive(false);
		base.Close();
	}

	public void StartGame()
	{
		this.m_hitTime = 0f;
		this.m_titleNomal.enabled = false;
		this.m_title.SetActive(true);
		this.m_animator.Play(m_animationString);
	}

	private void Update()
	{
		if (!this.m_title.activeSelf)
		{
			return;
		}
		AnimatorStateInfo currentAnimatorStateInfo = this.m_animator.GetCurrentAnimatorStateInfo(0);
		// Until the animator reports this clip, it is replayed and no time counts toward the
		// hand-over.
		if (!currentAnimatorStateInfo.IsName(m_animationString))
		{
			this.m_animator.Play(m_animationString);
			return;
		}
		this.m_hitTime += Time.deltaTime;
		// Close deactivates the title, so this hand-over runs once per StartGame, which also
		// resets the timer.
		if (this.m_hitTime >= currentAnimatorStateInfo.length)
		{
			this.Close();
			TMonoSingleton<UIManager>.Instance.uiMenu.Close();
			TMonoSingleton<UIManager>.Instance.UITouchDisable(false);
			TMonoSingleton<UIManager>.Instance.UiBoost.Open();
		}
	}
}
