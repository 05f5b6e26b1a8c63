/*
 * Controls the ball the player drags to dodge a one-handed boss attack. Initialize caches the
 * start position and the sibling markers, and Create places the ball on the side chosen by the
 * direction. Setting MoveEnable starts or stops the drag. While dragging, the ball follows the
 * input x. Crossing 60% of its start distance snaps it to a side and sets the character's IsClear
 * if that side is the goal, which sends the boss to kAttackMiss and hides the ball.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class Ball : MonoBehaviour {
	private int m_dir;
	private float m_goalPoint;
	private bool m_moveEnable;
	private Color m_initColor;
	private Color m_hitColor;
	private Vector3 m_initBallPos;
	/// <summary>
	/// Guards m_initBallPos so that repeated Initialize calls keep the first recorded position.
	/// </summary>
	private bool m_isInit;

	private GameObject parent;
	private GameObject m_startPoint;
	private GameObject m_endPoint;
	private SpriteRenderer m_spriteRenderer;
	private Character m_parent;

  public int GetDir {
    get {
			return m_dir;
		}
  }
  public bool MoveEnable {
		get {
			return m_moveEnable;
		}

		set {
			if (value) {
				// Starts the shrink-and-fade of the start marker after 0.1 s and repeats it once
				// per target frame.
				InvokeRepeating("clickedBall", 0.1f, 1f / Application.targetFrameRate);
				m_endPoint.SetActive(true);
			} else {
				CancelInvoke("clickedBall");
				if (m_parent.IsClear) {
					TMonoSingleton<GameManager>.Instance.GetCurrentBoss().StateController.ChangeState(BossState.kAttackMiss);
					Destroy();
					return;
				}
				initValues();
			}

			m_moveEnable = value;
		}
	}

	public Vector3 InitBallPos {
		get {
			return m_initBallPos;
		}
	}

	public void Initialize(Character _parent) {
		m_parent = _parent;

		if (!m_isInit) {
			m_initBallPos = transform.position;
			m_isInit = true;
		}

		parent = this.transform.parent.gameObject;
		m_startPoint = parent.transform.Find("Ball/StartPoint").gameObject;
		m_endPoint = parent.transform.Find("Guide/EndPoint").gameObject;

		parent.SetActive(false);
		m_moveEnable = false;

		m_spriteRenderer = this.GetComponent<SpriteRenderer>();
		m_initColor = new Color(1f, 1f, 1f, 0.39f);
		m_hitColor = new Color(1f, 1f, 1f, 1f);
	}

	void Update() {
		if (m_parent.IsClear) {
			TMonoSingleton<GameManager>.Instance.GetCurrentBoss().StateController.ChangeState(BossState.kAttackMiss);
			Destroy();
			return;
		}

		if (m_moveEnable) {
			move();
			checkBallPos();
		}
	}

	public void Create(int dir) {
		m_dir = dir;
		parent.transform.localScale = new Vector3(m_dir, 1f, 1f);

		// The start x is stored as positive so that m_dir alone picks the side. For example, start
		// 5 with dir -1 puts the ball at -5 and the goal at 5.
		if (m_initBallPos.x < 0) {
			m_initBallPos.x *= -1;
		}

		initValues();

		m_goalPoint = m_initBallPos.x * -1f * m_dir;
		parent.SetActive(true);
	}

	private void initValues() {
		Vector3 pos = m_initBallPos;
		pos.x *= m_dir;
		transform.position = pos;

		m_startPoint.transform.localScale = new Vector3(1f, 1f, 1f);
		m_startPoint.SetActive(true);
		m_endPoint.SetActive(false);

		m_spriteRenderer.color = m_initColor;

		m_parent.IsClear = false;
	}

	private void clickedBall() {
		Vector3 scale = m_startPoint.transform.localScale;
		scale.x -= Time.timeScale * 0.15f;
		scale.y -= Time.timeScale * 0.15f;
		scale.z -= Time.timeScale * 0.15f;
		m_startPoint.transform.localScale = scale;

		Color cl = m_spriteRenderer.color;
		cl.a += Time.timeScale * 0.1f;
		m_spriteRenderer.color = cl;

		// At timeScale 1, the seventh call takes alpha from 0.39 to 1.09 and scale from 1 to
		// -0.05, so both checks trip.
		if (m_spriteRenderer.color.a >= 1f || scale.x <= 0f) {
			m_spriteRenderer.color = m_hitColor;
			m_startPoint.SetActive(false);
			CancelInvoke("clickedBall");
		}
	}

	public void Destroy() {
		m_moveEnable = false;
		parent.SetActive(false);
	}

	private void move() {
		Vector3 pos = transform.position;
		pos.x = TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.GetPosX();
		transform.position = pos;
	}

	// if ball over endPoint -> return initial position
	private void checkBallPos() {
		float pos = Mathf.Abs(transform.position.x);
		float goalPos = Mathf.Abs(m_initBallPos.x) * 0.6f;

		if (pos > goalPos) {
			Vector3 initPos = m_initBallPos;
			initPos.x *= transform.position.x < 0 ? -1 : 1;
			transform.position = initPos;

			// For example, with start 5, dir 1 and goal -5, a drag past -3 snaps to -5 and clears,
			// while a drag past 3 snaps to 5 and does not.
			m_parent.IsClear = m_dir == 1
				? transform.position.x <= m_goalPoint * 0.6f
				: transform.position.x >= m_goalPoint * 0.6f;
		}
	}

	public bool IsAct() {
		return parent.activeSelf;
	}
}
