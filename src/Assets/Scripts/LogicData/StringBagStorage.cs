/*
 * Keeps the localized UI strings and chooses the font to draw them with. The constructor maps each
 * supported language to a string plist and a font. It picks a language from the saved preference
 * or else from the system language, loads the English plist once as a base copy, and then switches
 * to the chosen language. Strings are stored under the hash of their key, so GetString and GetFont
 * hash the caller's key the same way. ChangeLanguage reloads the bag and saves the choice, and the
 * next construction reads that choice first.
 */
using System;
using System.Collections.Generic;
using PelbeLor.Library;
using PelbeLor.Library.Data;
using PelbeLor.Library.Unity;
using UnityEngine;


public class StringBagStorage : LogicDataStorageBase
{
	/// <summary>
	/// Each language added below gets an entry in both maps, and every language except English
	/// shares the same font.
	/// </summary>
	private Dictionary<SupportLanguage, String> m_plistFileName;
	private Dictionary<SupportLanguage, String> m_fontFileName;
	private Dictionary<int, String> m_stringBag;
	/// <summary>
	/// m_baseBag keeps the English strings for the object's whole life, while m_stringBag is
	/// replaced each time a language is loaded.
	/// </summary>
	private Dictionary<int, String> m_baseBag;
	private readonly SupportLanguage m_baseLanguage;
	private SupportLanguage m_currentLanguage;
	const string m_kLanguageString = "StringBagLanguage";
	private String m_path;
	
	public StringBagStorage(string path)
	{
		m_path = path;
		
		m_baseLanguage = SupportLanguage.kEnglish;
		m_plistFileName = new Dictionary<SupportLanguage, string>();
		m_fontFileName = new Dictionary<SupportLanguage, string>();

        // Setup Language Font
		m_plistFileName.Add(SupportLanguage.kEnglish, "StringBag_en");
        m_fontFileName.Add(SupportLanguage.kEnglish, "Font/TitanOne-Regular");

        m_plistFileName.Add(SupportLanguage.kKorean, "StringBag_kr");
        m_fontFileName.Add(SupportLanguage.kKorean, "Font/GODOB");

        m_plistFileName.Add(SupportLanguage.kChineseCn, "StringBag_cn");
        m_fontFileName.Add(SupportLanguage.kChineseCn, "Font/GODOB");

        m_plistFileName.Add(SupportLanguage.kChineseTw, "StringBag_tw");
        m_fontFileName.Add(SupportLanguage.kChineseTw, "Font/GODOB");

        m_plistFileName.Add(SupportLanguage.kJapanese, "StringBag_jp");
        m_fontFileName.Add(SupportLanguage.kJapanese, "Font/GODOB");

        m_plistFileName.Add(SupportLanguage.kFrench, "StringBag_fr");
        m_fontFileName.Add(SupportLanguage.kFrench, "Font/GODOB");

        m_plistFileName.Add(SupportLanguage.kSpanish, "StringBag_es");
        m_fontFileName.Add(SupportLanguage.kSpanish, "Font/GODOB");

        m_plistFileName.Add(SupportLanguage.kPortuguese, "StringBag_pt");
        m_fontFileName.Add(SupportLanguage.kPortuguese, "Font/GODOB");

        // A saved preference wins over the system language, and a system language not listed below
        // falls back to English.
        var language = m_baseLanguage;
		if (PlayerPrefs.HasKey(m_kLanguageString))
		{
            language = (SupportLanguage)PlayerPrefs.GetInt(m_kLanguageString);
        }
		else 
		{
			switch (Application.systemLanguage)
			{
			case SystemLanguage.English:
                language = SupportLanguage.kEnglish;
                break;
			case SystemLanguage.Korean:
                language = SupportLanguage.kKorean;
                break;
			case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                language = SupportLanguage.kChineseCn;
                break;
			case SystemLanguage.ChineseTraditional:
                language = SupportLanguage.kChineseTw;
                break;
			case SystemLanguage.Japanese:
                language = SupportLanguage.kJapanese;
                break;
			case SystemLanguage.French:
                language = SupportLanguage.kFrench;
                break;
			case SystemLanguage.Spanish:
                language = SupportLanguage.kSpanish;
                break;
			case SystemLanguage.Portuguese:
                language = SupportLanguage.kPortuguese;
                break;
			default:
                language = SupportLanguage.kEnglish;
                break;
            }
		}
		
		// English is loaded first and copied so that GetFont can later compare the current
		// language's text against it. ChangeLanguage then loads the chosen bag, which may be
		// English again.
		Load (m_path + m_plistFileName[m_baseLanguage]);
		m_baseBag = new Dictionary<int, string>(m_stringBag);	// copy
		
		ChangeLanguage(language);
	}
	
	public override void Load (PList plist)
	{
		m_stringBag = new Dictionary<int, String>();
		foreach (var item in plist)
		{
			// Keys are stored only by their string hash, so two keys with the same hash make Add
			// throw ArgumentException.
			m_stringBag.Add(item.Key.GetHashCode(), (string)item.Value);
		}
	}
	
	public String GetString(String key)
	{
		int hash = key.GetHashCode();
		if (m_stringBag.ContainsKey(hash) == false)
		{
			return "String Bag Key Not Found";
		}
		
		var originString = m_stringBag[hash];
		// The plist writes line breaks as a backslash followed by n, and these become real
		// newlines here. A missing key returns the fixed placeholder text instead of throwing.
		var parsedString = originString.Replace("\\n", "\n");
		return parsedString;
	}
	
	public string GetString(String key, string item)
	{
		// The looked-up text serves as the format string and item fills {0}. A missing key yields
		// the placeholder, which has no {0} and so comes back unchanged.
		return string.Format(GetString(key), item);
	}
	
	public SupportLanguage GetLanguage()
	{
		return m_currentLanguage;
	}
	
	public void ChangeLanguage(SupportLanguage language)
	{
		m_currentLanguage = language;
		
		// A language with no plist entry loads the English bag but is still stored as current and
		// saved.
		if (m_plistFileName.ContainsKey(language))
		{
			Load (m_path + m_plistFileName[language]);
        }
		else 
		{
			Load (m_path + m_plistFileName[m_baseLanguage]);
        }
		
		PlayerPrefs.SetInt(m_kLanguageString, (int)language);
	}
	
	public Font GetFont(String key)
	{
		int hash = key.GetHashCode();
		// When the current text equals the English text for the key, the English font is used; for
		// example, a Korean entry left in English gets TitanOne instead of GODOB. Otherwise the
		// current language's font is loaded, which also happens when the key is in neither bag.
		if (m_baseBag.ContainsKey(hash) && m_stringBag.ContainsKey(hash) && m_baseBag[hash] == m_stringBag[hash])
		{
			return TMonoSingleton<ResourceManager>.Instance.Load<Font>(m_fontFileName[m_baseLanguage]);
		}
		else 
		{
            return TMonoSingleton<ResourceManager>.Instance.Load<Font>(m_fontFileName[m_currentLanguage]);
        }
	}
}
