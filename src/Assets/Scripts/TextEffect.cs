using UnityEngine;
using PelbeLor.Library.Unity;
public class TextEffect : TextEffectBase {

	// Use this for initialization
	private void Awake()
	{
		InitbasicInfo();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// When the animation has played through, hide the effect and drop it from the active list
		// so the pool can reuse it.
		if(IsHit())
		{
			gameObject.SetActive(false);
			GameManager.Instance.gameWorld.GetEffectCreateBox.RemoveActiveList(gameObject);
		}

	}
}
