using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One inventory slot: shows InventoryController.Item[i] (i = this object's place in Slots) and
/// starts a drag when pressed. Wiring: icon = the item's Image, count = the Text for its count.
/// </summary>
public class SlotScript : MonoBehaviour, IPointerDownHandler {

	public Image icon;
	public Text count;

	InventoryController inventory;

	InventoryController Inventory () {
		if (inventory == null)
			inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
		return inventory;
	}

	/// <summary>
	/// Shows the slot's item (blank when empty) and saves the inventory.
	/// </summary>
	public void SlotUpdate () {
		Item item = Inventory().Item[inventory.Slots.IndexOf(gameObject)];
		bool filled = item.itemId >= 0;
		icon.sprite = filled ? item.itemIcon : null;
		icon.enabled = filled;
		count.text = filled ? item.itemValue.ToString() : "";
		inventory.Save();
	}

	/// <summary>
	/// Picks the item up: it leaves the slot and becomes the inventory's dragItem.
	/// </summary>
	public void OnPointerDown (PointerEventData data) {
		int i = Inventory().Slots.IndexOf(gameObject);
		if (inventory.draggingItem || inventory.Item[i].itemId < 0)
			return;
		inventory.dragItem = inventory.Item[i];
		inventory.Item[i] = new Item();
		inventory.draggingItem = true;
		inventory.dragIcon.sprite = inventory.dragItem.itemIcon;
		inventory.dragIcon.enabled = true;
		SlotUpdate();
	}
}
