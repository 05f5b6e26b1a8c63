using UnityEngine;

/// <summary>
/// 점수 두 배일 때 점수마다 뜨는 "double" 글자. TextEffect처럼 애니메이션이 끝나면 꺼진다.
/// </summary>
public class DoubleTextEffect : TextEffectBase
{
	private void Awake()
	{
		InitbasicInfo();
	}

	public void Initialize(Vector3 pos)
	{
		Initialize(pos, 0);
	}

	void Update()
	{
		if(IsHit())
		{
			// Turned off rather than destroyed, so the pooled object can be shown again.
			gameObject.SetActive(false);
		}
	}
}
