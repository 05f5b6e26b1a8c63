/*
 * Combo popup that shows a number as one sprite per digit beside the text, kept inside the camera
 * width, tinted with the text and destroyed with it.
 */
using UnityEngine;
using PelbeLor.Library.Unity;
using PelbeLor.Library;
public class TextEffectCombo : TextEffectComboBase {
	Vector3	m_cameraSize;

	void Awake()
	{
		InitbasicInfo();
		ImgHalfWidth =GetAnimator.transform.Find("combo00").GetComponent<SpriteRenderer>().bounds.extents.x * 0.8f;
		// World position of the screen's top-right corner; its x serves as the width scale for
		// placement.
		m_cameraSize = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth,Camera.main.pixelHeight));
	}
	
	// Update is called once per frame
	void Update ()
	{
		for(int i = 0 ; i < GetNumList.Count ; ++i)
		{
			if(GetNumList[i] != null)
			{
				// Copies the text's current colour to each digit so they fade together.
				GetNumList[i].transform.GetChild(0).GetComponent<SpriteRenderer>().color = GetAnimator.transform.GetChild(0).GetComponent<SpriteRenderer>().color;
			}
		}

		if(IsHit())
		{
			for(int i = 0 ; i < GetNumList.Count ; ++i)
			{
				if(GetNumList[i] != null)
				{
					Destroy(GetNumList[i].gameObject);
				}
			}
			GetNumList.Clear();

			GameManager.Instance.gameWorld.GetEffectCreateBox.RemoveActiveList(gameObject);
			gameObject.SetActive(false);
			return;
		}
	}
	
	public void Initialize(Vector3 _pos,int _activeTextCount , int _number)
	{
		int _digit = GetDigit(_number);

		float	_cameraXSize = m_cameraSize.x/10;

		float _startPos;
		if(_pos.x > 0)
			_startPos = _pos.x  + _digit * _cameraXSize;
		else
		 	_startPos = _pos.x;

		// Clamps the start into view: with m_cameraSize.x at 5, two digits and pos.x at 2, a start
		// of 3 passes the right limit and becomes 5 - 1 - 2.5 = 1.5.
		if(_startPos > (m_cameraSize.x/2) - ImgHalfWidth)
		{
			_startPos = m_cameraSize.x - _digit * _cameraXSize - (_cameraXSize * 5);
			_pos.x = _startPos;					
		}
		else if(_startPos < -(m_cameraSize.x/2) + ImgHalfWidth)
		{
			_startPos = -(m_cameraSize.x/2);
			_pos.x = _startPos;
		}

		Initialize(_pos,_activeTextCount);

		for(int i=0; i < _digit ; ++i)
		{
			int	_num;
			if(i == 0)
				_num = _number % 10;
			else
				_num = (_number % (int)Mathf.Pow(10,i+1))/(int)Mathf.Pow(10,i);

			// The ones digit gets the largest step and sits rightmost, so 472 yields 2, 7 and 4 at
			// steps 3, 2 and 1.
			int _step = _digit - (i);
			GameObject _number3d = CreateNumber(_num,_step,Vector3.one);
			_number3d.transform.SetParent(transform);
			GetNumList.Add(_number3d);
		}
	}
}
