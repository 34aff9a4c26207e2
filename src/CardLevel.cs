/*
 * Drives one card in the level list, bound by setIndex to one entry of
 * SimplePersistent.theSimplePersistent.levels. Only one level is meant to be active at a time:
 * Activate first calls ParentList.DeactivateAll, then marks this level active and tells the
 * GameController to use it. Toggle selects an owned or rented level, or else opens the list's
 * ConfirmLevel panel, whose answer arrives in PayFeedback. Rent shows a rewarded ad and unlocks
 * the level for 80 seconds, and Update runs the countdown and relocks the level when it ends.
 * ParentList and NotAvailablePanel have to be set from outside before Toggle, Rent or Activate is
 * used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CardLevel : MonoBehaviour {

	private List<level> LevelArray;
	/// <summary>
	/// Starts at -1 to mean "not bound yet", so OnEnable skips its refresh until setIndex has run.
	/// </summary>
	private int levelID = -1;
	
	Image img;
	private Text infoText;
	private Text rentText;
	public ScrollableListLevels ParentList { get; set; }
    public GameObject NotAvailablePanel
    {
        get; set;
    }

    private IRewardedAds rewardedAds;
    private ButtonClick buttonClick;


    void Awake()
	{
		img = GetComponent<Image>();
		LevelArray = SimplePersistent.theSimplePersistent.levels;
	}
	
	// Use this for initialization
	void Start () {

        rentText = transform.Find("Rent").transform.Find("Text").gameObject.GetComponent<Text>();
        rewardedAds = MonetizationManager.iRewardedAds;
        buttonClick = GameObject.Find("ClickSoundManager").GetComponent<ButtonClick>();

    }

    /// <summary>
    /// When the card is shown again, an owned level gets its best-score text and state rebuilt from
    /// the current data.
    /// </summary>
    private void OnEnable()
    {
        
        
        if (levelID != -1)
        {
            if (LevelArray[levelID].owned)
            {
                gameObject.transform.Find("Price").gameObject.GetComponent<Text>().text = (TranslateTable.instance.Translate("BEST") + " " + LevelArray[levelID].bestScore.ToString());
                setIndex(levelID);
            }
        }
    }


    /// <summary>
    /// An owned level is unlocked without changing its activated flag, and its saved flag then
    /// picks Activate or Deactivate. Activate also makes the level current in the GameController.
    /// </summary>
    public void setIndex(int inLevelID)
	{
        levelID = inLevelID;
        SetName(TranslateTable.instance.Translate(LevelArray[levelID].displayName));
		
		SetPrice(LevelArray[levelID].price);
		
		if(LevelArray[levelID].owned)
		{
            Unlock(false);
			// show scores
			gameObject.transform.Find("Price").gameObject.GetComponent<Text>().text = (TranslateTable.instance.Translate("BEST")+ " " + LevelArray[levelID].bestScore.ToString());
			
			if(LevelArray[levelID].activated)
				Activate();
			else
				Deactivate();
		}
		else
		{	    
            Lock();
		}
	}
	
	private void SetName(string str)
	{
        gameObject.transform.Find("Title").gameObject.GetComponent<Text>().text = str;
	}
	
	private void SetPrice(int price)
	{	
		gameObject.transform.Find("Price").gameObject.GetComponent<Text>().text = price.ToString();
	}
	
	private void SetIcon(string str)
	{
		Sprite sprite = Resources.Load(str, typeof(Sprite)) as Sprite;
		gameObject.transform.Find("Image").gameObject.GetComponent<Image>().sprite = sprite;
	}
	
	public void Toggle()
	{
		// An owned or rented level is only ever activated here, never switched off, because
		// choosing another level turns this one off through DeactivateAll.
		if(LevelArray[levelID].owned || LevelArray[levelID].renting)
		{
				Activate();
		}
		else
		{
			if (LevelArray[levelID].price <= SimplePersistent.theSimplePersistent.coinBalance && !(LevelArray[levelID].renting))
			{
                // The buy question goes through the list's ConfirmLevel panel, but the "Not enough
                // coins" message goes through its Confirm panel.
                transform.parent.GetComponent<ScrollableListLevels>().confirmPanel.GetComponent<ConfirmLevel>().GetFeedback(PayFeedback, TranslateTable.instance.Translate("Unlock for")+ " " + LevelArray[levelID].price + " "+TranslateTable.instance.Translate("coins"));
			}
			else
			{
                transform.parent.GetComponent<ScrollableListLevels>().notEnoughPanel.GetComponent<Confirm>().GetFeedback(NoOperation, TranslateTable.instance.Translate("Not enough coins"));
			}
		}
	}
	
	public void NoOperation(bool choice)
	{
		
	}

    public void Rent()
    {
        // When no level-rent ad is ready, the not-available panel is shown and nothing changes.
        if (!MonetizationManager.iRewardedAds.IsRewardedAdLevelRentReady())
        {
            NotAvailablePanel.SetActive(true);
            return;
        }

        if (!(LevelArray[levelID].owned))
        {

            // All other levels are switched off first, so the rented level becomes the only active
            // one.
            ParentList.DeactivateAll();

            LevelArray[levelID].rentEndDate = System.DateTime.Now.AddSeconds(80);
            LevelArray[levelID].renting = true;
            LevelArray[levelID].activated = true;

            // set sprites, colors
            gameObject.transform.Find("Lock").gameObject.SetActive(false);
            GameObject.Find("Controller").GetComponent<GameController>().SetLevel(LevelArray[levelID].name);
            
            gameObject.transform.Find("Rent").gameObject.GetComponent<Image>().color = new Color32(42, 139, 0, 255);
            gameObject.transform.Find("Rent").Find("Text").gameObject.SetActive(true);
            SetIcon("Icons/Icon" + LevelArray[levelID].name + "Active");

            Debug.Log(LevelArray[levelID].rentEndDate);
            Debug.Log(System.DateTime.Now);


            rewardedAds.ShowRewardedAdLevelRent(0);
            buttonClick.playClip();
        }
    }


    /// <summary>
    /// ConfirmLevel callback. A "yes" takes the price from the coins, unlocks with activation,
    /// activates the level and updates the coin display.
    /// </summary>
    public void PayFeedback(bool choice)
	{
		if(choice == true)
		{
			SimplePersistent.theSimplePersistent.coinBalance -= LevelArray[levelID].price;
			LevelArray[levelID].owned = true;

            Unlock(true);
            Activate();

            GameObject.Find("Controller").GetComponent<GameController>().UpdateCoinsText();
		}
	}
	
	/// <summary>
	/// Makes this level current in the GameController and switches off all others through
	/// ParentList. Only then is this level marked active, so DeactivateAll cannot clear it.
	/// </summary>
	public void Activate()
	{
		Debug.Log ("Icons/Icon"+LevelArray[levelID].name+"Active");
		GameObject.Find("Controller").GetComponent<GameController>().SetLevel(LevelArray[levelID].name);
		
		ParentList.DeactivateAll();

		LevelArray[levelID].activated = true;
		SetIcon("Icons/Icon"+LevelArray[levelID].name+"Active");
		
		SimplePersistent.theSimplePersistent.Store();
	}
	
	public void Deactivate()
	{
		SetIcon("Icons/Icon"+LevelArray[levelID].name+"Inactive");
		
		LevelArray[levelID].activated = false;
		
		SimplePersistent.theSimplePersistent.Store();
	}
	
	private void Lock()
	{
		SetIcon("Icons/Icon"+LevelArray[levelID].name+"Inactive");
		gameObject.transform.Find("Lock").gameObject.SetActive(true);

        gameObject.transform.Find("Rent").gameObject.SetActive(true);
    }
	
	/// <summary>
	/// doActivate is false when setIndex rebuilds a level from saved data, so its activated flag is
	/// kept. It is true after a purchase.
	/// </summary>
	private void Unlock(bool doActivate)
	{
		LevelArray[levelID].owned = true;
        if (doActivate)
        {
            LevelArray[levelID].activated = true;
        }
		
		SimplePersistent.theSimplePersistent.Store();
		
		gameObject.transform.Find("Lock").gameObject.SetActive(false);

        gameObject.transform.Find("Rent").gameObject.SetActive(false);

        gameObject.transform.Find("Price").gameObject.GetComponent<Text>().text = LevelArray[levelID].bestScore.ToString();
		SimplePersistent.theSimplePersistent.Store();
	}
	
	public void SelectableActivate()
	{
		transform.Find("Button").GetComponent<Button>().interactable = true;
	}
	
	public void SelectableDeactivate()
	{
		transform.Find("Button").GetComponent<Button>().interactable = false;
	}

    // Update is called once per frame
    void Update()
    {
        // Reads LevelArray[levelID], so it relies on setIndex having set a valid index.
        if (LevelArray[levelID].renting)
        {
            // renting is finished
            if (LevelArray[levelID].rentEndDate.CompareTo(System.DateTime.Now) < 0)
            {
                // When the rent ends, the end date is moved 500 hours into the past and the level
                // is relocked and deactivated. The countdown is the same as in the car card: 75
                // seconds left shows "1:15".
                LevelArray[levelID].rentEndDate = System.DateTime.Now.Subtract(new System.TimeSpan(500, 0, 0));
                LevelArray[levelID].renting = false;

                // set sprites, colors
                gameObject.transform.Find("Lock").gameObject.SetActive(true);
                gameObject.transform.Find("Rent").gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                Deactivate();

                rentText.text = "RENT";
                rentText.fontSize = 36;
                gameObject.transform.Find("Rent").Find("Text").gameObject.SetActive(false);
            }
            else
            {
                string str = string.Empty;
                int min = LevelArray[levelID].rentEndDate.Subtract(System.DateTime.Now).Minutes;
                int sec = LevelArray[levelID].rentEndDate.Subtract(System.DateTime.Now).Seconds;
                if(min > 0)
                {
                    str = min.ToString() + ":";
                }

                if(sec>9)
                {
                    str += sec.ToString();
                }
                else
                {
                    str += "0" + sec.ToString();
                }
                rentText.fontSize = 72;
                rentText.text = str;
            }
        }
    }
}
