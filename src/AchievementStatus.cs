/*
 * Every frame, writes the active achievement's first three objectives into three labels. A label
 * shows "--" when the achievement or objective is missing, "ok" once completed, and otherwise the
 * unclamped value over the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementStatus : MonoBehaviour {

    public Text text1, text2, text3;

    void UpdateObjective(Text text, int index)
    {
        Achievement a = AchievementController.instance.ActiveAchievement;
        if(a == null || index >= a.Objectives.Count) { text.text = "--"; return; }
        Objective o = a.Objectives[index];
        if(o.Completed) { text.text = "ok"; return; }
        text.text = o.Value + "/" + o.Target;
    }

    void Refresh()
    {
        UpdateObjective(text1, 0);
        UpdateObjective(text2, 1);
        UpdateObjective(text3, 2);
    }

	void Update () {
        Refresh();
	}

}
