/*
 * Base for the table storages. Load(string) fetches a TextAsset through ResourceManager, parses
 * its bytes as a plist and passes the result to the subclass's Load(PList).
 */
using System.IO;
using System.Xml;
using PelbeLor.Library;
using PelbeLor.Library.Data;
using PelbeLor.Library.Unity;
using UnityEngine;

public abstract class LogicDataStorageBase : ILogicDataStorage
{
    public void Load(string path)
    {
        TextAsset asset = TMonoSingleton<ResourceManager>.Instance.Load<TextAsset>(path);

        MemoryStream ms = new MemoryStream(asset.bytes);
        // Setting ProhibitDtd to false lets the reader accept the plist's DOCTYPE, and with
        // XmlResolver set to null no external DTD is fetched.
        XmlReaderSettings xmlReaderSetting = new XmlReaderSettings() { ProhibitDtd = false, XmlResolver = null };
        Load(new PList(XmlReader.Create(ms, xmlReaderSetting)));
    }

    abstract public void Load(PList plist);
}
