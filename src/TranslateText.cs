/*
 * Replaces a Text component's string with its translation for the device language, once, in Start.
 * The text already in the component is the lookup key. When no table or entry exists, the text
 * stays unchanged and a warning is logged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TranslateText : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Debug.LogWarning("TranslateText " + Application.systemLanguage);
        Dictionary<string, string> columnTranslations;
        if (TranslateTable.instance.translationTables.TryGetValue(Application.systemLanguage.ToString(), out columnTranslations))
        {
            Debug.LogWarning("Found table for " + Application.systemLanguage);
            Text text = gameObject.GetComponent<Text>();
            if (columnTranslations != null)
            {
                string foundText;
                // The key is the text as set in the scene, so it must match the table's source
                // text exactly, case included.
                if (columnTranslations.TryGetValue(text.text, out foundText))
                {
                    text.text = foundText;
                }
                else
                {
                    Debug.LogWarning("No translation found for text "+text.text);
                }
            }
            else
            {
                Debug.LogWarning("No table found n2 for " + gameObject.GetComponent<Text>().text);
            }
        }
        else
        {
            Debug.LogWarning("No table found for " + gameObject.GetComponent<Text>().text);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
