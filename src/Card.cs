/*
 * Drives one card in a car list, bound by setIndex to one entry of
 * SimplePersistent.theSimplePersistent.cars, and shows that car's name, price, icon and lock or
 * rent state. Taps go to Toggle, which switches an owned or rented car on or off, or else asks the
 * parent ScrollableList's confirm panel to buy it and gets the answer through PayFeedback. Rent
 * shows a rewarded ad and unlocks the car for 80 seconds; Update counts the time down each frame
 * and relocks the card when it runs out. Every change is written into the shared car entry,
 * updates the car sequence and is saved with Store.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour {

    public GameObject NotAvailablePanel
    {
        get; set;
    }

    /// <summary>
    /// Holds the same list object as SimplePersistent.theSimplePersistent.cars, so setting a flag
    /// here changes the saved data directly.
    /// </summary>
    private List<car> CarArray;
    private int carID;

    Image img;
    private Text infoText;
    private Text rentText;

    private IRewardedAds rewardedAds;
    private ButtonClick buttonClick;

    void Awake()
    {
        img = GetComponent<Image>();
        CarArray = SimplePersistent.theSimplePersistent.cars;
    }

    // Use this for initialization
    void Start()
    {

        // The rent label is looked up once here, and Update writes the countdown or "RENT" into
        // it.
        rentText = transform.Find("Rent").transform.Find("Text").gameObject.GetComponent<Text>();

        rewardedAds = MonetizationManager.iRewardedAds;
        buttonClick = GameObject.Find("ClickSoundManager").GetComponent<ButtonClick>();
    }

    /// <summary>
    /// Must run before the card is used, since Toggle, Rent and Update all read CarArray[carID]. An
    /// owned car hides its price and applies its saved activated flag; any other car gets the lock.
    /// </summary>
    public void setIndex(int inCarID)
    {
        carID = inCarID;
        SetName(TranslateTable.instance.Translate(CarArray[carID].displayName));
        SetPrice(CarArray[carID].price);


        if (CarArray[carID].owned)
        {
            gameObject.transform.Find("Price").gameObject.SetActive(false);
            if (CarArray[carID].activated)
                Activate();
            else
                Deactivate();
        }
        else
        {
            Lock();
        }

        // "CarRed" is activated whatever its flags say, and Toggle and Rent return early for it,
        // so it can never be switched off here.
        if (CarArray[carID].name == "CarRed")
        {
            Activate();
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
        // The sprite is loaded from a Resources path. Callers build it from the car name, so the
        // car "CarRed" loads "Icons/IconCarRedActive" or "Icons/IconCarRedInactive".
        gameObject.transform.Find("Image").gameObject.GetComponent<Image>().sprite = Resources.Load(str, typeof(Sprite)) as Sprite;
    }

    public void Toggle()
    {

        
        if(CarArray[carID].name == "CarRed")
        {
            return;
        }

        // A car that is owned or being rented only flips its activated state, and the parent list
        // is refreshed afterwards.
        if (CarArray[carID].owned || CarArray[carID].renting)
        {
            if (CarArray[carID].activated)
            {
                Deactivate();
            }
            else
            {
                Activate();
            }
            transform.parent.GetComponent<ScrollableList>().Refresh();
        }
        else
        {
            // A car the player cannot afford gets the "Not enough coins" panel, and its callback
            // does nothing.
            if (CarArray[carID].price <= SimplePersistent.theSimplePersistent.coinBalance && !(CarArray[carID].renting))
            {
                transform.parent.GetComponent<ScrollableList>().confirmPanel.GetComponent<Confirm>().GetFeedback(PayFeedback, TranslateTable.instance.Translate("Unlock for") + " " + CarArray[carID].price + " " + TranslateTable.instance.Translate("coins"));
            }
            else
            {
                transform.parent.GetComponent<ScrollableList>().notEnoughPanel.GetComponent<Confirm>().GetFeedback(NoOperation, TranslateTable.instance.Translate("Not enough coins"));
            }
        }
    }

    public void Rent()
    {
        if(CarArray[carID].name == "CarRed")
        {
            return;
        }

        // When no rent ad is ready, the not-available panel is shown and nothing changes.
        // NotAvailablePanel has to be set from outside beforehand.
        if (!MonetizationManager.iRewardedAds.IsRewardedAdCarRentReady())
        {
            NotAvailablePanel.SetActive(true);
            return;
        }

        // Only cars that are not owned can be rented.
        if (!(CarArray[carID].owned))
        {

            // The rent ends 80 seconds after this call. The green rent button and the visible
            // countdown text mark the card as rented until Update sees the end time pass.
            CarArray[carID].rentEndDate = System.DateTime.Now.AddSeconds(80);
            CarArray[carID].renting = true;
            CarArray[carID].activated = true;

            // set sprites, colors
            gameObject.transform.Find("Lock").gameObject.SetActive(false);
            
            gameObject.transform.Find("Rent").gameObject.GetComponent<Image>().color = new Color32(42, 139, 0, 255);
            gameObject.transform.Find("Rent").Find("Text").gameObject.SetActive(true);
            SetIcon("Icons/Icon" + CarArray[carID].name + "Active");

            Debug.Log(CarArray[carID].rentEndDate);
            Debug.Log(System.DateTime.Now);


            rewardedAds.ShowRewardedAdCarRent(0);
            SimplePersistent.theSimplePersistent.carSequenceAdd(CarArray[carID].name);
            SimplePersistent.theSimplePersistent.Store();
            transform.parent.GetComponent<ScrollableList>().Refresh();
            buttonClick.playClip();
        }
    }

    /// <summary>
    /// Confirm panel callback. A "yes" takes the price from the coin balance, unlocks and activates
    /// the car, then updates the coin display.
    /// </summary>
    public void PayFeedback(bool choice)
    {
        if (choice == true)
        {
            SimplePersistent.theSimplePersistent.coinBalance -= CarArray[carID].price;
            CarArray[carID].owned = true;

            Unlock();
            Activate();

            GameObject.Find("Controller").GetComponent<GameController>().UpdateCoinsText();
        }
    }

    public void NoOperation(bool choice)
    {

    }

    private void Activate()
    {
        SetIcon("Icons/Icon" + CarArray[carID].name + "Active");
        // Each time the car is activated it is added to the persisted car sequence and saved.
        // Deactivate removes it again.
        CarArray[carID].activated = true;
        SimplePersistent.theSimplePersistent.carSequenceAdd(CarArray[carID].name);
        SimplePersistent.theSimplePersistent.Store();
    }

    private void Deactivate()
    {
        SetIcon("Icons/Icon" + CarArray[carID].name + "Inactive");
        CarArray[carID].activated = false;
        SimplePersistent.theSimplePersistent.carSequenceRemove(CarArray[carID].name);
        SimplePersistent.theSimplePersistent.Store();
    }

    /// <summary>
    /// Shows the lock overlay and the rent button, which together offer the car for rent.
    /// </summary>
    private void Lock()
    {
        SetIcon("Icons/Icon" + CarArray[carID].name + "Inactive");
        gameObject.transform.Find("Lock").gameObject.SetActive(true); // lock

        gameObject.transform.Find("Rent").gameObject.SetActive(true);
    }

    /// <summary>
    /// Marks the car owned and active, hides the lock, rent button and price, and adds the car to
    /// the sequence. The data is saved after each step, and the list is refreshed at the end.
    /// </summary>
    private void Unlock()
    {
        CarArray[carID].owned = true;
        CarArray[carID].activated = true;
        SimplePersistent.theSimplePersistent.Store();
    
        gameObject.transform.Find("Lock").gameObject.SetActive(false);
    
        gameObject.transform.Find("Rent").gameObject.SetActive(false);

        SetIcon("Icons/Icon" + CarArray[carID].name + "Active");

        SimplePersistent.theSimplePersistent.Store();

        gameObject.transform.Find("Price").gameObject.SetActive(false);

        SimplePersistent.theSimplePersistent.carSequenceAdd(CarArray[carID].name);
        SimplePersistent.theSimplePersistent.Store();

        transform.parent.GetComponent<ScrollableList>().Refresh();
    }

    /// <summary>
    /// Turns the card's child Button on or off, so the card can be blocked while a panel is open.
    /// </summary>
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
        if (CarArray[carID].renting)
        {
            // renting is finished
            if (CarArray[carID].rentEndDate.CompareTo(System.DateTime.Now) < 0)
            {
                // Moves the end date 500 hours into the past, so it stays earlier than now.
                CarArray[carID].rentEndDate = System.DateTime.Now.Subtract(new System.TimeSpan(500, 0, 0));
                CarArray[carID].renting = false;

                // set sprites, colors
                gameObject.transform.Find("Lock").gameObject.SetActive(true);
                gameObject.transform.Find("Rent").gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                Deactivate();

                rentText.text = TranslateTable.instance.Translate("RENT");
                rentText.fontSize = 36;
                gameObject.transform.Find("Rent").Find("Text").gameObject.SetActive(false);

                SimplePersistent.theSimplePersistent.carSequenceRemove(CarArray[carID].name);
                SimplePersistent.theSimplePersistent.Store();
                transform.parent.GetComponent<ScrollableList>().Refresh();
            }
            else
            {
                string str = string.Empty;
                // Minutes and Seconds are the parts of the remaining time, not totals. 75 seconds
                // left gives min 1 and sec 15 and shows "1:15". 8 seconds left gives min 0 and
                // shows "08".
                int min = CarArray[carID].rentEndDate.Subtract(System.DateTime.Now).Minutes;
                int sec = CarArray[carID].rentEndDate.Subtract(System.DateTime.Now).Seconds;
                if (min > 0)
                {
                    str = min.ToString() + ":";
                }

                if (sec > 9)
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
