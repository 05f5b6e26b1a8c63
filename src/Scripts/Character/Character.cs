/*
 * Sets up the player character's child objects, sprite renderers and a state machine with one
 * processor per playable state, then advances that machine every frame from Update. The
 * parameterless Initialize must run once before Initialize(int), because the latter uses the
 * effect helper and state controller that it creates. Initialize(int) then loads the power for the
 * given id, resets effects and death type, activates the object, enters idle and re-initialises
 * ball and point. The processors reach shared state back through the public getters: the effect
 * helper, ball, point, death type and state controller. Whether ball or point is active decides
 * what IsAvoidAct reports and where DoEffect routes a collider.
 */
using UnityEngine;

public class Character : MonoBehaviour, IEffect
{
	/// <summary>
	/// Reset to kInvalid on every Initialize(int); the lose processor checks whether it equals
	/// kBoss.
	/// </summary>
	private DeadType m_deadType;

	PelbeLor.Library.TStateController<CharacterState> m_stateController;

	private int m_characterID;

	public DeadType GetDeadType
	{
		get{ return m_deadType; }
	}

	public PelbeLor.Library.TStateController<CharacterState> StateController
	{
		get
		{
			return m_stateController;
		}
	}

	public int characterID
	{
		get{ return m_characterID; }
		set{ m_characterID = value; }
	}

	CharacterEffect m_characterEffect;
	public CharacterEffect GetCharacterEffect
	{
		get{ return m_characterEffect; }
	}

	int m_characterPower;
	public int CharacterPower
	{
		get{ return m_characterPower; }
	}

	Ball m_ball;
	public Ball GetBall
	{
		get{ return m_ball; }
	}

	Point m_point;
	public Point GetPoint
	{
		get{return m_point; }
	}

	bool m_isClear;
	public bool IsClear
	{
		get{ return m_isClear; }
		set{ m_isClear = value; }
	}

	/// <summary>
	/// Indexed by the outfit type cast to int in SetCharacterModel, so this array needs an entry
	/// for every outfit value that is applied.
	/// </summary>
	public Sprite[] CharHeadSprite;

	GameObject m_characterImg;

	SpriteRenderer m_ItemRenderer;

	/// <summary>
	/// Twelve renderers filled in Initialize; slot 0 is the head, whose sprite is swapped, while
	/// slots 1–11 are only tinted.
	/// </summary>
	SpriteRenderer[] m_charSpriteRendererArray;

	/// <summary>
	/// Each colour array tints a fixed range of renderer slots in SetCharacterModel, and like
	/// CharHeadSprite it is indexed by the outfit value.
	/// </summary>
	public Color[] BodyColor;
	public Color[] SwingColor;
	public Color[] HandColor;
	public Color[] ClawColor;

	public void Initialize()
	{
		m_characterImg = transform.Find("Character").gameObject;
		m_ball = transform.Find ("Ball/Ball").GetComponent<Ball>();
		m_point = transform.Find ("Point").GetComponent<Point> ();

		m_ItemRenderer = transform.Find ("Character/cha_head00/item/cha_item00").GetComponent<SpriteRenderer> ();

		// The slot order set below must stay in step with the index ranges used by
		// SetCharacterModel.
		m_charSpriteRendererArray = new SpriteRenderer[12];

		//모델링 sprite 변경을 위해 SpriteRenderer 반환
		m_charSpriteRendererArray[0] = m_characterImg.transform.Find("cha_head00").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[1] = m_characterImg.transform.Find("cha_body00").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[2] = m_characterImg.transform.Find("cha_arm00").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[3] = m_characterImg.transform.Find("cha_arm01").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[4] = m_characterImg.transform.Find("cha_arm04").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[5] = m_characterImg.transform.Find("cha_arm02").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[6] = m_characterImg.transform.Find("cha_arm03").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[7] = m_characterImg.transform.Find("cha_arm02/cha_arm02_1").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[8] = m_characterImg.transform.Find("cha_arm03/cha_arm03_1").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[9] = m_characterImg.transform.Find("cha_arm02/cha_arm02_2").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[10] = m_characterImg.transform.Find("cha_arm03/cha_arm03_2").GetComponent<SpriteRenderer>();
		m_charSpriteRendererArray[11] = m_characterImg.transform.Find("cha_arm04/cha_arm04_1").GetComponent<SpriteRenderer>();

		// Ball and point are initialised here and again through InitBall and InitPoint on every
		// Initialize(int).
		m_ball.Initialize (this);
		m_point.Initialize (this);

		m_characterEffect = new CharacterEffect (this);
		// Registers one processor per state; kInvalid gets none and is the state the controller
		// starts in.
		m_stateController = new PelbeLor.Library.TStateController<CharacterState> ();
		m_stateController.AddState (CharacterState.kIdle, new CharacterIdleProcessor (this));
		m_stateController.AddState (CharacterState.kAttack, new CharacterAttackProcessor (this));
		m_stateController.AddState( CharacterState.kHit, new CharacterHitProcessor( this ) );
		m_stateController.AddState( CharacterState.kAvoid, new CharacterAvoidProcessor( this ) );
		m_stateController.AddState (CharacterState.kLose, new CharacterLoseProcessor (this));
		m_stateController.AddState (CharacterState.kWin, new CharacterWinProcessor (this));
		m_stateController.AddState (CharacterState.kDie, new CharacterDieProcessor (this));
		m_stateController.AddState (CharacterState.kGacha, new CharacterGachaProcessor (this));
		m_stateController.ChangeState( CharacterState.kInvalid, false );

		// The true argument includes inactive children, so hidden renderers are raised by 60
		// sorting orders as well; each extra call of Initialize would add another 60.
		SpriteRenderer[] renders = transform.GetComponentsInChildren<SpriteRenderer> (true);
		for (int i = 0; i < renders.Length; ++i) {
			renders [i].sortingOrder += 60;
		}

		// Left inactive so Update does not tick the state machine until Initialize(int)
		// reactivates it; the current outfit is still applied while hidden.
		gameObject.SetActive( false );
		SetCharacterModel(PelbeLor.Library.Unity.TMonoSingleton<CostumeManager>.Instance.CurrentOutfitType);
	}

