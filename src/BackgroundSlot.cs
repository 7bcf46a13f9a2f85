/*
 * Handles an item dropped onto the inventory background. Items with id 0 or 4 go back through
 * AddItem, and the slot at idSlotUpdate is refreshed. Any other item opens the destroy menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BackgroundSlot : MonoBehaviour, IDropHandler
{

	public InventoryController inventory;
	public GameObject dstroyMenu;

	public void OnDrop(PointerEventData eventData)
	{
		if (inventory.draggingItem) 
		{
			if (inventory.dragItem.itemId == 0 || inventory.dragItem.itemId == 4) 
			{
				inventory.AddItem (inventory.dragItem.itemId, inventory.dragItem.itemValue);
				inventory.Slots [inventory.idSlotUpdate].GetComponent<SlotScript> ().SlotUpdate ();
				inventory.closeDraggerItem ();
			} 
			else 
			{
				dstroyMenu.SetActive (true);
				inventory.closeDraggerItem ();
			}
			inventory.closeTooltip ();
		}
	}

	public void OnDestroyItem()
	{
		dstroyMenu.SetActive (false);
	}

	/// <summary>
	/// Cancelling the destroy menu returns the dragged item the same way ids 0 and 4 are returned.
	/// </summary>
	public void OnCloseDstrMenu()
	{
		inventory.AddItem (inventory.dragItem.itemId, inventory.dragItem.itemValue);
		inventory.Slots [inventory.idSlotUpdate].GetComponent<SlotScript> ().SlotUpdate ();
		dstroyMenu.SetActive (false);
	}
}
