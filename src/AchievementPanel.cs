/*
 * Shows the active achievement's objectives in three fixed UI slots and pays its coin reward.
 * Check fills the slots and runs on enable. When the achievement is achieved, AppearFinished pays
 * and stores the reward, calls the controller's Check(false) and sets the Animator's isCompleted
 * flag. CompletedFinished redraws the slots and then clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : MonoBehaviour
{
    /// <summary>
    /// Parallel arrays indexed 0 to 2, so each needs at least three elements.
    /// </summary>
    public Text[] texts;
    public GameObject[] panels;
    public GameObject[] ticks;
    public Text missionText;
    public Text bonusText;

    public GameController gameController;

    void Check()
    {
        Achievement a = AchievementController.instance.ActiveAchievement;
        // With no active achievement, every slot is hidden and the bonus line shows the completion
        // message.
        if (a == null)
        {
            bonusText.text = TranslateTable.instance.Translate("all missions completed! come back later or try next level");
            for (int i = 0; i < 3; i++)
            {
                missionText.text = TranslateTable.instance.Translate("mission").ToUpper();
                panels[i].SetActive(false);
                texts[i].text = "no objective";
                ticks[i].SetActive(false);
            }
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            if (i < a.Objectives.Count)
            {
                // Progress is clamped to the target and forced to it once completed, so a value of
                // 7 against a target of 5 shows 5/5.
                var value = a.Objectives[i].Completed ? a.Objectives[i].Target : Mathf.Min(a.Objectives[i].Value, a.Objectives[i].Target);
                panels[i].SetActive(true);
                string translatedText = TranslateTable.instance.Translate(a.Objectives[i].Description);
                // A {0} placeholder in the translated description receives the target.
                translatedText = string.Format(translatedText, a.Objectives[i].Target);
                texts[i].text = translatedText + " : " + value + "/" + a.Objectives[i].Target;
                ticks[i].SetActive(a.Objectives[i].Completed);
                missionText.text = TranslateTable.instance.Translate("mission").ToUpper() + " " + (AchievementController.instance.AchievementIndex + 1);
                // Reward is 2 × (index + 1) × (level + 1), so mission index 1 on level 2 gives 12
                // coins, the same sum AppearFinished pays.
                bonusText.text = (2 * (AchievementController.instance.AchievementIndex + 1) * (AchievementController.instance.Level + 1)).ToString() + " " + TranslateTable.instance.Translate("COINS");
            }
            else
            {
                panels[i].SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        Check();
    }

    public void AppearFinished()
    {
        Achievement a = AchievementController.instance.ActiveAchievement;
        if (a != null && a.IsAchieved)
        {
            SimplePersistent.theSimplePersistent.coinBalance += 2 * (AchievementController.instance.AchievementIndex + 1) * (AchievementController.instance.Level + 1);
            SimplePersistent.theSimplePersistent.Store();

            gameController.UpdateCoinsText();

            AchievementController.instance.Check(false);

            GetComponent<Animator>().SetBool("isCompleted", true);
        }
        // Controller state is stored even when nothing was achieved.
        AchievementController.instance.Store();
    }

    public void CompletedFinished()
    {
        Check();
        GetComponent<Animator>().SetBool("isCompleted", false);
    }

}
