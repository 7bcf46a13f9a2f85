/*
 * Equipment slots that take items dragged from the inventory or sent directly, and report each
 * change to the local NetworkPlayer. Start rebuilds every slot from the saved keys "AmoId_"+i and
 * "AmoValue_"+i. OnDrop and HotDrop route an item in the same way: food is eaten, and any other
 * type fills each slot whose type matches, first sending the slot's previous item back to the
 * inventory. lastItemId remembers the slot filled last, and UpdatePlayerAmo reports that slot's
 * item. Off-hand items also start a build through PlayerBuild. setCurrAmo is set to the old item's
 * id before it is dropped, then set back to 100 once the change is done.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class PlayerAmoSlot : MonoBehaviour, IDropHandler {

	public InventoryController inventory;
	ItemDatabase data;
	NetworkPlayer nPlayer;
	/// <summary>
	/// Index into amoSlots of the slot filled most recently. UpdatePlayerAmo reads it, so it has to
	/// be set before that call.
	/// </summary>
	int lastItemId;
	public List<PlayerSlot> amoSlots = new List<PlayerSlot>();
	/// <summary>
	/// Kept parallel to amoSlots, so types[i] is the type of slot i. Drops match against it by
	/// index, and an item fills every slot with the same type.
	/// </summary>
	public List<Item.ItemType> types = new List<Item.ItemType>();
	/// <summary>
	/// Paired by index with buldingNames: the prefab at index i is built for the name at index i.
	/// </summary>
	public GameObject[] buildingPrefabs;
	public string[] buldingNames;

	// Use this for initialization
	void Start () {
		// Needs an object tagged "ItemDatabase" and an object named "me" to exist when Start runs.
		data = GameObject.FindGameObjectWithTag ("ItemDatabase").GetComponent <ItemDatabase> ();
		nPlayer = GameObject.Find ("me").GetComponent<NetworkPlayer>();
		//типы амуниции
		for (int i = 0; i < amoSlots.Count; i++) {
			// Adds one type per slot, in slot order, which keeps types aligned with amoSlots.
			types.Add(amoSlots[i].type);		
			int id = ZPlayerPrefs.GetInt("AmoId_"+i);
			int value = ZPlayerPrefs.GetInt("AmoValue_"+i);
			// A saved count of 0 or less leaves the slot empty. The saved id is used directly as
			// an index into data.items.
			if(value > 0){
				if(data.items[id].itemType == Item.ItemType.OffHand){
					lastItemId = i;
					amoSlots[i].UpdateSlot(data.items[id]);
					PlayerBuild(data.items[id].itemName);
				}else if(data.items[id].itemType == Item.ItemType.Amo){
					lastItemId = i;
					amoSlots [i].UpdateSlot (data.items [id]);
					// Only ammo keeps its saved count. Other types take the database item as it
					// is.
					amoSlots[i].item.itemValue = value;
				}else{
					lastItemId = i;
					amoSlots [i].UpdateSlot (data.items [id]);
				}
				// lastItemId was just set to i, so this reports the slot being restored.
				UpdatePlayerAmo();
				// Ammo passes its count as the stats value, and every other type passes itemPower.
				// OnDrop applies the same rule after a drop.
				if(data.items[id].itemType != Item.ItemType.Amo){
					UpdatePlayerStats(data.items[id].itemPower, data.items[id].itemType, data.items[id].itemId);
				}else{
					UpdatePlayerStats(value, data.items[id].itemType, data.items[id].itemId);
				}
				nPlayer.setCurrAmo = 100;		
			}
		}
	}

	public void OnDrop(PointerEventData data){
		if (inventory.draggingItem) {
			if (inventory.dragItem.itemType != Item.ItemType.Craft) {			
				if (inventory.dragItem.itemType == Item.ItemType.Food) {
					// Example with itemPower 30, hp 90 and food 80: hp becomes 105 and is capped
					// to 100; food becomes 110 and is capped to 100.
					nPlayer.currHp += inventory.dragItem.itemPower/2;
					nPlayer.currFood += inventory.dragItem.itemPower;	
					nPlayer.isHungry = false;			
					if(nPlayer.currHp > 100){
						nPlayer.currHp = 100;			
					}
					if(nPlayer.currFood > 100){
						nPlayer.currFood = 100;			
					}
					nPlayer.Manager.UpdateHpText(nPlayer.currHp);
					nPlayer.Manager.UpdateFoodText(nPlayer.currFood);
					// One unit is eaten. Any rest of the stack goes back to the inventory, and the
					// slot at idSlotUpdate is redrawn. When the last unit is eaten, nothing is
					// returned.
					inventory.dragItem.itemValue --;		
					if(inventory.dragItem.itemValue > 0){
						inventory.AddItem(inventory.dragItem.itemId, inventory.dragItem.itemValue);
						inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();	
					}			
				}else{
					for (int i = 0; i < types.Count; i++) {
						if (inventory.dragItem.itemType == types [i]) {
							// The slot is occupied, so the old item is dropped and returned before
							// the new one goes in.
							if (amoSlots [i].item.itemType != Item.ItemType.None) {				
								if (inventory.dragItem.itemType == Item.ItemType.OffHand) {	
									lastItemId = i;
									nPlayer.setCurrAmo = amoSlots [i].item.itemId;
									Debug.LogWarning("Now:DropPlayerAmo "+ amoSlots [i].item.itemId);
									DropPlayerAmoSlot (amoSlots [i].item.itemId);
									Debug.LogWarning("Now:AddItem ");
									// AddItem reads the old item's id and count, so it must run
									// before UpdateSlot fills the slot with the dragged item.
									inventory.AddItem (amoSlots [i].item.itemId, amoSlots [i].item.itemValue);
									amoSlots [i].UpdateSlot (inventory.dragItem);			
									PlayerBuild (inventory.dragItem.itemName); 
									inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();	
								} else {
									lastItemId = i;
									nPlayer.setCurrAmo = amoSlots [i].item.itemId;
									DropPlayerAmoSlot (amoSlots [i].item.itemId);	
									// Taking out a weapon reports the value 5 with id 0. Any other
									// old item reports its own power with id 100.
									if(amoSlots [i].item.itemType == Item.ItemType.Weapon){
										UpdatePlayerStats(5, Item.ItemType.Weapon, 0);
									}else{
										UpdatePlayerStats (amoSlots [i].item.itemPower, amoSlots [i].item.itemType, 100);
									}						
									inventory.AddItem (amoSlots [i].item.itemId, amoSlots [i].item.itemValue);							
									amoSlots [i].UpdateSlot (inventory.dragItem);				
									inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();	
								}
							} else {					
								if (inventory.dragItem.itemType == Item.ItemType.OffHand) {
									lastItemId = i;
									amoSlots [i].UpdateSlot (inventory.dragItem);
									PlayerBuild (inventory.dragItem.itemName);							
								} else {							
									lastItemId = i;
									amoSlots [i].UpdateSlot (inventory.dragItem);
								}
							}
						}
					}
				}		
			}else{
				// Craft items cannot be equipped and are returned to the inventory unchanged.
				inventory.AddItem (inventory.dragItem.itemId, inventory.dragItem.itemValue);
				inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
			}
			inventory.closeDraggerItem ();
			// Runs after every branch, including food and craft, and uses the dragged item's power
			// or, for ammo, its count.
			UpdatePlayerAmo ();	
			if(inventory.dragItem.itemType != Item.ItemType.Amo){
				UpdatePlayerStats(inventory.dragItem.itemPower, inventory.dragItem.itemType, inventory.dragItem.itemId);
			}else{
				UpdatePlayerStats(inventory.dragItem.itemValue, inventory.dragItem.itemType, inventory.dragItem.itemId);
			}
			nPlayer.setCurrAmo = 100;
			inventory.closeTooltip();
		}		
	}

	/// <summary>
	/// The name "boat" builds an empty new GameObject named "boat" instead of a prefab. A name not
	/// found in buldingNames builds nothing.
	/// </summary>
	public void PlayerBuild(string name){
		if (name != "boat") {
			for (int i = 0; i < buldingNames.Length; i++) {	
				if (name == buldingNames [i]) {
					nPlayer.Building (buildingPrefabs [i]);
					break;
				}
			}
		}else{
			GameObject obj = new GameObject ();
			obj.name = "boat";
			nPlayer.Building (obj);
		}
	}

	/// <summary>
	/// Looks for the first inventory entry with slot 2's item id, clears that entry and starts a
	/// build from it. If no entry matches by the last index, slot 2 is emptied. With an empty
	/// inventory list, neither happens.
	/// </summary>
	public void UseBuild() {
		for (int i = 0; i < inventory.Item.Count; i++) {
			if (amoSlots[2].item.itemId == inventory.Item[i].itemId) {
				amoSlots[2].UpdateSlot(amoSlots[2].item);
				PlayerBuild(amoSlots[2].item.itemName);
				inventory.Item[i] = new Item();
				inventory.Slots[i].GetComponent<SlotScript>().SlotUpdate();
				break;
			}
			if (i == inventory.Item.Count - 1) {
				amoSlots [2].UpdateSlot (null);
			}
		}
	}

	public void UpdatePlayerStats(float value, Item.ItemType type, int id) {		
		nPlayer.UpdateStats(value, type, id);
	}

	public void UpdatePlayerAmo() {
		nPlayer.UpdateAmo (amoSlots[lastItemId].item.itemId);
	}

	/// <summary>
	/// Besides removing the item's model, this cancels any build in progress and destroys its
	/// object.
	/// </summary>
	public void DropPlayerAmoSlot(int id) {
		nPlayer.DropAmo (id);
		if (nPlayer.building) {
			nPlayer.building = false;
			Destroy(nPlayer.build);
		}
	}

	/// <summary>
	/// Slot 7 holds arrows; when it runs empty it refills from the first inventory stack with id 14.
	/// </summary>
	public void ArrowDecrement(){
		amoSlots[7].DropAmo();
		if(amoSlots[7].item.itemValue <= 0){
			for (int i = 0; i < inventory.Item.Count; i++) {
				if(inventory.Item[i].itemId == 14){
					// The inventory entry with id 14 becomes the slot's item, and its place in the
					// inventory is reset to a new Item. Stats are then updated with the new count.
					amoSlots[7].item = inventory.Item[i];			
					inventory.Item[i] = new Item ();
					UpdatePlayerStats(amoSlots[7].item.itemValue, amoSlots[7].item.itemType, amoSlots[7].item.itemId);
					inventory.Slots[i].GetComponent<SlotScript>().SlotUpdate();			
					break;
				}			
			}
		}
	}

	/// <summary>
	/// Routes an item given directly, without a drag. Unlike OnDrop, food is not decremented or
	/// returned, and there is no craft branch. Stats and the model update inside each non-off-hand
	/// branch.
	/// </summary>
	public void HotDrop(Item item){
		if (item.itemType == Item.ItemType.Food) {
			nPlayer.currHp += item.itemPower/2;
			nPlayer.currFood += item.itemPower;	
			nPlayer.isHungry = false;			
			if(nPlayer.currHp > 100){
				nPlayer.currHp = 100;			
			}
			if(nPlayer.currFood > 100){
				nPlayer.currFood = 100;			
			}
			nPlayer.Manager.UpdateHpText(nPlayer.currHp);
			nPlayer.Manager.UpdateFoodText(nPlayer.currFood);					
		}else{
			for (int i = 0; i < types.Count; i++) {
				if (item.itemType == types [i]) {
					if (amoSlots [i].item.itemType != Item.ItemType.None) {				
						if (item.itemType == Item.ItemType.OffHand) {	
							lastItemId = i;
							nPlayer.setCurrAmo = amoSlots [i].item.itemId;
							DropPlayerAmoSlot (amoSlots [i].item.itemId);
							inventory.AddItem (amoSlots [i].item.itemId, amoSlots [i].item.itemValue);
							amoSlots [i].UpdateSlot (item);			
							PlayerBuild (item.itemName); 
							inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();	
						} else {
							lastItemId = i;
							nPlayer.setCurrAmo = amoSlots [i].item.itemId;
							DropPlayerAmoSlot (amoSlots [i].item.itemId);	
							if(amoSlots [i].item.itemType == Item.ItemType.Weapon){
								UpdatePlayerStats(5, Item.ItemType.Weapon, 0);
							}else{
								UpdatePlayerStats (amoSlots [i].item.itemPower, amoSlots [i].item.itemType, 100);
							}						
							inventory.AddItem (amoSlots [i].item.itemId, amoSlots [i].item.itemValue);							
							amoSlots [i].UpdateSlot (item);				
							inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
							UpdatePlayerAmo ();	
							UpdatePlayerStats(item.itemPower, item.itemType, item.itemId);
						}
					} else {					
						if (item.itemType == Item.ItemType.OffHand) {
							lastItemId = i;
							amoSlots [i].UpdateSlot (item);
							PlayerBuild (item.itemName);							
						} else {							
							lastItemId = i;
							amoSlots [i].UpdateSlot (item);
							UpdatePlayerAmo ();	
							UpdatePlayerStats(item.itemPower, item.itemType, item.itemId);
						}
					}
				}
			}
		}		
		// Set back to 100 at the end, as after OnDrop and in Start.
		nPlayer.setCurrAmo = 100;
		
	}
}
