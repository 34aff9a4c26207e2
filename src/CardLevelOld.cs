/*
 * Runs one level card of the older level list. It marks state with image tints, green for the
 * active level and grey for a locked or inactive one, instead of swapping icons. Activate also
 * writes the level's description into the scene object "LevelInfoText". Only owned levels become
 * current, and they then switch the others off through ParentList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardLevelOld : MonoBehaviour {

	private List<level> levelArray;
	private int levelId;
	
	Image img;
	private Text infoText;
	public ScrollableListLevelsOld ParentList { get; set; }
	
	void Awake()
	{
		img = GetComponent<Image>();
		levelArray = SimplePersistent.theSimplePersistent.levels;
	}
	
	// Use this for initialization
	void Start () {
		// If no "LevelInfoText" object exists, infoText stays null and Activate skips the
		// description.
		infoText = GameObject.Find("LevelInfoText").GetComponent<Text>();
	}
	
	/// <summary>
	/// The icon path is the level name under "Icons/". The owned and activated flags then choose
	/// between Activate, Deactivate and Lock.
	/// </summary>
	public void setIndex(int levelId)
	{
		this.levelId = levelId;
		
		Debug.Log("SetIndex " + levelArray);
		SetName(levelArray[levelId].displayName);
		SetIcon("Icons/"+levelArray[levelId].name);
		
		SetPrice(levelArray[levelId].price);
		
		if(levelArray[levelId].owned)
		{
			
			if(levelArray[levelId].activated)
				Activate();
			else
				Deactivate();
		}
		else
		{	
			Lock();
		}
	}
	
	/// <summary>
	/// Reads levelArray[levelId], so setIndex has to run before the card is enabled again.
	/// Re-enabling only hides the lock for an owned level.
	/// </summary>
	void OnEnable()
	{
		Debug.Log(levelArray[levelId].name + " " + levelArray[levelId].owned);
		if(levelArray[levelId].owned)
		{
			transform.Find("Lock").gameObject.SetActive(false); // lock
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
	
	
	public void Activate()
	{
		if(infoText)
		{
			infoText.text = levelArray[levelId].displayName + " :\n" + levelArray[levelId].info;
			// For any level after the first, a hint uses the previous level's price and name. For
			// levelId 2 it reads entry 1.
			if(levelId>0)
			{
				infoText.text += ("\nScore "+levelArray[levelId-1].price + " on "+levelArray[levelId-1].displayName);
			}
		}
		
		if(levelArray[levelId].owned)
		{
			Debug.Log ("name="+levelArray[levelId].name);
			GameObject.Find("Controller").GetComponent<GameController>().SetLevel(levelArray[levelId].name);
			
			ParentList.DeactivateAll();

			levelArray[levelId].activated = true;
			img.color = Color.green;
			SimplePersistent.theSimplePersistent.Store();
		}
	}
	
	public void Deactivate()
	{
		levelArray[levelId].activated = false;
		img.color = Color.grey;
		SimplePersistent.theSimplePersistent.Store();
	}
	
	public void Lock()
	{
		img.color = Color.grey;
		transform.Find("Lock").gameObject.SetActive(true); // lock
	}
	
	private void Unlock()
	{
		levelArray[levelId].owned = true;
		levelArray[levelId].activated = true;
		img.color = Color.green;
		SimplePersistent.theSimplePersistent.Store();
		
		transform.Find("Lock").gameObject.SetActive(false); // lock
		
		SimplePersistent.theSimplePersistent.Store();
	}
}
