/*
 * Runs a boss-stage tapping round: the child sprites of this object become PointObject slots, some
 * are shown as numbered targets and some as red ones, and the numbered ones must be tapped in
 * ascending order. Initialize must run first. SetActive(true) shuffles the slots, reads the counts
 * for the current boss, fills the active list and resets the expected id; SetActive(false) hides
 * every slot and empties that list. OnClicked matches the tapped object's name against the active
 * list and switches the current boss's state: a red or out-of-order tap sends it to attack, and
 * clearing the last numbered target sends it to attack-miss with the parent marked clear. The
 * tutorial's two-hands step overrides both the layout and the order check.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

public class Point : MonoBehaviour
{

	public GameObject Bomb;
	public Sprite[] NumSet;

	/// <summary>
	/// Its IsClear flag is set false at each round start and on every failed tap, and set true only
	/// when all numbered targets are cleared.
	/// </summary>
	Character m_parent;
	/// <summary>
	/// Filled in child order by Initialize, then reordered in place by shuffle, so after a shuffle
	/// index i is not necessarily child i.
	/// </summary>
	PointObject[] m_pointList;

	public PointObject[] PointList {
		get {
			return m_pointList;
		}
	}

	/// <summary>
	/// Targets of the current round; numbered entries are removed as they are hit, while red
	/// entries stay until SetActive(false) clears the list.
	/// </summary>
	List<ActivePoint> m_pointActiveList;

	/// <summary>
	/// Id of the numbered target that must be tapped next; starts at 0 and advances by one on each
	/// correct tap.
	/// </summary>
	int m_currentPointId;

	public int CurrentPointId {
		get {
			return m_currentPointId;
		}
	}

	/// <summary>
	/// Number of red targets this round; once the active list shrinks to this count, only red
	/// entries remain.
	/// </summary>
	int m_redCount;

	#region public Method

	public void Initialize (Character _parent)
	{
		m_parent = _parent;

		//Transform拾い
		m_pointList = new PointObject[transform.childCount];
		for (int i = 0; i < m_pointList.Length; i++) {
			// Children must be named "0", "1", … up to childCount-1 and carry a SpriteRenderer; if
			// a name is missing, Find returns null and the GetComponent call throws.
			SpriteRenderer pointRenderer = transform.Find (i.ToString ()).GetComponent<SpriteRenderer> ();
			m_pointList [i] = new PointObject (pointRenderer);
		}
		m_pointActiveList = new List<ActivePoint> ();
		gameObject.SetActive (false);
		for (int i = 0; i < m_pointList.Length; i++) {
			m_pointList [i].SetActive (false);
		}
	}

	public void SetActive (bool _isAct)
	{
		gameObject.SetActive (_isAct);
		if (!_isAct) {
			for (int i = 0; i < m_pointList.Length; i++) {
				m_pointList [i].SetActive (false);
			}
			m_pointActiveList.Clear ();
		} else {
			// Shuffle runs before popPoint so that the leading slots, which popPoint fills, fall
			// on random children.
			shuffle ();
			int _id = TMonoSingleton<GameManager>.Instance.GetBossID (); 
			// _count plus the red count must not exceed the number of slots, and _count must not
			// exceed NumSet's length, because popPoint indexes both directly.
			int _count = TMonoSingleton<DataManager>.Instance.bossDataStorage.GetPointCount (_id);
			m_redCount = TMonoSingleton<DataManager>.Instance.bossDataStorage.GetRedPointCount (_id);

			popPoint (_count, m_redCount, _isAct);
			// Reset after popPoint, so that the first correct tap must be the target with id 0.
			m_currentPointId = 0;
			m_parent.IsClear = false;
		}
	}

	public void OnClicked (string name)
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxBossNumber);
			
		// Walks backwards, and every branch returns after the first name match, so at most one
		// entry is removed per tap.
		for (int i = m_pointActiveList.Count - 1; i >= 0; i--) {
			try {

				if (m_pointActiveList [i].GetObjectName ().Equals (name)) {
					// The red check comes first, so a red target fails regardless of its id.
					if (m_pointActiveList [i].IsRed) {
						//crash
						m_parent.IsClear = false;
						TMonoSingleton<GameManager>.Instance.GetCurrentBoss ().StateController.ChangeState (BossState.kAttack);
						return;
					} else if (m_pointActiveList [i].ID != m_currentPointId) {

						// In the tutorial's two-hands attack-avoid step, an out-of-order tap is
						// ignored instead of counting as a miss.
						if (TMonoSingleton<TutorialManager>.Instance.CurrentTutorialState == TutorialState.kBoss) {
							TutorialBoss _boss = (TutorialBoss)TMonoSingleton<TutorialManager>.Instance.TutorialStage [TutorialState.kBoss];
							if (_boss.GetTutorialBossState == TutorialBossState.kTryTwoHandsAttackAvoide) {
								return;
							}
						}
							
						//miss
						m_parent.IsClear = false;
						TMonoSingleton<GameManager>.Instance.GetCurrentBoss ().StateController.ChangeState (BossState.kAttack);
						return;
					} else {
						//ok
						m_pointActiveList [i].Disable ();
						m_pointActiveList.Remove (m_pointActiveList [i]);
						m_currentPointId++;
						// Example: 3 numbered and 2 red targets give 5 entries; after the third
						// correct tap 2 remain, which equals m_redCount, so the round is cleared.
						if (m_pointActiveList.Count == m_redCount) {
							m_parent.IsClear = true;
							TMonoSingleton<GameManager>.Instance.GetCurrentBoss ().StateController.ChangeState (BossState.kAttackMiss);
						}
							
						return;
					}
				}	
			} catch (System.ArgumentOutOfRangeException) { 
				
			}
		}
		#endregion
	}

	public bool IsAct ()
	{
		return gameObject.activeSelf;
	}

	void popPoint (int _count, int _redCount, bool _isAct)
	{
		if (TMonoSingleton<TutorialManager>.Instance.CurrentTutorialState == TutorialState.kBoss) {
			TutorialBoss _boss = (TutorialBoss)TMonoSingleton<TutorialManager>.Instance.TutorialStage [TutorialState.kBoss];
			if (_boss.GetTutorialBossState == TutorialBossState.kTryTwoHandsAttackAvoide) {
				// Tutorial layout: slot 6 shows NumSet[0] with id 0 and slot 2 shows NumSet[1]
				// with id 1, so tapping slot 6 then slot 2 clears the round. shuffle skips this
				// state, so both indices refer to unshuffled children, and the object needs at
				// least seven of them.
				m_pointList [6].SetActive (_isAct);
				m_pointList [6].GuideSetActive (_isAct);
				m_pointList [6].PointSpriteRenderer.sprite = NumSet [0];
				m_pointActiveList.Add (new ActivePoint (m_pointList [6], !_isAct, 0));
				m_pointList [2].SetActive (_isAct);
				m_pointList [2].GuideSetActive (_isAct);
				m_pointList [2].PointSpriteRenderer.sprite = NumSet [1];
				m_pointActiveList.Add (new ActivePoint (m_pointList [2], !_isAct, 1));
				return;
			}
		}

		// Numbered targets take the first _count slots, with sprite NumSet[i] and id i; with
		// _isAct true, IsRed is false and the guide is shown.
		for (int i = 0; i < _count; i++) {
			m_pointList [i].SetActive (_isAct);
			m_pointList [i].GuideSetActive (_isAct);
			m_pointList [i].PointSpriteRenderer.sprite = NumSet [i];
			m_pointActiveList.Add (new ActivePoint (m_pointList [i], !_isAct, i));
		}
		// Red targets take the next _redCount slots with the guide hidden, which through
		// GuideSetActive shows the bomb and disables the sprite renderer. Their ids continue from
		// _count.
		for (int i = _count; i < _count + _redCount; i++) {
			m_pointList [i].SetActive (_isAct);
			m_pointList [i].GuideSetActive (!_isAct);
			m_pointActiveList.Add (new ActivePoint (m_pointList [i], _isAct, i));
		}
	}

	//Listシャッフル
	void shuffle ()
	{
		if (TMonoSingleton<TutorialManager>.Instance.CurrentTutorialState == TutorialState.kBoss) {
			TutorialBoss _boss = (TutorialBoss)TMonoSingleton<TutorialManager>.Instance.TutorialStage [TutorialState.kBoss];
			if (_boss.GetTutorialBossState == TutorialBossState.kTryTwoHandsAttackAvoide) {
				return;
			}
		}

		// Each of the 50 passes swaps slot 0 with a random slot (the integer Random.Range excludes
		// its upper bound), which may be slot 0 itself.
		int _shuffleNum = 50;
		for (int i = 0; i < _shuffleNum; i++) {
			int _random = Random.Range (0, m_pointList.Length);
			PointObject _ob = m_pointList [_random];
			m_pointList [_random] = m_pointList [0];
			m_pointList [0] = _ob;
		}
	}
		
}

/// <summary>
/// Wraps one slot's sprite together with its "Guide" and "Bomb" children; the constructor needs
/// both children to exist.
/// </summary>
public class PointObject
{
	public SpriteRenderer PointSpriteRenderer;
	public GameObject Guide;
	public GameObject BombGameObject;
	
	public PointObject (SpriteRenderer _pointSpriteRenderer)
	{
		PointSpriteRenderer = _pointSpriteRenderer;
		Guide = PointSpriteRenderer.transform.Find ("Guide").gameObject;
		BombGameObject = PointSpriteRenderer.transform.Find ("Bomb").gameObject;
	}
	
	public void SetActive (bool _isAct)
	{
		PointSpriteRenderer.gameObject.SetActive (_isAct);
	}

	public void GuideSetActive (bool _isAct)
	{
		// The guide and the sprite renderer follow _isAct while the bomb takes the opposite value,
		// so a slot shows either the numbered look or the bomb look.
		Guide.SetActive (_isAct);
		BombGameObject.SetActive (!_isAct);
		PointSpriteRenderer.enabled = _isAct;
	}
}

/// <summary>
/// One target in the current round: its slot, whether tapping it fails the round, and the order id
/// it must match.
/// </summary>
public class ActivePoint
{
	public PointObject Point;
	public bool IsRed;
	public int ID;

	public ActivePoint (PointObject _point, bool _isRed, int _id)
	{
		this.Point = _point;
		this.IsRed = _isRed;
		ID = _id;
	}

	public string GetObjectName ()
	{
		// OnClicked compares this GameObject name with the tapped name, so slot names must be
		// unique.
		return Point.PointSpriteRenderer.gameObject.name;
	}

	public void Disable ()
	{
		// Only hides the slot; the guide and bomb children keep whatever GuideSetActive last set.
		Point.SetActive (false); 
	}
}
