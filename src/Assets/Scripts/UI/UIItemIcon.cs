using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library.Unity;

/// <summary>
/// scroll items - only scroller items - - can't find at etc
/// </summary>
public class UIItemIcon : MonoBehaviour {

	Image m_imageIcon;
	int m_itemId;
	bool m_isGetitem;


	/// <summary>
	/// item initialize. call every time when it instantiated
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	public void Initialize(int itemId)
	{
		// Every other member uses m_imageIcon, so Initialize must run first.
		m_imageIcon = GetComponent<Image>();
		m_itemId = itemId;
		m_imageIcon.sprite = TMonoSingleton<CostumeManager>.Instance.GetItemIconSprite(itemId);

		LoadGetInfo();
	}

	public void LoadGetInfo()
	{
		// Ownership is cached here; IsGetItem stays stale until this is called again.
		m_isGetitem = TMonoSingleton<UserManager>.Instance.GetItemList.Contains(m_itemId);
		
		// set it icon and material grey scale or b/w
		if (m_isGetitem)
		{
			m_imageIcon.material = null;
		}
		else
		{
			m_imageIcon.material = TMonoSingleton<CostumeManager>.Instance.GetGreyScaleMaterial();
		}
	}

	public bool IsGetItem()
	{
		return m_isGetitem;
	}

	public Sprite GetSprite()
	{
		return m_imageIcon.sprite;
	}

	public Material GetMaterial()
	{
		return m_imageIcon.material;
	}

	public void SetVisible(bool isVisible)
	{
		// This hides by alpha only; the object stays active, with sprite and material kept.
		m_imageIcon.color = new Color(1, 1, 1, isVisible ? 1 : 0);
	}
}
