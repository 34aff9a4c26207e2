/*
 * Holds references to best-score and coin-balance Text fields; its Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneHUDManager : MonoBehaviour {
	
	public Text bestScoreText;
	public Text coinBalanceText;

	public void Update () {
	}

	
}
