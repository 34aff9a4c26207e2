/*
 * Drives the first-play hints. It pauses play and shows a tap hint when one of the first four cars
 * reaches a set side of the junction, and it briefly labels the first points and coins pickups.
 * GameLaunch is called for each launched car and GameActivatePowerUp for each pickup. Update
 * checks the current car's position every frame and otherwise keeps the panel over the pickup for
 * 300 frames. Shown hints are recorded in SimplePersistent's doneTutos so they do not show again,
 * and GameReset clears the per-game counters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

    public GameObject tutorialPanel;
    public GameObject hand;
    public GameObject tutoText;
    /// <summary>
    /// Number of cars launched this game; it selects which hint Update checks.
    /// </summary>
    int carCount = 0;
    GameObject currentCar;
    GameObject powerUp;
    /// <summary>
    /// Frames left during which the panel stays over the pickup.
    /// </summary>
    int framesLeft;
    // Use this for initialization
    void Start () {
		
	}

    public void GameLaunch(GameObject car)
    {
        currentCar = car;
        carCount++;
        // Undoes the pause that Update applies while a tap hint is shown.
        Time.timeScale = 1f;
        if (carCount <= 5)
        {
            hand.SetActive(false);
            tutoText.SetActive(false);
        }
        // From the eighth car on, marks LaunchCar1 up to the previous car as done: at car 8 that
        // is LaunchCar1 to LaunchCar7, so hints 1 to 4 never show again.
        if(carCount>7)
        {
            for (int i=1;i<carCount;i++)
            {
                if (!SimplePersistent.theSimplePersistent.doneTutos.Contains("LaunchCar" + i))
                {
                    SimplePersistent.theSimplePersistent.doneTutos.Add("LaunchCar" + i, "done");
                }
            }
        }
    }

    public void GameActivatePowerUp(GameObject powerUp)
    {
        if (!SimplePersistent.theSimplePersistent.doneTutos.Contains(powerUp.tag))
        {
            this.powerUp = powerUp;
            framesLeft = 300;
            if (powerUp.tag == "Points")
            {
                tutorialPanel.SetActive(true);
                tutorialPanel.transform.Find("Text").GetComponent<Text>().text = "PICK UP\n POINTS";
                SimplePersistent.theSimplePersistent.doneTutos.Add(powerUp.tag, true);

            }
            if (powerUp.tag == "Coins")
            {
                SimplePersistent.theSimplePersistent.doneTutos.Add(powerUp.tag, true);
                tutoText.SetActive(true);
                tutoText.transform.Find("TutoSubTexts").gameObject.SetActive(false);
                tutoText.GetComponent<Text>().text = TranslateTable.instance.Translate("COLLECT COINS");

            }
        }
    }

    public void GameReset()
    {
        tutorialPanel.SetActive(false);
        carCount = 0;
        powerUp = null;
    }

    public void GameStart()
    {

    }

    // Update is called once per frame
    void Update () {
        if (carCount <= 4 && currentCar!=null)
        {
            if (!SimplePersistent.theSimplePersistent.doneTutos.Contains("LaunchCar" + carCount))
            {
                // Car 1 triggers once past x = 0, car 2 below z = 0, car 3 above z = 0 and car 4
                // below x = 0; the hint then keeps time frozen until the next GameLaunch.
                if ((carCount == 1 && currentCar.activeSelf && currentCar.transform.position.x> 0) ||
                    (carCount == 2 && currentCar.activeSelf && currentCar.transform.position.z <0) ||
                    (carCount == 3 && currentCar.activeSelf && currentCar.transform.position.z > 0) ||
                    (carCount == 4 && currentCar.activeSelf && currentCar.transform.position.x < 0))
                {
                    Time.timeScale = 0f;
                    hand.SetActive(true);
                    tutoText.SetActive(true);
                    tutoText.GetComponent<Text>().text = TranslateTable.instance.Translate("TAP TO CROSS");

                }
            }
        }
        else if(framesLeft>0 &&powerUp!=null)
        {
            // Counts frames, not seconds: framesLeft starts at 300, and the panel tracks the pickup
            // 8 units plus half the panel's height above it.
            framesLeft-=1;
            tutorialPanel.transform.position = new Vector3(powerUp.transform.position.x,powerUp.transform.position.y+ 8+(tutorialPanel.GetComponent<RectTransform>().rect.height*0.5f), powerUp.transform.position.z);
            if(framesLeft <= 0)
            {
                tutoText.SetActive(false);
                powerUp = null;
            }
        }
    }

    public void Stop()
    {
        currentCar = null;
        tutoText.SetActive(false);
        hand.SetActive(false);
        tutorialPanel.SetActive(false);
    }
}
