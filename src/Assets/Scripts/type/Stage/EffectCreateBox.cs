/*
 * Pre-creates pooled visual effects as children of this object and pops them on request. load
 * builds one ObjectPool per effect kind, one frame apart; each pool gets a create callback that
 * instantiates the prefab hidden under this transform and an initialize callback that runs on pop.
 * Because the initialize callbacks read fields instead of arguments, callers store shared values
 * first (effect position, combo count, boss score and gold) and then pop. Text and combo effects
 * are recorded in m_activeTextList, and its count at pop time is passed to the effect;
 * AllObjectDisable hides every pooled object and clears that list. Initialize must run before a
 * text effect pops, and Load before any pop.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library;
using System;

public class EffectCreateBox : MonoBehaviour ,IPreloadable
{
	public GameObject SmashEffectNomalSet;

	public GameObject SmashEffectPerfectSet;

	public GameObject PerfectEffectSet;

	public GameObject TimeIncreaseEffectSet;

	public GameObject TimeDecreaseEffectSet;

	public GameObject ComboEffectSet;

	public GameObject BossScorePlusSet;

	public GameObject BossGoldPlusSet;

	public GameObject DeadBombSet;

	public GameObject DoubleTextSet;

	ObjectPool<SmashEffect> m_smashEffectNomalPool;

	ObjectPool<SmashEffect> m_smashEffectPerfectPool;

	ObjectPool<TextEffect> m_textPerfectEffectPool;

	ObjectPool<TextEffectCombo> m_textComboEffectPool;

	ObjectPool<BossCatchEffectScore> m_bossScorePlusPool;

	ObjectPool<BossCatchEffectGold> m_bossGoldPlusPool;

	ObjectPool<DeadBomb> m_deadBombPool;

	ObjectPool<DoubleTextEffect> m_doubleTextPool;

	/// <summary>
	/// GameObjects of text and combo effects popped since the last clear; an effect can drop itself
	/// through RemoveActiveList.
	/// </summary>
	List<GameObject> m_activeTextList;

	/// <summary>
	/// Read by the smash, perfect-text, combo and double-text initializers; set it before popping
	/// those.
	/// </summary>
	Vector3 m_effectPosition;

	Vector3 m_fixEffectPosition;

	/// <summary>
	/// Read by InitializeTextComboEffect; PopTextComboEffect stores it just before popping.
	/// </summary>
	int m_comboCount;
	/// <summary>
	/// Read by InitializeBossPlusScore and InitializeBossPlusGold; PopBossCatch sets both values
	/// before popping either pool.
	/// </summary>
	int m_bossAddScore;
	int m_bossAddGold;

	public void Initialize ()
	{
		m_activeTextList = new List<GameObject> ();
	}

	public void Load (System.Action callback)
	{
		StartCoroutine (load (callback));
	}

	System.Collections.IEnumerator load (System.Action callback)
	{
		m_smashEffectNomalPool = new ObjectPool<SmashEffect> (4, CreateSmashEffectNomal, InitializeSmashEffect);
		// Yielding after each pool spreads the instantiation over frames; the callback fires only
		// after all eight pools exist.
		yield return null;

		m_smashEffectPerfectPool = new ObjectPool<SmashEffect> (2, CreateSmashEffectPerfect, InitializeSmashEffect);
		yield return null;

		m_textPerfectEffectPool = new ObjectPool<TextEffect> (1, CreateTextPerfectEffect, InitializeTextEffect);
		yield return null;

		m_textComboEffectPool = new ObjectPool<TextEffectCombo> (6, CreateTextComboEffect, InitializeTextComboEffect);
		yield return null;

		m_bossScorePlusPool = new ObjectPool<BossCatchEffectScore> (1, CreateBossPlusScore, InitializeBossPlusScore);
		yield return null;

		m_bossGoldPlusPool = new ObjectPool<BossCatchEffectGold> (1, CreateBossPlusGold, InitializeBossPlusGold);
		yield return null;

		m_deadBombPool = new ObjectPool<DeadBomb> (1, CreateDeadBomb, InitializeDeadBomb);
		yield return null;

		m_doubleTextPool = new ObjectPool<DoubleTextEffect> (3, CreateDoubleText, InitializeDoubleText);
		yield return null;

		callback ();
	}

	public void PopSmashEffectNomal ()
	{
		m_smashEffectNomalPool.PopObject ();
	}

	public void PopEffectPerfect ()
	{
		// A perfect hit pops both a smash burst and the perfect text at the same stored position.
		m_smashEffectPerfectPool.PopObject ();
		m_textPerfectEffectPool.PopObject ();
	}

	public void PopTextComboEffect(int number)
	{
		m_comboCount = number;

		m_textComboEffectPool.PopObject();
	}

	public void SetEffectPosition (Vector3 _pos)
	{
		m_effectPosition = _pos;
	}

	public void SetFixEffectPosition (Vector3 fixPos)
	{
		m_fixEffectPosition = fixPos;
	}


	public void PopBossCatch (int _score, int _gold)
	{
		m_bossAddScore = _score;
		m_bossAddGold = _gold;
		m_bossScorePlusPool.PopObject ();
		m_bossGoldPlusPool.PopObject ();
	}

	public void PopDeadBomb ()
	{
		m_deadBombPool.PopObject ();
	}

	public void PopDoubleText ()
	{
		m_doubleTextPool.PopObject ();
	}

	public bool IsDeadBombActive ()
	{
		// Returns true as soon as any dead-bomb object is active, and false when none is active or
		// the pool list is empty.
		for (int i = 0; i < m_deadBombPool.m_objectPoolList.Count; i++) {
			if (m_deadBombPool.m_objectPoolList [i].gameObject.activeSelf) {
				return true;
			}
		}
		return false;
	}

	public void AllObjectDisable()
	{
		// Smash, perfect-text, double-text and dead-bomb objects are only deactivated, while combo
		// and boss-catch effects go through their own Disable.
		foreach (SmashEffect smashNomal in m_smashEffectNomalPool.m_objectPoolList) {
			smashNomal.gameObject.SetActive (false);
		}

		foreach (SmashEffect smashPerfect in m_smashEffectPerfectPool.m_objectPoolList) {
			smashPerfect.gameObject.SetActive (false);
		}

		foreach (TextEffect textPerfect in m_textPerfectEffectPool.m_objectPoolList) {
			textPerfect.gameObject.SetActive (false);
		}

		foreach (TextEffectCombo textComboEffect in m_textComboEffectPool.m_objectPoolList) {
			textComboEffect.Disable ();
		}

		foreach (BossCatchEffectScore bossScorePlus in m_bossScorePlusPool.m_objectPoolList) {
			bossScorePlus.Disable ();
		}

		foreach (BossCatchEffectGold bossGoldPlus in m_bossGoldPlusPool.m_objectPoolList) {
			bossGoldPlus.Disable ();
		}

		foreach (DoubleTextEffect doubleText in m_doubleTextPool.m_objectPoolList) {
			doubleText.gameObject.SetActive (false);
		}

		foreach(DeadBomb deadBomb in m_deadBombPool.m_objectPoolList){
			deadBomb.gameObject.SetActive (false);
		}

		m_activeTextList.Clear ();
	}

	public void RemoveActiveList (GameObject _gameObject)
	{
		// Objects not in the list are ignored, so removing twice is harmless.
		if (!m_activeTextList.Contains (_gameObject)) {
			return;
		}
		m_activeTextList.Remove (_gameObject);
	}


	#region mthods

	SmashEffect CreateSmashEffectNomal ()
	{
		GameObject _ob = Instantiate (SmashEffectNomalSet) as GameObject;
		_ob.transform.SetParent (transform);
		// Created hidden; the pool's initialize callback activates it when popped.
		_ob.SetActive (false);
		return _ob.GetComponent<SmashEffect> ();
	}

	SmashEffect CreateSmashEffectPerfect ()
	{
		GameObject _ob = Instantiate (SmashEffectPerfectSet) as GameObject;
		_ob.transform.SetParent (transform);
		_ob.SetActive (false);
		return _ob.GetComponent<SmashEffect> ();
	}

	void InitializeSmashEffect (SmashEffect smashEffect)
	{
		smashEffect.gameObject.SetActive (true);
		smashEffect.Initialize (m_effectPosition);
	}

	TextEffect CreateTextPerfectEffect ()
	{
		GameObject _ob = Instantiate (PerfectEffectSet) as GameObject;
		_ob.transform.SetParent (transform);
		_ob.SetActive (false);
		return _ob.GetComponent<TextEffect> ();
	}

	TextEffect CreateTextTimeIncreaseEffect ()
	{
		GameObject _ob = Instantiate (TimeIncreaseEffectSet) as GameObject;
		_ob.transform.SetParent (transform);
		_ob.SetActive (false);
		return _ob.GetComponent<TextEffect> ();
	}

	TextEffect CreateTextTimeDecreaseEffect ()
	{
		GameObject _ob = Instantiate (TimeDecreaseEffectSet) as GameObject;
		_ob.transform.SetParent (transform);
		_ob.SetActive (false);
		return _ob.GetComponent<TextEffect> ();
	}

	void InitializeTextEffect (TextEffect textEffect)
	{
		// Added before Initialize, so the first text popped after a clear receives 1, a second one
		// still in the list receives 2, and so on.
		m_activeTextList.Add (textEffect.gameObject);
		textEffect.gameObject.SetActive (true);
		textEffect.Initialize (m_effectPosition, m_activeTextList.Count);
	}

	TextEffectCombo CreateTextComboEffect ()
	{
		GameObject _ob = Instantiate (ComboEffectSet) as GameObject;
		_ob.transform.SetParent (transform);
		_ob.SetActive (false);
		return _ob.GetComponent<TextEffectCombo> ();
	}

	void InitializeTextComboEffect (TextEffectCombo textEffect)
	{
		m_activeTextList.Add (textEffect.gameObject);
		textEffect.gameObject.SetActive (true);
		// Receives the same list count as plain text effects, plus the combo number stored by
		// PopTextComboEffect.
		textEffect.Initialize (m_effectPosition, m_activeTextList.Count, m_comboCount);
	}

	BossCatchEffectScore CreateBossPlusScore ()
	{
		GameObject _ob = Instantiate (BossScorePlusSet) as GameObject;
		_ob.transform.SetParent (transform);
		_ob.SetActive (false);
		return _ob.GetComponent<BossCatchEffectScore> ();
	}

	void InitializeBossPlusScore (BossCatchEffectScore bossPlus)
	{
		bossPlus.gameObject.SetActive (true);
		bossPlus.Initialize (m_bossAddScore,false);
	}

	BossCatchEffectGold CreateBossPlusGold ()
	{
		GameObject _ob = Instantiate (BossGoldPlusSet) as GameObject;
		_ob.transform.SetParent (transform);
		_ob.SetActive (false);
		return _ob.GetComponent<BossCatchEffectGold> ();
	}

	void InitializeBossPlusGold (BossCatchEffectGold bossGold)
	{
		bossGold.gameObject.SetActive (true);
		bossGold.Initialize (m_bossAddGold,false);
	}

	DeadBomb CreateDeadBomb ()
	{
		GameObject _ob = Instantiate (DeadBombSet) as GameObject;
		_ob.transform.SetParent (transform);
		_ob.SetActive (false);
		return _ob.GetComponent<DeadBomb> ();
	}

	void InitializeDeadBomb (DeadBomb deadBomb)
	{
		deadBomb.gameObject.SetActive (true);
		deadBomb.Initialize ();
	}

	DoubleTextEffect CreateDoubleText ()
	{
		GameObject _ob = Instantiate (DoubleTextSet) as GameObject;
		_ob.transform.SetParent (transform);
		_ob.SetActive (false);
		return _ob.GetComponent<DoubleTextEffect> ();

	}

	void InitializeDoubleText (DoubleTextEffect doubleText)
	{
		doubleText.gameObject.SetActive (true);
		doubleText.Initialize (m_effectPosition);
	}

	#endregion
}
