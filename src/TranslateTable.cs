/*
 * Holds every translation as language name to source text to translated text, filled on the first
 * access to instance. Init reads the Translations resource, whose rows each start with a language
 * name and whose header row lists the source texts. TranslateFileVertical then adds a second
 * resource laid out the other way, with languages as columns and one source text per row.
 * Translate picks the table for the device language and returns its input unchanged when either
 * lookup misses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TranslateTable : MonoBehaviour {

    /// <summary>
    /// The outer key is a language name as SystemLanguage prints it; the inner key is the source
    /// text.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> translationTables;
    public static TranslateTable translateTable;
    public static TranslateTable instance
    {
        get
        {
            if (!translateTable)
            {
                translateTable = FindObjectOfType(typeof(TranslateTable)) as TranslateTable;

                if (!translateTable)
                    Debug.LogError("There needs to be one active TranslateTable script on a GameObject in your scene.");
                else
                    translateTable.Init();
            }
            return translateTable;
        }
    }


   
   


	// Use this for initialization
	void Init () {
        translationTables= new Dictionary<string, Dictionary<string, string>>();
        TextAsset myTextFile = Resources.Load("Translations") as TextAsset;
        // Every line, the header row included, becomes an entry keyed by its first cell; a
        // repeated first cell or a repeated header makes Add throw.
        string[] lines = myTextFile.text.Split('\n');
        string[] headers = lines[0].Split(';');
        foreach(string line in lines)
        {
            string[] columns = line.Split(';');
            Dictionary<string,string> columnTranslations=new Dictionary<string, string>();
            for (int i=1;i<columns.Length;i++)
            {
                Debug.LogWarning(headers[i] + ">>" + columns[i]);
                columnTranslations.Add(headers[i],columns[i]);
            }            
            translationTables.Add(columns[0],columnTranslations);
        }

        TranslateFileVertical("AchievementTranslations");
    }

    void TranslateFileVertical(string filename)
    {
        TextAsset myTextFile = Resources.Load(filename) as TextAsset;
        string[] lines = myTextFile.text.Split('\n');
        string[] headers = lines[0].Split(';');
        foreach (string line in lines)
        {
            string[] columns = line.Split(';');
            for (int i = 0;i< Mathf.Min(columns.Length,(headers.Length-1));i++)
            {
                Debug.LogWarning(headers[i] + ":" + columns[0] + ">>" + columns[i]);
                // headers[i] must already be a language key created by Init, and a source text may
                // appear only once per language, or the lookup or Add throws.
                translationTables[headers[i]].Add(columns[0],columns[i]);
            }
        }
    }

    public string Translate(string inText)
    {
        string text = inText;
        Dictionary<string, string> columnTranslations;
        // A missing language or a missing text falls through, and inText is returned as given.
        if (translationTables.TryGetValue(Application.systemLanguage.ToString(), out columnTranslations))
        {
            
            if (columnTranslations != null)
            {
                string foundText;
                if (columnTranslations.TryGetValue(inText, out foundText))
                {
                    text = foundText;
                }
            }
        }
       

        return text;
    }
}
