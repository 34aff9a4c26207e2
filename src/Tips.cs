/*
 * Shows the next translated tip for a level, cycling through that level's tips.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour {

    [Serializable]
    public class LevelTips
    {
        public string[] tips;            
    }

    int tipIndex;
    public LevelTips[] levelTips;
    public Text text;

	/// <summary>
	/// Returns false when the level has no tips. The one tipIndex is shared by all levels, so with
	/// 3 tips a fourth call shows the first again.
	/// </summary>
	public bool NextTip (int level) {
        if(level>=levelTips.Length||levelTips[level]==null||levelTips[level].tips.Length==0)
        {
            return false;
        }
        string[] t=levelTips[level].tips;

        text.text = TranslateTable.instance.Translate(t[tipIndex%t.Length]);
        tipIndex++;
        return true;
    }
	
}
