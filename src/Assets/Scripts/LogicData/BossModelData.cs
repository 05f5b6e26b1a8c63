/*
 * Turns one boss-model entry of a parsed plist into a BossModelData. Scalar fields are read by
 * key, and each of the four string lists is built as a new list from the matching plist array, so
 * none of them shares a list with the plist.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class BossModelData
{
    public int Model;
    public int Coin;
    public int CoinProb;
    public int CoinMin;
    public int CoinMax;
    public List<string> HatList;
    public List<string> GlassesList;
    public List<string> AccList;
    public List<string> BossSpeechList;
    public int FaceSpriteId;
    public string Name;

    public static BossModelData LoadFromPlist(PList plist)
    {
        BossModelData newData = new BossModelData();

        newData.Coin = (int)plist["coin"];
        newData.CoinProb = (int)plist["coinProb"];
        newData.CoinMin = (int)plist["coinMin"];
        newData.CoinMax = (int)plist["coinMax"];
        newData.FaceSpriteId = (int)plist["face"];
        newData.Model = (int)plist["model"];
        newData.Name = (string)plist["name"];

        newData.HatList = new List<string>();
        // The foreach casts each array element to string, so an element of another type throws
        // InvalidCastException. An empty array gives an empty list rather than null. The three
        // loops below follow the same rules.
        foreach(string objectName in (List<object>)plist["hat"])
        {
            newData.HatList.Add(objectName);
        }

        newData.GlassesList = new List<string>();
        foreach(string objectName in (List<object>)plist["glasses"])
        {
            newData.GlassesList.Add(objectName);
        }

        newData.AccList = new List<string>();
        foreach(string objectName in (List<object>)plist["acc"])
        {
            newData.AccList.Add(objectName);
        }

        newData.BossSpeechList = new List<string>();
        foreach(string objectName in (List<object>)plist["bossSpeech"])
        {
            newData.BossSpeechList.Add(objectName);
        }

        return newData;
    }
}
