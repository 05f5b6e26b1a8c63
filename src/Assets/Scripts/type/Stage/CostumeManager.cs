/*
 * Keeps the player's costume and outfit state in a singleton. Initialize reads the owned-outfit
 * flags and the current outfit from PlayerPrefs. Load runs after GameManager's world exists: it
 * picks up the character, loads the grayscale material, and applies the user's current item. Item
 * sprites and icons are loaded by path from the costume data's file name, and ChangeCostume keeps
 * the data, the character's sprite and the user's saved item id in step. An outfit counts as owned
 * when a PlayerPrefs key named after its enum value exists; the stored value does not matter.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class CostumeManager : TMonoSingleton<CostumeManager> ,IPreloadable
{
	//Cahcacter
	CostumeData m_currentItemData;

	public CostumeData CurrentCostumeData {
		get {
			return m_currentItemData;
		}
	}

	Character m_character;

	List<Sprite> m_costumeItemSpriteList;

	List<Sprite> m_costumeItemIconSpriteList;

	Material m_grayScaleMaterial;

	/// <summary>
	/// PlayerPrefs key that stores the current outfit type as an int.
	/// </summary>
	const string m_kCurrentOutfit = "CurrentOutfit";
	OutfitType m_currentOutfitType;

	public OutfitType CurrentOutfitType {
		get {
			return m_currentOutfitType;
		}
	}

	List<bool> m_getOutfitList;

	public List<bool> GetOutfitList {
		get {
			return m_getOutfitList;
		}
	}

	public const int kModelMax = 9;

	public override void Initialize ()
	{
		InitOutfitList ();
		if (PlayerPrefs.HasKey (m_kCurrentOutfit)) {
			m_currentOutfitType = (OutfitType)PlayerPrefs.GetInt (m_kCurrentOutfit);
		} else {
			// First run: Invaild becomes current and is recorded as owned, and the 0 written here
			// is what later runs read back as the outfit type.
			m_currentOutfitType = OutfitType.Invaild;
			PlayerPrefs.SetInt (m_kCurrentOutfit, 0);
			SetOutfitList (OutfitType.Invaild);
		}
	}

	public void Load (System.Action callback)
	{
		StartCoroutine (load (callback));
	}

	System.Collections.IEnumerator load (System.Action callback)
	{
		m_character = GameManager.Instance.gameWorld.character;
		m_costumeItemSpriteList = new List<Sprite> ();
		m_costumeItemIconSpriteList = new List<Sprite> ();
		m_grayScaleMaterial = ResourceManager.Instance.Load<Material> ("Material/GrayScale");
		// Waits one frame after the material load before applying the costume and firing the
		// callback.
		yield return null;
		ChangeCostume (UserManager.Instance.GetCurrentItemId);
		callback ();
	}

	public void LoadItemResources (int itemId)
	{
		string _resourceName = TMonoSingleton<DataManager>.Instance.costumeDataStorage.CostumeDataPack [itemId].itemFileName;
		m_costumeItemSpriteList.Add (ResourceManager.Instance.Load<Sprite> ("item/" + _resourceName));
		// The icon path uses the last two characters of the file name; a name ending in "07" loads
		// "item_icon/item_icon07", and a name shorter than two characters makes Substring throw.
		m_costumeItemIconSpriteList.Add (ResourceManager.Instance.Load<Sprite> ("item_icon/item_icon" + _resourceName.Substring (_resourceName.Length - 2, 2)));
	}

	public void ChangeCostume (int costumeNumber)
	{
		m_currentItemData = TMonoSingleton<DataManager>.Instance.costumeDataStorage.CostumeDataPack [costumeNumber];
		m_character.SetCharacterItem (GetItemSprite (costumeNumber));
		// Keeps the user's saved item id in step with the costume just applied.
		UserManager.Instance.SetCurrentItemId (costumeNumber);
	}

	public Sprite GetItemSprite (int itemId)
	{
		string _resourceName = TMonoSingleton<DataManager>.Instance.costumeDataStorage.CostumeDataPack [itemId].itemFileName;
		return ResourceManager.Instance.Load<Sprite> ("item/" + _resourceName);
	}

	public Sprite GetItemIconSprite (int itemId)
	{
		string _resourceName = TMonoSingleton<DataManager>.Instance.costumeDataStorage.CostumeDataPack [itemId].itemFileName;
		return ResourceManager.Instance.Load<Sprite> ("item_icon/item_icon" + _resourceName.Substring (_resourceName.Length - 2, 2));
	}

	public Material GetGreyScaleMaterial ()
	{
		return m_grayScaleMaterial;
	}

	public void ChangeCurrentOutfit (OutfitType oType)
	{
		m_currentOutfitType = oType;
		// CurrentOutfitType is read back right after the assignment, so the model is set to oType.
		TMonoSingleton<GameManager>.Instance.gameWorld.character.SetCharacterModel (TMonoSingleton<CostumeManager>.Instance.CurrentOutfitType);
		PlayerPrefs.SetInt (m_kCurrentOutfit, (int)oType);
	}

	public void SetOutfitList (OutfitType oType)
	{
		// Indexing by the enum's int value matches the order InitOutfitList builds only when the
		// values run 0, 1, 2, … without gaps.
		m_getOutfitList [(int)oType] = true;
		// Only the key's presence is checked later, so 0 serves purely as a marker.
		PlayerPrefs.SetInt (oType.ToString (), 0);
	}

	public void InitOutfitList ()
	{
		// Must run before SetOutfitList or GetOutfitList are used; it rebuilds the list from
		// scratch with one flag per enum value.
		m_getOutfitList = new List<bool> ();
		foreach (OutfitType oType in System.Enum.GetValues(typeof(OutfitType))) {
			m_getOutfitList.Add (PlayerPrefs.HasKey (oType.ToString ()));
		}
	}

	public int GetBearCount ()
	{
		int returnValue = 0;
		// Counts owned outfits, including Invaild once the first run has marked it.
		foreach (bool getOutfit in m_getOutfitList) {
			if (getOutfit) {
				returnValue++;
			}
		}
		return returnValue;
	}
}
