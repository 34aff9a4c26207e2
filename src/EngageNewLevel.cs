/*
 * On each enable, finds the lowest-index level that is not owned and that the coin balance covers.
 * The panel is shown only if such a level exists and no achievement is active. With 300 coins and
 * unowned levels priced 250 and 500, index of the 250 level is chosen.
 */
using UnityEngine;

public class EngageNewLevel : MonoBehaviour {

	public GameObject panel;

	private int levelIndexToBuy = -1;

	void OnEnable () {
		levelIndexToBuy = -1;
		for (int i=0; i<SimplePersistent.theSimplePersistent.levels.Count; i++){
			if(levelIndexToBuy == -1){
				if(SimplePersistent.theSimplePersistent.levels[i].owned==false){
					if(SimplePersistent.theSimplePersistent.levels[i].price <= SimplePersistent.theSimplePersistent.coinBalance){
						levelIndexToBuy = i;
						break;
					}
				}
			}
		}

		if (levelIndexToBuy != -1){
			if(AchievementController.instance.ActiveAchievement == null){
				panel.SetActive(true);
				return;
			}
		}

		panel.SetActive(false);
	}

	/// <summary>
	/// Relies on OnEnable having found a level. It marks that level owned and the only active
	/// level, takes its price from the coins, saves, makes it the GameController's level and
	/// restarts.
	/// </summary>
	public void Buy(){
		SimplePersistent.theSimplePersistent.levels[levelIndexToBuy].owned = true;
		for(int i=0; i<SimplePersistent.theSimplePersistent.levels.Count; i++){
			SimplePersistent.theSimplePersistent.levels[i].activated = false;
		}
		SimplePersistent.theSimplePersistent.levels[levelIndexToBuy].activated = true;
		SimplePersistent.theSimplePersistent.coinBalance -= SimplePersistent.theSimplePersistent.levels[levelIndexToBuy].price;
		SimplePersistent.theSimplePersistent.Store();
		GameObject.Find("Controller").GetComponent<GameController>().SetLevel(SimplePersistent.theSimplePersistent.levels[levelIndexToBuy].name);
		GameObject.Find("Controller").GetComponent<GameController>().Restart();
	}
}
