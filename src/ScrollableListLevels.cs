/*
 * Lays out one CardLevel per entry in SimplePersistent's level list in a horizontally scrolling
 * grid and switches the picker and its cards between states. BuildList runs on Start and on Reset,
 * which first destroys the cards of the previous build; it sizes each card from the container
 * height and rowCount, widens the container to fit every column and positions each card by
 * explicit offsets. Each card gets this list as its parent and the shared not-available panel, and
 * DeactivateAll, SelectableActivate and SelectableDeactivate pass the call on to every card of the
 * last build.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollableListLevels : MonoBehaviour {

    public GameObject itemPrefab;
    public int columnCount = 1;
    public int rowCount = 1;
    int itemCount = 10;
	public GameObject confirmPanel;
    public GameObject notEnoughPanel;
    public GameObject notAvailablePanel;

    List<GameObject> cards=new List<GameObject>();

    // Use this for initialization
    void Start () {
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
        // Every level gets a card, so a card's index is the same as its level index.
        itemCount = SimplePersistent.theSimplePersistent.levels.Count;

        RectTransform itemTransform = itemPrefab.GetComponent<RectTransform>();

        //Size of mask
        RectTransform container = gameObject.GetComponent<RectTransform>();

        //calculate the width and height of each child item.
        float itemHeight = container.rect.height / rowCount;
        float itemScale = itemHeight / itemTransform.rect.height;
        float itemWidth = itemTransform.rect.width * itemScale;
        
        // Ceiling division: 10 levels with rowCount 3 gives 4 columns of content width.
        int columns = itemCount / rowCount;
        if (itemCount % rowCount > 0) columns++;
        
        float scrollWidth = itemWidth * columns;

        //Set the mask parameters
        container.offsetMin = new Vector2(-scrollWidth / 2f, container.offsetMin.y);
        container.offsetMax = new Vector2(scrollWidth / 2f, container.offsetMax.y);

        //loop to build list
        int x = 0;
        for (int i = 0; i < itemCount; i++)
        {
            // Starts a new column every columnCount cards: with columnCount 2, cards 0 and 1 land
            // in column 1 and cards 2 and 3 in column 2.
            if (i % columnCount == 0) {
                x++;
            }
            //instantiate a new item
            GameObject newItem = Instantiate(itemPrefab);
            
            // Gives each card a reference back to this list.
            newItem.GetComponent<CardLevel>().ParentList = this;
			newItem.GetComponent<CardLevel>().NotAvailablePanel=notAvailablePanel;
            newItem.GetComponent<CardLevel>().setIndex(i);

            RectTransform rectTransform = newItem.GetComponent<RectTransform>();
            
            //Follows the naming convention: "Scroll Item at (x,y)"
            newItem.name = gameObject.name + " item at (" + i + "," + x + ")";

            newItem.transform.SetParent(gameObject.transform);
            
            cards.Add(newItem);

            //Reset scale, in case it changed when parenting.
            rectTransform.localScale = new Vector3(1f, 1f, 1f);
            
            //calculate this item's offsetMin.
            float x_pos = itemWidth * (x-1) - container.rect.width / 2f;
            // Cards in the same column stack upward from the container's bottom by i % columnCount
            // card heights.
            float y_pos = -container.rect.height / 2f + itemHeight * (i % columnCount);
            rectTransform.offsetMin = new Vector2(x_pos, y_pos);
            
            //calculate this item's offsetMax.
            x_pos = rectTransform.offsetMin.x + itemWidth;
            y_pos = rectTransform.offsetMin.y + itemHeight;
            rectTransform.offsetMax = new Vector2(x_pos, y_pos);
        }

        container.localPosition = new Vector2(scrollWidth/ 2f, 0);

    }

    /// <summary>
    /// Reaches every card of the last build.
    /// </summary>
    public void DeactivateAll()
    {
        foreach (GameObject go in cards)
        {
            go.GetComponent<CardLevel>().Deactivate();
        }
    }

    public void SelectableActivate()
    {
        transform.parent.GetComponent<ScrollRect>().enabled = true;

        foreach (GameObject go in cards)
        {
            go.GetComponent<CardLevel>().SelectableActivate();
        }
    }

    public void SelectableDeactivate()
    {
        transform.parent.GetComponent<ScrollRect>().enabled = false;

        foreach (GameObject go in cards)
        {
            go.GetComponent<CardLevel>().SelectableDeactivate();
        }
    }
}
