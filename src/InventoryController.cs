using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's inventory, on the object tagged "Inventory" (Lobby and Game). Item[i] is what
/// slot i holds; Slots are the slot objects (each with a SlotScript), of which the first
/// openSlots are open (the rest are hidden until OpenBag rewards open them). The contents are
/// kept in ZPlayerPrefs ("Inventory": SaveItem records as XML, "OpenSlots"), so they carry over
/// between scenes; a first start gets the axe and the pickaxe.
/// </summary>
public class InventoryController : MonoBehaviour {

	public List<global::Item> Item = new List<global::Item>();
	public List<GameObject> Slots = new List<GameObject>();
	public int idSlotUpdate;
	public bool draggingItem;
	public global::Item dragItem;
	public Image dragIcon;          // the dragged item's icon, shown while dragging
	public GameObject tooltip;      // optional, hidden by closeTooltip
	public int openSlots = 10;      // slots open at first
	public int bagSlots = 5;        // slots each OpenBag reward opens
	public bool paidVersion;

	ItemDatabase database;

	void Start () {
		database = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<ItemDatabase>();
		openSlots = Mathf.Min(ZPlayerPrefs.GetInt("OpenSlots", openSlots), Slots.Count);
		Item.Clear();
		for (int i = 0; i < Slots.Count; i++) {
			Item.Add(new global::Item());
			Slots[i].SetActive(i < openSlots);
		}
		string saved = ZPlayerPrefs.GetString("Inventory", "");
		if (saved == "") {
			AddItem(0, 1);
			AddItem(4, 1);
		} else {
			XmlSerializer xml = new XmlSerializer(typeof(List<SaveItem>));
			List<SaveItem> records = (List<SaveItem>)xml.Deserialize(new StringReader(saved));
			foreach (SaveItem record in records) {
				if (record.slotId < Item.Count) {
					Item[record.slotId] = database.items[record.id].Copy();
					Item[record.slotId].itemValue = record.count;
				}
			}
		}
		for (int i = 0; i < Slots.Count; i++)
			Slots[i].GetComponent<SlotScript>().SlotUpdate();
	}

	/// <summary>
	/// Puts count of item id on a stack of the same id (Craft, Food and Amo stack), else into the
	/// first empty open slot; idSlotUpdate tells which slot. With no room nothing changes.
	/// </summary>
	public void AddItem (int id, int count) {
		global::Item item = database.items[id];
		if (item.itemType == global::Item.ItemType.Craft || item.itemType == global::Item.ItemType.Food || item.itemType == global::Item.ItemType.Amo) {
			for (int i = 0; i < openSlots; i++) {
				if (Item[i].itemId == id) {
					Item[i].itemValue += count;
					idSlotUpdate = i;
					return;
				}
			}
		}
		for (int i = 0; i < openSlots; i++) {
			if (Item[i].itemId < 0) {
				Item[i] = item.Copy();
				Item[i].itemValue = count;
				idSlotUpdate = i;
				return;
			}
		}
	}

	/// <summary>
	/// Ends a drag and hides the dragged icon; dragItem stays as it was.
	/// </summary>
	public void closeDraggerItem () {
		draggingItem = false;
		dragIcon.enabled = false;
	}

	public void closeTooltip () {
		if (tooltip != null)
			tooltip.SetActive(false);
	}

	/// <summary>
	/// The OpenBag reward: opens bagSlots more slots, for good.
	/// </summary>
	public void AddSlots () {
		openSlots = Mathf.Min(openSlots + bagSlots, Slots.Count);
		ZPlayerPrefs.SetInt("OpenSlots", openSlots);
		for (int i = 0; i < Slots.Count; i++)
			Slots[i].SetActive(i < openSlots);
	}

	/// <summary>
	/// The open-bag button: a finished video pays AddSlots (AdvertiseService).
	/// </summary>
	public void OnOpenBag () {
		AdvertiseService.OpenBag = true;
		AdvertiseService.Show();
	}

	/// <summary>
	/// Stores every filled slot as a SaveItem record (slot, id, count).
	/// </summary>
	public void Save () {
		List<SaveItem> records = new List<SaveItem>();
		for (int i = 0; i < Item.Count; i++) {
			if (Item[i].itemId >= 0)
				records.Add(new SaveItem { slotId = i, id = Item[i].itemId, count = Item[i].itemValue });
		}
		StringWriter text = new StringWriter();
		new XmlSerializer(typeof(List<SaveItem>)).Serialize(text, records);
		ZPlayerPrefs.SetString("Inventory", text.ToString());
	}
}
