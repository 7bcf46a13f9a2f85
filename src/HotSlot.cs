/*
 * A hot bar slot that keeps a shortcut to an item. Dropping a dragged item here sends it back to
 * the inventory and, for off-hand, weapon or food items, also records it in this slot and shows
 * its icon. Clicking takes one unit from the first inventory stack with the same name and passes
 * the item to the player's ammo slot handler; if no stack matches and no ammo slot holds that
 * itemId, the slot is cleared.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HotSlot : MonoBehaviour, IDropHandler,IPointerClickHandler  {

    public Item item;
    InventoryController inventory;
    Image slotIcon;

    public PlayerAmoSlot inventoryPlayer;
    HotBar bar;
	// Use this for initialization
	void Start () {
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
        bar = GetComponentInParent<HotBar>();
        slotIcon = transform.GetChild(0).GetComponent<Image>();
    }

    public void OnPointerClick(PointerEventData data)
    {
        if(item.itemType != Item.ItemType.Null)
        {
            // Matching is by name, so any stack with that name is used. The else branch runs only
            // at the last slot without a match; if no ammo slot holds an item with the same itemId
            // either, the shortcut and its icon are cleared.
            for (int i = 0; i < inventory.Item.Count; i++)
            {
                if(item.itemName == inventory.Item[i].itemName)
                {





                    inventory.Item[i].itemValue--;
                    if (inventory.Item[i].itemValue <= 0)
                    {
                        inventory.Item[i] = new Item();
                    }

                    inventory.Slots[i].GetComponent<SlotScript>().SlotUpdate();

                    inventoryPlayer.HotDrop(item);
                    break;
                }
                else if (i == inventory.Item.Count - 1)
                {



                    for (int a = 0; a < inventoryPlayer.amoSlots.Count; a++)
                    {
                        if (item.itemId == inventoryPlayer.amoSlots[a].item.itemId)
                            break;
                        else if(a == inventoryPlayer.amoSlots.Count - 1)
                        {
                            item = new Item();
                            slotIcon.enabled = false;
                         }
                    }

                    
                }
            }
        }
    }
    public void OnDrop(PointerEventData data)
    {
        if (inventory.draggingItem)
        {
            if(inventory.dragItem.itemType == Item.ItemType.OffHand||
                inventory.dragItem.itemType == Item.ItemType.Weapon||
                inventory.dragItem.itemType == Item.ItemType.Food)
            {


                // The item is recorded before AddItem and closeDraggerItem, so the slot keeps what
                // was dragged; in both branches the dragged stack goes back to the inventory.
                item = inventory.dragItem;
                inventory.AddItem(inventory.dragItem.itemId, inventory.dragItem.itemValue);
                inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                inventory.closeDraggerItem();


                slotIcon.sprite = item.itemIcon;
                slotIcon.enabled = true;
            }
            else
            {
                inventory.AddItem(inventory.dragItem.itemId, inventory.dragItem.itemValue);
                inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                inventory.closeDraggerItem();
            }



            inventory.closeTooltip();
        }
    }

}
