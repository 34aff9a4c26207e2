/*
 * Shows one of three child logos by device language. Simplified or generic Chinese gets the
 * simplified Chinese logo, traditional Chinese gets the traditional logo, and every other language
 * gets the English logo. Runs once in Start and expects child objects with exactly those three
 * names.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateLogo : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Debug.LogWarning("Device language " + Application.systemLanguage);
        // Matches on the SystemLanguage enum name as a string, so the case labels must equal the
        // enum member names exactly.
        switch (Application.systemLanguage.ToString())
        {
            case "ChineseSimplified":
                gameObject.transform.Find("SimplifiedChineseLogo").gameObject.SetActive(true);
                gameObject.transform.Find("TraditionalChineseLogo").gameObject.SetActive(false);
                gameObject.transform.Find("EnglishLogo").gameObject.SetActive(false);
                break;
            case "ChineseTraditional":
                gameObject.transform.Find("SimplifiedChineseLogo").gameObject.SetActive(false);
                gameObject.transform.Find("TraditionalChineseLogo").gameObject.SetActive(true);
                gameObject.transform.Find("EnglishLogo").gameObject.SetActive(false);
                break;
            // Generic Chinese uses the simplified logo.
            case "Chinese":
                gameObject.transform.Find("SimplifiedChineseLogo").gameObject.SetActive(true);
                gameObject.transform.Find("TraditionalChineseLogo").gameObject.SetActive(false);
                gameObject.transform.Find("EnglishLogo").gameObject.SetActive(false);
                break;

            default:
                gameObject.transform.Find("SimplifiedChineseLogo").gameObject.SetActive(false);
                gameObject.transform.Find("TraditionalChineseLogo").gameObject.SetActive(false);
                gameObject.transform.Find("EnglishLogo").gameObject.SetActive(true);
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
