/*
 * Drives the full-screen effect layer: text pop-ups, countdown digits, judgement and result
 * banners, result stars, coin bursts, a shield flash and a bear-unlock animation. Initialize finds
 * every piece under the scene object named UIEffect and wraps each animated effect in an
 * AnimatorEffect keyed by EffectState. It also builds lookup tables for the sub-images and creates
 * the coin pool, then hides the effects. Other methods switch effects through those tables, and
 * timed sequences run as coroutines on this component.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class UIEffect : UIBase
{
	/// <summary>
	/// Holds one entry per EffectState: the effect's root object, its Animator and the state name
	/// it plays. Methods other than EffectSetActive index it directly, so they need a state that
	/// was added in Initialize.
	/// </summary>
	Dictionary<EffectState, AnimatorEffect> m_effect;
	Dictionary<bool,GameObject>				m_judgementList;
	Dictionary<int,GameObject>				m_countList;
	/// <summary>
	/// Result banners are keyed by the hash code of "battle", "lose" and "win"; SetResult hashes
	/// its argument the same way to find one.
	/// </summary>
	Dictionary<int,GameObject>				m_resultList;
	/// <summary>
	/// Layouts for one to three item texts shown together, keyed by how many are shown.
	/// </summary>
	Dictionary<int,Vector3[]>				m_fishEffectTextPositionList;

	int										m_coinCurrentCount;
	Transform								m_coinEffect;
	ObjectPool<Coin>						m_coinPool;
	bool 									m_isBossCoinEffect;
	SpriteRenderer							m_richBossEffect;


	Animator				m_BombShieldEffectAni;
	const string			m_kShieldEffect = "shield00";


	GameObject				m_bearEffect;
	SpriteRenderer			m_bearHeadSpriteRenderer;
	SpriteRenderer			m_bearBodySpriteRenderer;
	Animator				m_getBearKeyAni;
	Animator				m_getBearAni;
	const string			m_kGetBearKeyString = "key00";
	const string			m_kGetBearString = "bearBomb";
	const string			m_kGetBearEndString = "bearBack";



	public UIEffect()
	{

	}

	public override void Initialize()
	{

		base.Initialize ();
		Transform tRoot = GameObject.Find ("UIEffect").transform;

		Transform tHit = tRoot.Find ("Hit");
		Transform tCount = tRoot.Find ("Count");
		Transform tDanger = tRoot.Find ("Danger");
		Transform tJudgement = tRoot.Find ("Judgement");
		Transform tResult = tRoot.Find ("Result");
		Transform tFeverText = tRoot.Find ("FeverText");
		Transform tSlowText = tRoot.Find ("SlowText");
		Transform tDoubleText = tRoot.Find ("DoubleText");
		Transform tGameOver = tRoot.Find ("GameOver");
		Transform tIce = tRoot.Find ("Ice");

		string hit = "fx_text_hit";
		string count = "fx_count";
		string danger = "fx_text_danger";
		string judgement = "fx_text_decision";
		string result = "fx_result";
		string item = "fx_text_item";
		string gameOver = "fx_gameover";
		string ice = "fx_ice00";

		Animator aHit = tHit.Find (hit).GetComponent<Animator> ();
		Animator aCount = tCount.Find (count).GetComponent<Animator> ();
		Animator aDanger = tDanger.Find (danger).GetComponent<Animator> ();
		Animator aJudgement = tJudgement.Find (judgement).GetComponent<Animator> ();
		Animator aResult = tResult.Find (result).GetComponent<Animator> ();
		Animator aFeverText = tFeverText.Find (item).GetComponent<Animator> ();
		Animator aSlowText = tSlowText.Find (item).GetComponent<Animator> ();
		Animator aDoubleText = tDoubleText.Find (item).GetComponent<Animator> ();
		Animator aGameOver = tGameOver.Find (gameOver).GetComponent<Animator> ();
		Animator aIce = tIce.Find ("ef_ice").GetComponent<Animator> ();

		// There are exactly three stars, so PlayResultStar and StopResultStar use indexes 0 to 2.
		m_resultStarAni = new Animator[3];
		for (int i = 0; i < 3; i++) 
		{
			m_resultStarAni [i] = tResult.Find ("Star/fx_result_star" + i).GetComponent<Animator>();
		}

		m_effect = new Dictionary<EffectState, AnimatorEffect>();
		m_effect.Add (EffectState.kHit, new AnimatorEffect (tHit.gameObject, aHit, hit));
		m_effect.Add (EffectState.kCount, new AnimatorEffect (tCount.gameObject, aCount, count));
		m_effect.Add (EffectState.kDanger, new AnimatorEffect (tDanger.gameObject, aDanger, danger));
		m_effect.Add (EffectState.kJudgement, new AnimatorEffect (tJudgement.gameObject, aJudgement, judgement));
		m_effect.Add (EffectState.kResult, new AnimatorEffect (tResult.gameObject, aResult, result));
		m_effect.Add (EffectState.kFever, new AnimatorEffect (tFeverText.gameObject, aFeverText, item));
		m_effect.Add (EffectState.kSlow, new AnimatorEffect (tSlowText.gameObject, aSlowText, item));
		m_effect.Add (EffectState.kDouble, new AnimatorEffect (tDoubleText.gameObject, aDoubleText, item));
		m_effect.Add (EffectState.kGameOver, new AnimatorEffect (tGameOver.gameObject, aGameOver, gameOver));
		m_effect.Add (EffectState.kIce, new AnimatorEffect (tIce.gameObject, aIce, ice));
		
		// The ice overlay width follows the screen shape against a 640x1136 reference. A 1080x1920
		// screen gives 1136/1920*1080/640 ≈ 1.0, times 0.8 ≈ 0.8, with the height fixed at 0.95.
		float UIProportion = (1136f / Screen.height * Screen.width) / 640f;
		float multiple = 0.8f;

		float UIProportionY= 0.95f;
		tIce.localScale = new Vector3(UIProportion * multiple,UIProportionY, 1.0f);

		float aspectRatio =  (float)Screen.height /(float) Screen.width;



		// Screens taller than the 1.78 ratio get 0.2 more on both axes: 1125x2436, at about 2.17,
		// ends near 0.86 by 1.15.
		if (aspectRatio > 1.78f) 
		{	
			tIce.localScale = new Vector3(tIce.localScale.x+0.2f , tIce.localScale.y+0.2f, tIce.localScale.z  );
		}






		GameObject battle = aResult.transform.Find ("ingame00").gameObject;
		GameObject lose = aResult.transform.Find ("ingame01").gameObject;
		GameObject win = aResult.transform.Find ("ingame02").gameObject;

		m_resultList = new Dictionary<int, GameObject>();
		m_resultList.Add ("battle".GetHashCode(), battle);
		m_resultList.Add ("lose".GetHashCode(), lose);
		m_resultList.Add ("win".GetHashCode(), win);
		
		GameObject good = aJudgement.transform.Find("Good").gameObject;
		GameObject bad = aJudgement.transform.Find("fail").gameObject;

		m_judgementList = new Dictionary<bool, GameObject>();
		m_judgementList.Add (true, good);
		m_judgementList.Add (false, bad);

		m_countList = new Dictionary<int, GameObject>();
		
		// Digits are looked up by the names count_0, count_1 and so on, up to the child count; a
		// missing name is skipped and every digit found starts active.
		for(int i = 0; i < aCount.transform.childCount; ++i)
		{
			Transform digit = aCount.transform.Find("count_" + i.ToString());
			if(digit != null)
			{	
				m_countList.Add(i, digit.gameObject);
				digit.gameObject.SetActive (true);
			}
		}

		m_fishEffectTextPositionList = new Dictionary<int, Vector3[]>();
		Vector3 pos1 = new Vector3(0, 4.23f, 0);
		Vector3[] list1 = new Vector3[1] {pos1};
		Vector3[] list2 = new Vector3[2] {new Vector3 (-0.96f, 4.23f, 0), new Vector3 (0.96f, 4.23f, 0)};
		Vector3[] list3 = new Vector3[3] {new Vector3(-1.95f, 4.23f, 0), pos1, new Vector3(1.95f, 4.23f, 0)};
		m_fishEffectTextPositionList.Add (1, list1);
		m_fishEffectTextPositionList.Add (2, list2);
		m_fishEffectTextPositionList.Add (3, list3);
		
		m_coinEffect = tRoot.Find("CoinEffect").transform;
		m_richBossEffect = tRoot.Find("CoinBossEffect").GetComponent<SpriteRenderer>();

		m_BombShieldEffectAni = tRoot.Find("ShieldEffect/shield").GetComponent<Animator>();

		m_isBossCoinEffect = false;

		// A pool of 30 coins, with CreateCoin and InitializeCoin passed as its create and init
		// callbacks.
		m_coinPool = new ObjectPool<Coin> (30, CreateCoin, InitializeCoin);

		m_bearEffect = tRoot.Find("GetBearEffect").gameObject;
		m_bearHeadSpriteRenderer = m_bearEffect.transform.Find ("BearBack/BearIcon/HeadSprite").GetComponent<SpriteRenderer>();
		m_bearBodySpriteRenderer = m_bearEffect.transform.Find ("BearBack/BearIcon/BodySprite").GetComponent<SpriteRenderer> ();
		m_getBearAni = m_bearEffect.transform.Find ("BearBack").GetComponent<Animator>();
		m_getBearKeyAni = m_bearEffect.transform.Find ("key").GetComponent<Animator>();

		// Everything starts hidden, the result banner and the rich-boss sprite included.
		DisableAll(false);
	}

	public AnimatorEffect GetEffectInfo(EffectState _state)
	{
		return m_effect [_state];
	}

	public bool IsEffectActive(EffectState _state)
	{
		return m_effect[_state].GetTransform().gameObject.activeSelf;
	}

	public void EffectSetActive(EffectState _state, bool _isAct, string _animatorString = "")
	{
		// Unknown states are ignored here, unlike the other lookups in this class.
		if(false == m_effect.ContainsKey(_state))
			return;
		
		m_effect[_state].SetActive(_isAct,_animatorString);
	}

	public void SetEffectTransform(List<EffectState> m_activeEffectStateList)
	{
		for (int i = 0; i < m_activeEffectStateList.Count; i++) 
		{
            // The list length picks the layout and each state's position in the list picks its
            // slot. With two states, the first goes to x -0.96 and the second to x 0.96; the list
            // must hold one to three states.
            m_effect[m_activeEffectStateList[i]].GetTransform().localPosition = m_fishEffectTextPositionList[m_activeEffectStateList.Count][i];
		}
	}

	public bool IsEndFishEffect(EffectState _state, float _time)
	{
		// Returns true unless the effect reports a hit; in that case NextAnimation decides the
		// result.
		bool isEnd = true;

		m_effect[_state].Update(_time);

		if(m_effect[_state].IsHit())
			isEnd = m_effect[_state].NextAnimation();

		return isEnd;
	}

	public void SetFishEffectHitTime(EffectState _state, float _time)
	{
		m_effect[_state].SetHitTime (_time);
	}

	public void SetJudgementText(bool _isSuccess)
	{
		m_judgementList[true].SetActive(_isSuccess);
		m_judgementList[false].SetActive(!_isSuccess);
	}

	public void SetCountNumber(float _time)
	{
		// Rounds up, so 2.3 seconds left shows digit 3 and 0.4 shows digit 1; a value with no
		// matching digit leaves the display unchanged.
		int time = Mathf.CeilToInt(_time);

		if(false == m_countList.ContainsKey(time))
			return;

		for (int i = 1; i <= m_countList.Count; i++)
		{
			bool isAct = i == time;
			m_countList [i].SetActive (isAct);
		}
	}

	public void SetResult(string str)
	{
		// A string matching none of the three keys hides every banner.
		int value = str.GetHashCode ();

		foreach (KeyValuePair<int, GameObject> _result in m_resultList) 
		{
			_result.Value.SetActive (_result.Key == value);
		}
	}




	public void IceClose()
	{
		m_effect [EffectState.kIce].LastAnimation ();
	}

	public void DisableAll(bool _isBossAct = false)
	{
		foreach(KeyValuePair<EffectState, AnimatorEffect> _effect in m_effect)
		{
			// During a boss round the result banner keeps its state while the other effects are
			// hidden.
			if(_isBossAct && _effect.Key == EffectState.kResult)
				continue;

			EffectSetActive(_effect.Key, false);
		}

		SetRichBossEffectActive(false);
		
	}

	Animator[]						m_resultStarAni;
	const string					kResultStar = "fx_result_star01";

	public void PlayResultStar(int starValue)
	{
		gameObject.SetActive (true);
		// The stars share one parent, reached through the first star.
		m_resultStarAni [0].transform.parent.gameObject.SetActive (true);

		for (int i = 0; i < 3; i++) {
			m_resultStarAni [i].enabled = true;
		}
        StartCoroutine(CoPlayResultStar(starValue));
	}

	IEnumerator CoPlayResultStar(int starValue)
	{
		// The first star waits 0.4 s and each later one 0.2 s more, so 3 stars play at 0.4, 0.6
		// and 0.8 s; starValue must stay within 0 to 3.
		for (int i = 0; i < starValue; i++) 
		{
			if(i == 0)
			{
				yield return new WaitForSeconds (0.4f);
			}
			else
			{
				yield return new WaitForSeconds (0.2f);
			}
			m_resultStarAni [i].Play (kResultStar);
		}
		yield return null;
	}

	public void StopResultStar()
	{
		for (int i = 0; i < 3; i++) {
			m_resultStarAni [i].enabled = false;
		}
		m_resultStarAni [0].transform.parent.gameObject.SetActive (false);

		// Deactivating this GameObject also halts a star coroutine that is still waiting.
		gameObject.SetActive (false);
	}

	void InitializeCoin(Coin coin)
	{
		coin.gameObject.SetActive (true);
		// Reads the current m_isBossCoinEffect, so coinAni and BossCoinEffect set that flag before
		// popping coins.
		coin.ResetValues (m_isBossCoinEffect);
	}

	Coin CreateCoin()
	{
		GameObject coinObject = GameObject.Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>("Prefabs/Coin"));
		// New coins sit under the CoinEffect root and start inactive until they are handed out.
		coinObject.transform.parent = m_coinEffect;
		coinObject.SetActive (false);
		Coin coin = coinObject.GetComponent<Coin>();
		coin.InitRigidbody ();
		return coin;
	}

	public void SetCoinEffectDisable()
	{
		// Disables each coin in the pool's list, then hides the coin root.
		foreach (var item in m_coinPool.m_objectPoolList) 
		{
			item.Disable();
		}
		m_coinEffect.gameObject.SetActive(false);
	}

	public IEnumerator coinAni()
	{
		m_coinEffect.gameObject.SetActive(true);
		TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxCoinFree, false);
		m_isBossCoinEffect = false;
		// Pops 45 coins; after the 1st, 16th and 31st it pauses a random 0 to 0.199 s, which
		// spreads the burst into three waves.
		for (int i = 0; i < 45; i++)
		{
			m_coinPool.PopObject ();
			if (i % 15 == 0)
				yield return new WaitForSeconds(UnityEngine.Random.Range(0, 200) * 0.001f);
		}
	}

	public void BossCoinEffect(ClawDirection direc = ClawDirection.kInvalid, int coinNum = 0)
	{
		m_coinEffect.gameObject.SetActive(true);
		m_isBossCoinEffect = true;

		// No coins are popped for the default count of 0, but the camera still shakes.
		for (int i = 0; i < coinNum; i++) 
		{
			m_coinPool.PopObject ();
		}
		iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.1f);
	}

	public void SetRichBossEffectActive(bool isActive)
	{
		// Only a real change is applied. When shown, sorting order -9 places the sprite behind
		// renderers at higher orders; hiding puts it back at 0.
		if (m_richBossEffect.gameObject.activeSelf != isActive) 
		{
			if (isActive) 
			{
				m_richBossEffect.sortingOrder = -9;
			}
			else
			{
				m_richBossEffect.sortingOrder = 0;
			}
			m_richBossEffect.gameObject.SetActive (isActive);
		}
	}

	public void PlayShieldEffect()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxShield, false);
		m_BombShieldEffectAni.transform.parent.gameObject.SetActive(true);
		m_BombShieldEffectAni.Play(m_kShieldEffect);
	}

	public void GetBearEffect(OutfitType oType)
	{
		// The numeric value of OutfitType indexes the outfit sprite arrays.
		m_bearBodySpriteRenderer.sprite	= TMonoSingleton<UIManager>.Instance.UIOutfit.OutfitModelBodys[(int)oType];
		m_bearHeadSpriteRenderer.sprite	= TMonoSingleton<UIManager>.Instance.UIOutfit.OutfitModelHeads[(int)oType];
		m_bearEffect.SetActive (true);

		// StartCoroutine below needs an active GameObject, so this component's object is switched
		// on first.
		if (gameObject.activeSelf == false)
			gameObject.SetActive (true);

		// Touch input stays off until the bearBack animation finishes and the callback hides the
		// effect.
		TMonoSingleton<UIManager>.Instance.UITouchDisable (true);
		m_getBearKeyAni.Play(m_kGetBearKeyString);
		m_getBearAni.Play (m_kGetBearString);

		StartCoroutine (STSUtility.PlayAndWaitForAnimation (m_getBearAni, m_kGetBearEndString, () => {
			m_bearEffect.SetActive (false);
			TMonoSingleton<UIManager>.Instance.UITouchDisable (false);
		}));
	}

}
