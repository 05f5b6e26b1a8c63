/*
 * Switches the background between day and night, at random on Awake and on demand. Day and Night
 * walk every child SpriteRenderer, inactive ones included. A renderer whose sprite name has three
 * underscore-separated parts gets the sibling sprite with "day" or "night" as its middle part,
 * found by name in ImgSet. Any other renderer whose GameObject name is one of five keys is tinted
 * from a two-level color table built in Awake. Night also shows the star and moon objects under
 * Sky, and Day hides them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackGround : MonoBehaviour
{
    /// <summary>
    /// Pool of alternate sprites searched by exact name; it must hold every day and night variant
    /// the renderers may switch to.
    /// </summary>
    public Sprite[] ImgSet;
    /// <summary>
    /// Gathered once in Awake with inactive children included, so renderers under hidden objects
    /// such as the stars are switched too.
    /// </summary>
    SpriteRenderer[] m_spriteRenderSet;
    const string m_dayString = "day";
    const string m_nightString = "night";

    GameObject m_stars;
    GameObject m_moon;

    /// <summary>
    /// The outer key is the hash of a renderer's GameObject name and the inner key the hash of
    /// "day" or "night"; lookups hash the same strings, so matching is by string hash.
    /// </summary>
    Dictionary<int, Dictionary<int, Color>> m_colorSet;

    void Awake()
    {
        m_spriteRenderSet = GetComponentsInChildren<SpriteRenderer>(true);
        Transform sky = transform.Find("Sky");
        m_stars = sky.Find("Stars").gameObject;
        m_moon = sky.Find("Moon").gameObject;

        // Each channel is a byte value divided by 255 to fit Unity's 0–1 color range, and alpha is
        // 1.
        Color groundDayColor = new Color(0, (float)0x73 / (float)0xff, (float)0x6a / (float)0xff, 1);
        Color groundNightColor = new Color((float)0x02 / (float)0xff, (float)0x5f / (float)0xff, (float)0x4a / (float)0xff, 1);

        Color skyDayColor = new Color (0, (float)0xA9 / (float)0xff, (float)0x9F / (float)0xff,1);
        Color skyNightColor = new Color (0, (float)0x38 / (float)0xff, (float)0x44 / (float)0xff,1);

        Color CloudDayColor = new Color (0x80/(float)0xff, (float)0xD4 / (float)0xff, (float)0xCF / (float)0xff,1);
        Color CloudNightColor = new Color ((float)0x4d / (float)0xff, (float)0x74/ (float)0xff, (float)0x7C/ (float)0xff,1);

        Color Cloud01DayColor = new Color ((float)0x4d / (float)0xff, (float)0xC3 / (float)0xff, (float)0xBc / (float)0xff,1);
        Color Cloud01NightColor = new Color ((float)0x33 / (float)0xff, (float)0x60 / (float)0xff, (float)0x69 / (float)0xff,1);

        Color WaterDayColor = new Color (0,(float)0xa3/(float)0xff,(float)0x92/(float)0xff,1);
        Color WaterNightColor = new Color(0,(float)0x79/(float)0xff,(float)0xac/(float)0xff,1);
        
        string Ground = "Ground";
        string Sky = "Sky";
        string Cloud00 = "Cloud00";
        string Cloud01 = "Cloud01";
        string Water = "Water";

        Dictionary<int, Color> groundColorDic = new Dictionary<int, Color>();
        groundColorDic.Add(m_dayString.GetHashCode(), groundDayColor);
        groundColorDic.Add(m_nightString.GetHashCode(), groundNightColor);

        Dictionary<int, Color> skyColorDic = new Dictionary<int, Color>();
        skyColorDic.Add(m_dayString.GetHashCode(), skyDayColor);
        skyColorDic.Add(m_nightString.GetHashCode(), skyNightColor);

        Dictionary<int, Color> cloudColorDic = new Dictionary<int, Color>();
        cloudColorDic.Add(m_dayString.GetHashCode(), CloudDayColor);
        cloudColorDic.Add(m_nightString.GetHashCode(), CloudNightColor);

        Dictionary<int, Color> cloud01ColorDic = new Dictionary<int, Color>();
        cloud01ColorDic.Add(m_dayString.GetHashCode(), Cloud01DayColor);
        cloud01ColorDic.Add(m_nightString.GetHashCode(), Cloud01NightColor);

        Dictionary<int, Color> waterColorDic = new Dictionary<int, Color>();
        waterColorDic.Add(m_dayString.GetHashCode(), WaterDayColor);
        waterColorDic.Add(m_nightString.GetHashCode(), WaterNightColor);

        m_colorSet = new Dictionary<int, Dictionary<int, Color>>();
        m_colorSet.Add(Ground.GetHashCode(),groundColorDic);
        m_colorSet.Add(Sky.GetHashCode(),skyColorDic);
        m_colorSet.Add(Cloud00.GetHashCode(), cloudColorDic);
        m_colorSet.Add(Cloud01.GetHashCode(), cloud01ColorDic);
        m_colorSet.Add(Water.GetHashCode(), waterColorDic);

        // Random.Range with int arguments returns 0 to 99, so 50 of the 100 values pick Day, an
        // even split.
        if(Random.Range(0,100) <50)
        {
            Day();
        }
        else
        {
            Night();
        }
    }

    public void Day()
    {   
        for (int i =0; i<m_spriteRenderSet.Length; i++)
        {
            // Exactly three parts marks a swappable sprite: "x_night_2" splits into
            // ["x","night","2"] and Day rebuilds "x_day_2". Names with any other part count fall
            // to the tint branch.
            string[] name = m_spriteRenderSet[i].sprite.name.Split('_');   
            if (name.Length == 3)
            {
                // Sprites already in the wanted phase are skipped, which avoids a linear search
                // through ImgSet.
                if (!name[1].Equals(m_dayString))
                {
                    string newSpriteName = name[0] +"_"+ m_dayString +"_"+ name[2];
                    // findImg returns null when no ImgSet entry has the rebuilt name, and that
                    // null is assigned as the sprite.
                    m_spriteRenderSet[i].sprite = findImg(newSpriteName);
                }
            }
            else
            {
                // The tint branch keys on the GameObject's name, not on the sprite name used
                // above.
                int nameHash = m_spriteRenderSet[i].name.GetHashCode();
                if (m_colorSet.ContainsKey(nameHash))
                {
                    m_spriteRenderSet[i].color = m_colorSet[nameHash][m_dayString.GetHashCode()];
                }
            }
        } 

        m_stars.SetActive(false);
        m_moon.SetActive(false);
    }

    public void Night()
    {
        for(int i =0;i< m_spriteRenderSet.Length;i++)
        {
            string[] name = m_spriteRenderSet[i].sprite.name.Split('_');  

            if (name.Length == 3)
            {
                if (!name[1].Equals(m_nightString))
                {
                    string newSpriteName = name[0] + "_" + m_nightString + "_" + name[2];
                    m_spriteRenderSet[i].sprite = findImg(newSpriteName);
                }
            }
            else
            {       
                int nameHash = m_spriteRenderSet[i].name.GetHashCode();
                if (m_colorSet.ContainsKey(nameHash))
                {
                    m_spriteRenderSet[i].color = m_colorSet[nameHash][m_nightString.GetHashCode()];
                }
            }
        }

        m_stars.SetActive(true);
        m_moon.SetActive(true);
    }

    /// <summary>
    /// Linear scan that returns the first ImgSet entry whose name equals the argument exactly, or
    /// null when none does.
    /// </summary>
    Sprite findImg(string name)
    {
        Sprite newSprite = null;
        for (int i = 0; i<ImgSet.Length;i++)
        {
            if(name.Equals(ImgSet[i].name))
            {
                newSprite = ImgSet[i];
                break;
            }
        }
        return newSprite;
    }
}
