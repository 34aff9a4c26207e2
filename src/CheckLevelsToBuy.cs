/*
 * Shows the "Buy" child when at least one level that is not owned costs no more than the current
 * coin balance. Each enable starts a coroutine that checks once a second until the
 * SimplePersistent singleton exists and then checks the levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckLevelsToBuy : MonoBehaviour {

	void OnEnable () {
		StartCoroutine(CheckLevels());
	}

	IEnumerator CheckLevels()
	{
		while(SimplePersistent.theSimplePersistent==null)
		{
			yield return new WaitForSeconds(1);
		}

		bool toBuy = false;

		SimplePersistent.theSimplePersistent.levels.ForEach (delegate(level level) {
			if(!level.owned)
			{
				if(level.price<=SimplePersistent.theSimplePersistent.coinBalance)
				{
					toBuy = true;
				}
			}
		});

		// Hides "Buy" when no level qualifies, for example when every level is owned.
		transform.Find("Buy").gameObject.SetActive(toBuy);

		yield break;
	}
}
