/*
 * Drives the gacha presentation. Initialize looks up the gacha animator, the fx, item and particle
 * children, and the world character's animator, and must run before the other methods.
 * PlayInsertAni shows the world and the character and resets the state. Once something (for
 * example GachaEvent) sets the state, playEventAni acts on it: in the tap state it reveals the won
 * item's icon and plays the open animations, and in the get-item state it hides the effects and
 * opens the bingo board. CloseGacha hides the gacha, the world and the character again.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class GachaAniController : MonoBehaviour
{
	Animator m_gachaAni;
	GameObject m_gachaFx;
	GameObject m_gachaItem;
	GameObject m_gachaParticle;
	GachaState m_gachaState;

	GameWorld m_gameWorld;
	Animator m_characterAni;
	SpriteRenderer m_itemSprite;

	// Use this for initialization
	public void Initialize()
	{

		m_gachaAni = transform.Find ("gacha").GetComponent<Animator>();
		m_gachaFx = transform.Find ("gacha_fx").gameObject;
		m_gachaItem = transform.Find ("gacha_item").gameObject;
		// Child names must match exactly, including the "gacha_paticle" spelling.
		m_gachaParticle = transform.Find ("gacha_paticle").gameObject;
		m_gameWorld = TMonoSingleton<GameManager>.Instance.gameWorld;
		m_itemSprite = m_gachaItem.transform.Find ("item_icon00").GetComponent<SpriteRenderer> ();
		// Relies on the world having a "Character/Character" child with an Animator.
		m_characterAni = m_gameWorld.transform.Find ("Character/Character").GetComponent<Animator> ();
	}

	const string m_kStrGachaIdle = "gacha03";
	const string m_kStrTap = "gacha02";
	const string m_kStrCharInsert = "GachaBearInsert";
	const string m_kStrCharOpen = "cha_gacha_open";

	public void PlayInsertAni()
	{
		m_gameWorld.gameObject.SetActive (true);
		m_characterAni.transform.parent.gameObject.SetActive (true);
		m_characterAni.gameObject.SetActive (true);
		m_characterAni.Play (m_kStrCharInsert);

		// kInvalid makes playEventAni do nothing until a tap or get-item state is set.
		m_gachaState = GachaState.kInvalid;
		
		m_gachaAni.gameObject.SetActive (true);
	}

	public void PlayReGachaAni()
	{
		m_gachaAni.Play (m_kStrTap);
		// The shuffle sound started here is stopped in playEventAni's tap branch.
		TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxGachaShuffle, true);
		m_gachaState = GachaState.kTap;
	}

	public void SetGachaState(GachaState state)
	{
		m_gachaState = state;
	}

	public void playEventAni()
	{
		// States other than kTap and kGetItem fall through and do nothing.
		switch (m_gachaState) 
		{
		case GachaState.kTap:
			TMonoSingleton<SoundManager>.Instance.StopSound (SoundType.kFxGachaShuffle);
			m_itemSprite.sprite =TMonoSingleton<CostumeManager>.Instance.GetItemIconSprite (TMonoSingleton<GachaManager>.Instance.CurrentGachaId);
			m_gachaAni.Play (m_kStrGachaIdle);
			m_gachaFx.SetActive (true);
			m_characterAni.Play (m_kStrCharOpen);
			TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxPlayerSwipe);
			break;

		case GachaState.kGetItem:
			SetGachaAniEndValues ();
			TMonoSingleton<UIManager>.Instance.UiGacha.OpenGetItemBingoBoard ();
			break;
		}
	}

	public void PlayItemAni()
	{
		m_gachaParticle.SetActive (true);
		m_gachaItem.SetActive (true);
	}
	public void SetGachaAniEndValues()
	{
		m_gachaFx.SetActive (false);
		m_gachaItem.SetActive (false);
		m_gachaParticle.SetActive (false);
	}

	public void CloseGacha()
	{
		m_gachaAni.gameObject.SetActive (false);
		m_gameWorld.gameObject.SetActive (false);
		m_gameWorld.character.gameObject.SetActive (false);
	}

	public void PlayGetRewardItem(int rewardItemId)
	{
		// Shows the icon for the given reward id, not for GachaManager's current gacha id.
		m_itemSprite.sprite =  TMonoSingleton<CostumeManager>.Instance.GetItemIconSprite (rewardItemId);
		m_gachaFx.SetActive (true);
	}


	public void PlayBuyGacha()
	{
		m_itemSprite.sprite =  TMonoSingleton<CostumeManager>.Instance.GetItemIconSprite (TMonoSingleton<GachaManager>.Instance.CurrentGachaId);
		m_gachaFx.SetActive (true);
	}
}
