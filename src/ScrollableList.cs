/*
 * Lays out one card per non-boss car from SimplePersistent in a horizontally scrolling grid and
 * switches the picker and its cards between usable and locked states. BuildList runs on Start and
 * again on Reset, which first destroys the cards of the previous build. It scales the prefab so
 * rowCount cards fill the container's height, widens the container to hold every column, then
 * places each card by explicit offsets. SelectableActivate and SelectableDeactivate toggle the
 * parent ScrollRect together with every card of the last build, and Refresh passes the call on to
 * carSequence.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollableList : MonoBehaviour
{
    
    public GameObject itemPrefab;
    public int columnCount = 1;
    public int rowCount = 1;
    /// <summary>
    /// Recounted in BuildList, so the initial 10 is overwritten before it is used.
    /// </summary>
    int itemCount = 10;

	public GameObject confirmPanel;
    public GameObject notEnoughPanel;
    public GameObject notAvailablePanel;

    /// <summary>
    /// Holds the cards of the last build, so the toggle methods reach all of them.
    /// </summary>
    List<GameObject> cards=new List<GameObject>();

    Vector3 prevPosition=new Vector3(0, 0, 0);

    RectTransform containerRectTransform;

    public CarSequence carSequence;

    // Use this for initialization
    void Start()
    {
        BuildList();
    }

    public void Reset()
    {
        cards.RemoveAll(delegate (GameObject go)
        {
            Destroy(go);
            return true;
        });
        BuildList();
    }

    void BuildList()
    {
        itemCount = 0;
        SimplePersistent.theSimplePersistent.cars.ForEach((car c) =>
        {
            if(!c.boss)
                itemCount++;
        });


        RectTransform itemTransform = itemPrefab.GetComponent<RectTransform>();

        containerRectTransform = gameObject.GetComponent<RectTransform>();

        //calculate the width and height of each child item.
        float itemHeight = containerRectTransform.rect.height / rowCount;
        // The prefab keeps its aspect ratio: a container 300 high with rowCount 2 gives itemHeight
        // 150, and a 100x200 prefab then scales by 0.75 to 75 wide.
        float itemScale = itemHeight / itemTransform.rect.height;
        float itemWidth = itemTransform.rect.width * itemScale;


        // Ceiling division: 7 non-boss cars with rowCount 3 gives 3 columns, so the content is 3
        // card widths wide.
        int columns = itemCount / rowCount;
        if (itemCount % rowCount > 0) columns++;

        float scrollWidth = itemWidth * columns;
        // The offsets are symmetric around the anchors, so the content grows equally to the left
        // and to the right.
        containerRectTransform.offsetMin = new Vector2(-scrollWidth / 2f, containerRectTransform.offsetMin.y);
        containerRectTransform.offsetMax = new Vector2(scrollWidth / 2f, containerRectTransform.offsetMax.y);

        int x = 0;
        int xcount = 0;

        for (int i = 0; i < SimplePersistent.theSimplePersistent.cars.Count; i++)
        {
            if (!SimplePersistent.theSimplePersistent.cars[i].boss)
            {
                // xcount counts only placed non-boss cars, so a new column starts after every
                // columnCount cards; x is the 1-based column number.
                if (xcount % columnCount == 0)
                {
                    x++;
                }
                //This is used instead of a double for loop because itemCount may not fit perfectly into the rows/columns specified.
                //instantiate a new item
                GameObject newItem = Instantiate(itemPrefab);
            
            // The card index is the car's position among non-boss cars, not its index in the full
            // cars list.
            newItem.GetComponent<Card>().setIndex(xcount);
				newItem.GetComponent<Card>().NotAvailablePanel = notAvailablePanel;

                RectTransform rectTransform = newItem.GetComponent<RectTransform>();
            
            //Follows the naming convention: "Scroll Item at (x,y)"
            newItem.name = gameObject.name + " item at (" + xcount + "," + x + ")";

            newItem.transform.SetParent(gameObject.transform);
            
                cards.Add(newItem);
            
            //Reset scale, in case it changed when parenting.
            rectTransform.localScale = new Vector3(1f, 1f, 1f);
            
            //calculate this item's offsetMin.
            float x_pos = itemWidth * (x-1) - containerRectTransform.rect.width / 2f;
            // Column x-1 sets the card's left edge from the container's left side, and the stack
            // slot xcount % columnCount sets its bottom edge from the container's bottom.
            float y_pos = -containerRectTransform.rect.height / 2f + itemHeight * (xcount % columnCount);
            rectTransform.offsetMin = new Vector2(x_pos, y_pos);
            
            //calculate this item's offsetMax.
            x_pos = rectTransform.offsetMin.x + itemWidth;
            y_pos = rectTransform.offsetMin.y + itemHeight;
            rectTransform.offsetMax = new Vector2(x_pos, y_pos);

                xcount++;
            }
        }

        containerRectTransform.localPosition = new Vector2(scrollWidth / 2f, 0);
    }

    public void SelectableActivate()
    {
        // The ScrollRect is expected on the parent; scrolling is switched together with the cards
        // so the list cannot move while the cards are locked.
        transform.parent.GetComponent<ScrollRect>().enabled = true;

        foreach(GameObject go in cards)
        {
            go.GetComponent<Card>().SelectableActivate();
        }
    }

    public void SelectableDeactivate()
    {
        transform.parent.GetComponent<ScrollRect>().enabled = false;

        foreach (GameObject go in cards)
        {
            go.GetComponent<Card>().SelectableDeactivate();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    public void Refresh()
    {
        // Passes the call on to the CarSequence assigned in the inspector.
        carSequence.Refresh();
    }
}
