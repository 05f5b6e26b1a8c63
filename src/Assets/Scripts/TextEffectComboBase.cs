/*
 * Base for number popups: it builds one sprite object per digit from NumSet, places each to the
 * right of the text, and tracks them so they can be destroyed later.
 */
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library.Unity;

public class TextEffectComboBase : TextEffectBase {

	/// <summary>
	/// Indexed by digit value, so it needs entries for 0 to 9.
	/// </summary>
	public Sprite[]	NumSet;
	float 			m_imgHalfWidth;
	List<GameObject>	m_numList;
	#region Data
	public float ImgHalfWidth
	{
		get{
			return m_imgHalfWidth;
		}
		set{
			m_imgHalfWidth = value;
		}
	}

	public List<GameObject>		GetNumList
	{
		get{
			return m_numList;
		}
	}
	#endregion

	public override void InitbasicInfo()
	{
		base.InitbasicInfo();
		m_numList = new List<GameObject>();
	}

	/// <summary>
	/// Counts decimal digits: 0 gives 1 and 472 gives 3.
	/// </summary>
	public int GetDigit(int _number)
	{
		int _digit = 1;
		int temp = _number / 10;
		while(temp !=0)
		{
			temp /=10;
			_digit++;
		}
		return _digit;
	}

	public GameObject CreateNumber(int _num, int _digit, Vector3 scaleVec3)
	{
		GameObject _parent 	= new GameObject();
		GameObject _empty   = new GameObject();

		SpriteRenderer _renderer = _empty.AddComponent<SpriteRenderer>();
		_renderer.sprite = NumSet[_num];
		_renderer.sortingOrder = 50;
		
		// Shares the text's animator controller so the digits animate with it.
		Animator _animator = _empty.AddComponent<Animator>();
		_animator.runtimeAnimatorController = GetAnimator.runtimeAnimatorController;

		_empty.transform.localScale = scaleVec3;
		_parent.transform.localScale = scaleVec3;

		Vector3 _pos = transform.position;
		// The offset is ImgHalfWidth plus step full sprite widths: step 2 with extents 0.2 and
		// scale 1 gives 0.8 past the half-width.
		_pos.x += m_imgHalfWidth +(_digit) * NumSet[_num].bounds.extents.x * 2 * scaleVec3.x;

		_parent.transform.position = _pos;
		_empty.transform.SetParent(_parent.transform);
		return _parent;
	}

	public void Disable()
	{
		for(int i =m_numList.Count-1; i >=0 ; --i)
		{
			Destroy(m_numList[i].gameObject);
		}
		this.gameObject.SetActive(false);		
	}
}
