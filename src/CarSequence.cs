/*
 * Rebuilds a list of icon cards, one per entry of the persisted car sequence, whenever it is
 * enabled or Refresh is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarSequence : MonoBehaviour
{
    public GameObject cardPrefab;
    public GameObject content;

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        int counter = SimplePersistent.theSimplePersistent.carSequence.Count;
        int existing = content.transform.childCount;

        for (int i = existing - 1; i >= 0; i--)
        {
            // Destroy is deferred to the end of the frame, so the old cards are still children
            // while the new ones are added.
            Destroy(content.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < counter; i++)
        {
            GameObject card = Instantiate(cardPrefab);
            card.transform.SetParent(content.transform);
            // SetParent keeps world scale by default, so local scale is reset to one.
            card.transform.localScale = new Vector3(1,1,1);
            string iconPath = "Icons/Icon" + SimplePersistent.theSimplePersistent.carSequence[i] + "Active";
            card.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load(iconPath, typeof(Sprite)) as Sprite;
        }
    }

}
