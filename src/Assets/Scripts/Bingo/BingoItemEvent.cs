/*
 * Forwards parameterless callbacks to the bingo UI, the sound manager and the UIBingoItem on this
 * object's parent, which Awake caches, so the object must sit under one.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class BingoItemEvent : MonoBehaviour
{
	UIBingoItem m_bingoItem;
	// Use this for initialization
	void Awake ()
	{
		m_bingoItem = transform.parent.GetComponent<UIBingoItem>();
	}

	void endGetItemBingo()
	{
		TMonoSingleton<UIManager>.Instance.UiBingo.BingoAniStartCheck();
	}

	void endBingoFocussing()
	{
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxGachaBingo,false);
		m_bingoItem.PlayParticle();
	}

	void endBingoAni()
	{
		m_bingoItem.SetAniEndValues();
	}
}
