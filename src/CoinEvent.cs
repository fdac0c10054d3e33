/*
 * Displays an event reward as an icon with a count label, or hides the whole object when the item
 * is NoItem. Awake caches the child sprite and label, so SetUI must run after Awake.
 */
using UnityEngine;

public class CoinEvent : MonoBehaviour {

    UISprite eventItem;
    UILabel eventItemCount;

    void Awake()
    {
        // Both children are found by exact name among direct children; if either is missing, Find
        // returns null and GetComponent throws.
        eventItem = transform.Find("Sprite").GetComponent<UISprite>();
        eventItemCount = transform.Find("DialogBox").GetComponent<UILabel>();
    }

    public void SetUI(IAPItem item, int count)
    {
        if (item == IAPItem.NoItem)
        {
            gameObject.SetActive(false);
            return;
        }            
        else
            gameObject.SetActive(true);

        // An item without a case below keeps this empty sprite name.
        string strItem = "";
        switch (item)
        {
            case IAPItem.Bless:
                strItem = "item_inRed_bless";
                break;
            case IAPItem.Bomb:
                strItem = "item_inRed_bomb";
                break;
            case IAPItem.Compass:
                strItem = "item_inRed_compass";
                break;
            case IAPItem.Magnetic:
                strItem = "item_inRed_magnetic";
                break;
            case IAPItem.Masterkey:
                strItem = "item_inRed_key";
                break;
            case IAPItem.Phone:
                strItem = "item_inRed_phone";
                break;
            case IAPItem.RemoteGear:
                strItem = "item_inRed_remote";
                break;
            case IAPItem.Remover:
                strItem = "item_inRed_remover";
                break;
        }
        eventItem.spriteName = strItem;
        eventItemCount.text = count.ToString();
    }
}
