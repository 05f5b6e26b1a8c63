using System;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library.Unity;

/// <summary>
/// chara items that prefabs instatiated at UI Bingo
/// </summary>
public class UIBingoItem : MonoBehaviour {

	private Image m_imgBack;
	private Image m_imgItem;
	private Image m_imgGet;
	private int m_itemId;
	private bool m_isGetitem;
	private Animator m_bingoAni;															// animator for get a item
	private const int bingoGetItemNum = 36;												// item bingo's id items
	private GameObject m_particleObject;
	private const string kStrGetGachaAni = "ui_bingo00"; 								
	private const string kStrGetBingoAni = "ui_bingo02"; 								
	private Image m_imgAniItem;																// use at animation only  

	public bool IsGetitem
	{
		get { return m_isGetitem; }
	}


	/// <summary>
	/// when instanate item's contents, call this for initialize
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	public void Initialize(int itemId)
	{
		m_imgBack = transform.Find("ImgBack").GetComponent<Image>();
		m_imgItem = transform.Find("ImgItem").GetComponent<Image>();
		m_imgGet = transform.Find("ImgGet").GetComponent<Image>();
		m_bingoAni = transform.Find("ui_bingo").GetComponent<Animator>();
		m_particleObject = transform.Find("bingo_paticle").gameObject;
		// Image00 is looked up under the animator's object, so m_bingoAni must be assigned first.
		m_imgAniItem = m_bingoAni.transform.Find("Image00").GetComponent<Image>();
		
		m_itemId = itemId;

		// set a item icon
		m_imgItem.sprite = TMonoSingleton<CostumeManager>.Instance.GetItemIconSprite(itemId);
		// The animation image copies the icon so the get animation shows the same item.
		m_imgAniItem.sprite = m_imgItem.sprite;

		// This is set before LoadGetInfo, so an owned item still ends up with ImgGet hidden.
		if (itemId == 49)
			m_imgGet.enabled = true;



		
		// LoadGetInfo relies on the references found above and must not run before Initialize.
		LoadGetInfo();
	}

	public void LoadGetInfo()
	{
		m_isGetitem = TMonoSingleton<UserManager>.Instance.GetItemList.Contains(m_itemId);

		// Owned items show colour and an opaque back; otherwise the icon is greyed and the back
		// fully transparent. Only the owned branch touches ImgGet.
		if (m_isGetitem)
		{
			m_imgItem.material = null;
			m_imgBack.color = new Color(1f, 1f, 1f, 1f);
			m_imgGet.enabled = false;
		}
		else
		{
			m_imgItem.material = TMonoSingleton<CostumeManager>.Instance.GetGreyScaleMaterial();
			m_imgBack.color = new Color(1f, 1f, 1f, 0f);
		}
	}

	/// <summary>
	/// play animation when player get a item
	/// </summary>
	public void PlayGetItemAni()
	{
		// The static icon hides while the animator plays; EndGetItem restores it.
		m_imgItem.gameObject.SetActive(false);
		m_bingoAni.gameObject.SetActive(true);
		m_bingoAni.Play(kStrGetGachaAni);
	}

	/// <summary>
	/// return to origin after animation
	/// </summary>
	public void EndGetItem()
	{
		m_imgItem.gameObject.SetActive(true);
		m_bingoAni.gameObject.SetActive(false);
	}

	/// <summary>
	/// play bingo animation when bingo is complete to swing UI
	/// </summary>
	public void PlayBingoAni()
	{
		m_bingoAni.gameObject.SetActive(true);
		m_bingoAni.Play(kStrGetBingoAni);
	}

	/// <summary>
	/// play particle animaction
	/// </summary>
	public void PlayParticle()
	{
		m_particleObject.SetActive(true);
	}

	/// <summary>
	/// call when animation is ended
	/// </summary>
	public void SetAniEndValues()
	{
		m_particleObject.SetActive(false);
		// Reward fires for ids 1–36 that are multiples of 6 or above 30, and above 36 only for 48.
		// For example, 12 and 33 reward, while 40 and 42 do not.
		if (m_itemId % 6 == 0 || m_itemId > 30)
		{
			if (m_itemId > bingoGetItemNum)
			{
				if (m_itemId == 48)
					TMonoSingleton<UIManager>.Instance.UiBingo.GetRewardItem();
			}
			else
			{
				TMonoSingleton<UIManager>.Instance.UiBingo.GetRewardItem();
			}
		}
	}

	public void OnClickItem()
	{

		// Clicks only move the item panel's scroll while that panel is open.
		if (TMonoSingleton<UIManager>.Instance.UiItemPanel.gameObject.activeSelf)
		{
			 TMonoSingleton<UIManager>.Instance.UiItemPanel.ChangeScrollItem(m_itemId);
		}
	}

	/// <summary>
	/// call when bingo is complete - after animation
	/// </summary>
	public void ResetAniValues()
	{
		m_particleObject.SetActive(false);
		m_bingoAni.gameObject.SetActive(false);
	}

}
