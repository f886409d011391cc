/*
 * Reads a tab-separated localization table from the Resources asset Config/localization and keeps
 * one language's column as id-to-text entries in TextXmlInfoDict. The constructor fixes the
 * language before loading. loadXml is a separate helper that parses a TextAsset as XML.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class DictionaryText {


    private XmlDocument xmlDoc;
    public Dictionary<string, ReadItemText> TextXmlInfoDict = new Dictionary<string, ReadItemText>();
    Dictionary<string, int> keyLanguage = new Dictionary<string, int>();
    string CurLanguage;
    public DictionaryText(string Language)
    {
        // Maps each language to a column index: English reads column 1 and Vietnam column 2. Any
        // other name throws once a row is read.
        keyLanguage.Add("English",1);
        keyLanguage.Add("Vietnam",2);

        CurLanguage = Language;
        LoadLocalization();
    }

    /// <summary>
    /// Parse errors are logged and the empty document is returned, and the finally block logs
    /// "loaded" even after a failure.
    /// </summary>
    public XmlDocument loadXml(TextAsset xmlFile)
    {
        MemoryStream stream = new MemoryStream(xmlFile.bytes);
        XmlReader reader = XmlReader.Create(stream);
        XmlDocument xmldoc = new XmlDocument();
        try
        {
            xmldoc.Load(reader);
        }
        catch (System.Exception e)
        {
            Debug.Log("Error loading " + xmlFile.name + ":\n" + e);
        }
        finally
        {
            Debug.Log(xmlFile.name + " loaded");
        }
        return xmldoc;
    }

    void LoadLocalization()
    {
        TextAsset bindata= Resources.Load("Config/localization") as TextAsset;

        // Split the entire file text content into lines
        string[] lines = bindata.text.Split('\n');
        foreach (var lineText in lines)
        {
            string[] line = lineText.Split('\t');
            // Rows with fewer than three columns are skipped. A duplicate id makes Add throw
            // ArgumentException.
            if (line.Length >= 2)
            {
                if (line.Length >= 3)
                {
                    ReadItemText recItem = new ReadItemText();
                    recItem.IDText = line[0];
                    recItem.content = line[keyLanguage[CurLanguage]];
                    TextXmlInfoDict.Add(recItem.IDText, recItem);
                }
            }
        }

    }
    

}

public class ReadItemText
{
 
    public string IDText;
    public string content;
}
