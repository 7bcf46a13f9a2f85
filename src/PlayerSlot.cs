using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One equipment slot of PlayerAmoSlot (the object tagged "PlayerAmo"); it takes items of kind
/// type and keeps its own copy in item (empty: id -1, type None). Its item is saved as AmoId_i /
/// AmoValue_i (value 0 when empty), i = its index in PlayerAmoSlot.amoSlots. Wiring: icon = the
/// Image that shows the item.
/// </summary>
public class PlayerSlot : MonoBehaviour {

	public Item item = new Item { itemType = Item.ItemType.None };
	public Item.ItemType type;
	public Image icon;

	int savedId = -1, savedValue;

	/// <summary>
	/// Holds a copy of newItem (null or an empty item empties the slot), shows and saves it.
	/// </summary>
	public void UpdateSlot (Item newItem) {
		if (newItem == null || newItem.itemId < 0)
			item = new Item { itemType = Item.ItemType.None };
		else
			item = newItem.Copy();
		Save();
	}

	/// <summary>
	/// Uses one arrow; the slot empties when none are left.
	/// </summary>
	public void DropAmo () {
		if (item.itemValue > 0)
			item.itemValue--;
		if (item.itemValue <= 0)
			item = new Item { itemType = Item.ItemType.None };
		Save();
	}

	// Callers also change item directly (PlayerAmoSlot.Start sets the restored count, ArrowDecrement
	// hands over an inventory stack): keep the display and the saved record in step.
	void Update () {
		if (item.itemId != savedId || item.itemValue != savedValue)
			Save();
	}

	void Save () {
		bool filled = item.itemId >= 0;
		icon.sprite = filled ? item.itemIcon : null;
		icon.enabled = filled;
		int i = GameObject.FindGameObjectWithTag("PlayerAmo").GetComponent<PlayerAmoSlot>().amoSlots.IndexOf(this);
		savedId = item.itemId;
		savedValue = filled ? item.itemValue : 0;
		ZPlayerPrefs.SetInt("AmoId_" + i, savedId);
		ZPlayerPrefs.SetInt("AmoValue_" + i, savedValue);
	}
}
