/*
 * Builds the same horizontally scrolling level grid as ScrollableListLevels, but with CardLevelOld
 * cards and without the selectable toggles or the not-available panel. BuildList runs on Start and
 * on Reset, which first destroys the cards of the previous build. It derives each card's size from
 * the container height divided by rowCount, sizes the container to the number of columns and places
 * each card at explicit offsets. DeactivateAll tells every card of the last build to Deactivate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollableListLevelsOld : MonoBehaviour
{
    public GameObject itemPrefab;
    public int columnCount = 1;
    public int rowCount = 1;
    int itemCount = 10;
    public GameObject confirmPanel;

    List<GameObject> cards=new List<GameObject>();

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
        itemCount = SimplePersistent.theSimplePersistent.levels.Count;

        RectTransform itemTransform = itemPrefab.GetComponent<RectTransform>();

        RectTransform container = gameObject.GetComponent<RectTransform>();

        //calculate the width and height of each child item.
        float itemHeight = container.rect.height / rowCount;
        // The scale comes from the prefab's own rect, so the card keeps its width-to-height ratio
        // at the new height.
        float itemScale = itemHeight / itemTransform.rect.height;
        float itemWidth = itemTransform.rect.width * itemScale;
        
        float scrollWidth=0;
        // Rounds up: 5 levels with rowCount 2 gives 3 columns.
        int columns=itemCount/rowCount;
        if(itemCount%rowCount>0) columns++;
        
        scrollWidth = itemWidth * columns;
        
        container.offsetMin = new Vector2(-scrollWidth / 2f, container.offsetMin.y);
        container.offsetMax = new Vector2(scrollWidth / 2f, container.offsetMax.y);

        int x=0;
        //loop to build list
        for (int i = 0; i < itemCount; i++)
        {
            //This is used instead of a double for loop because itemCount may not fit perfectly into the rows/columns specified.
            if (i % columnCount == 0) {
                x++;
            }
            //instantiate a new item
            GameObject newItem = Instantiate(itemPrefab);
            Debug.Log("new item " + newItem);
            // Each card receives this list as ParentList before setIndex is called on it.
            newItem.GetComponent<CardLevelOld>().ParentList = this;
            newItem.GetComponent<CardLevelOld>().setIndex(i);

            RectTransform rectTransform = newItem.GetComponent<RectTransform>();
            
            //Follows the naming convention: "Scroll Item at (x,y)"
            newItem.name = gameObject.name + " item at (" + i + "," + x + ")";

            newItem.transform.SetParent(gameObject.transform);
            
            cards.Add(newItem);

            //Reset scale, in case it changed when parenting.
            rectTransform.localScale = new Vector3(1f, 1f, 1f);
            
            //calculate this item's offsetMin.
            float x_pos = itemWidth * (x-1) - container.rect.width / 2f;
            // With columnCount 3, level 4 sits in column 2 at stack slot 1, one card height above
            // the container's bottom.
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
            go.GetComponent<CardLevelOld>().Deactivate();
        }
    }
}