	void Update()
	{
		m_stateController.Update(Time.deltaTime);
	}

	public void Initialize(int id)
	{
		m_characterID = id;
		// The power comes from character data looked up by id, so the id must have an entry in
		// that storage.
		m_characterPower = PelbeLor.Library.Unity.TMonoSingleton<DataManager>.Instance.characterDataStorage.GetCharacterData (m_characterID).characterPower;
		m_characterEffect.DisableAllEffect ();
		InitDeadType();
		gameObject.SetActive( true );
		SetCharacterImgActive (true);
		// Idle is entered before ball and point are re-initialised.
		m_stateController.ChangeState( CharacterState.kIdle, false );
		InitBall ();
		InitPoint ();
	}

	public void SetCharacterImgActive(bool _isAct)
	{
		m_characterImg.SetActive (_isAct);
	}

	public void SetCharacterItem(Sprite sprite)
	{
		m_ItemRenderer.sprite = sprite;
	}

	public void InitDeadType()
	{
		m_deadType = DeadType.kInvalid;
	}

	public void SetDeadType( DeadType _deadType )
	{
		m_deadType = _deadType;
	}

	/// <summary>
	/// Unlike CharacterEffect.DisableAllEffect, this also destroys the ball and hides the point.
	/// </summary>
	public void DisabledAllEffect()
	{
		m_characterEffect.DisableAllEffect ();
		m_ball.Destroy ();
		m_point.SetActive (false);
	}

	////////////////////////////////////////////////
	// Claw

	public bool IsAvoidAct()
	{
		// True while either the point or the ball is active.
		return (m_point.IsAct () || m_ball.IsAct ());
	}

	////////////////////////////////////////////////

	public void SetHitState()
	{
		// Shakes the main camera by up to 0.4 units on each axis for 0.5 seconds through iTween,
		// then enters the hit state.
		iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.4f, 0.4f, 0.4f), 0.5f);
		m_stateController.ChangeState( CharacterState.kHit, false );
	}

	////////////////////////////////////////////////

	public void DoEffect( Collider2D collider )
	{
		// The ball takes priority: when both are active only the ball is allowed to move and the
		// point never receives the collider name.
		if( m_ball.IsAct ( ))
		{
			m_ball.MoveEnable = true;
		}
		else if( m_point.IsAct() )
		{
			m_point.OnClicked (collider.name);
		}
	}

	public void InitBall()
	{
		m_ball.Initialize(this);
	}
	public void InitPoint()
	{
		m_point.Initialize (this);
	}

	public void SetCharacterModel(OutfitType bmType)
	{
		// Example: an outfit value of 2 selects CharHeadSprite[2] and index 2 of every colour
		// array.
		m_charSpriteRendererArray [0].sprite = CharHeadSprite [(int)bmType];

		// Slots 1–4 (body, arm00, arm01, arm04) take BodyColor, 5–6 (arm02, arm03) SwingColor, 7–8
		// (their _1 children) HandColor, and 9–11 (the _2 children and arm04_1) ClawColor.
		for (int i = 1; i < m_charSpriteRendererArray.Length; ++i) {
			if (i < 5) {
				m_charSpriteRendererArray [i].color = BodyColor [(int)bmType];
			} else if (i < 7) {
				m_charSpriteRendererArray [i].color = SwingColor [(int)bmType];
			} else if (i < 9) {
				m_charSpriteRendererArray [i].color = HandColor [(int)bmType];
			} else {
				m_charSpriteRendererArray [i].color = ClawColor [(int)bmType];
			}
		}

	}
}
