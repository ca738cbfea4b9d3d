/*
 * Fills this TMP text from an XML file in StreamingAssets, chosen by the current language, using
 * the Dialog element whose id attribute equals textID. The lookup rereads the file on every enable
 * and on each language change while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Xml;
using System.IO;

public class TextTranslate : MonoBehaviour
{
    public string textID; // ID textu z XML
   
    private TMP_Text tmp;

    void OnEnable()
    {
        // Subscribed while enabled; a re-enable loads the text of the current language.
        tmp = GetComponent<TMP_Text>();
        LoadText();
        LanguageManager.OnLanguageChanged += LoadText;
    }

    void OnDisable()
    {
        LanguageManager.OnLanguageChanged -= LoadText;
    }
    void LoadText()
    {
        string fileName = LanguageManager.GetLanguage() == 0 ? "text_cz.xml" : "text_en.xml";

        string path = Path.Combine(Application.streamingAssetsPath, fileName);

        if (!File.Exists(path))
        {
            Debug.LogError("XML nenalezen: " + path);
            return;
        }

        XmlDocument doc = new XmlDocument();
        // With no resolver, the document loads without fetching external DTDs or entities.
        doc.XmlResolver = null;
        doc.Load(path);

        XmlNodeList rows = doc.GetElementsByTagName("Dialog");

        // The first matching Dialog wins, and the inner text of its Text child replaces what is
        // displayed.
        foreach (XmlNode node in rows)
        {
            if (node.Attributes["id"].Value == textID)
            {
                tmp.text = node["Text"].InnerText;
                return;
            }
        }

        Debug.LogWarning("Text ID nenalezen: " + textID);
    }

  
}
