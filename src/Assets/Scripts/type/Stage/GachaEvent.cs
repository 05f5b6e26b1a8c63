/*
 * Private parameterless handlers that step the gacha sequence: start the tap phase with the
 * shuffle sound, finish the item reveal, and show the item after the bomb.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class GachaEvent : MonoBehaviour {
	void startTapEvent () {
		TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxGachaShuffle, true);
		TMonoSingleton<UIManager>.Instance.UiGacha.TouchButtonEnable ();
		// Setting kTap here makes the next playEventAni reveal the item.
		TMonoSingleton<GachaManager>.Instance.AniController.SetGachaState (GachaState.kTap);
	}


	void getItemEndEvent() {
		TMonoSingleton<UIManager>.Instance.UiGacha.TouchButtonEnable ();
		TMonoSingleton<GachaManager>.Instance.AniController.SetGachaState (GachaState.kGetItem);
		TMonoSingleton<UIManager>.Instance.UiGacha.GetItemCountTime ();
		// The won item is also equipped, and through ChangeCostume it is saved as the user's
		// current item id.
		TMonoSingleton<CostumeManager>.Instance.ChangeCostume (TMonoSingleton<GachaManager>.Instance.CurrentGachaId);
	}

	void endBombEvent() {
		TMonoSingleton<GachaManager>.Instance.AniController.PlayItemAni ();
		TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxGachaPick);
	}

}
