using System;
using UnityEngine;

/// <summary>
/// One item: the database keeps one per id, inventory and equipment slots hold copies.
/// itemValue is the count (a stack, or what one craft/reward gives); wood, stone and metall are
/// what crafting it needs. An empty slot holds an item with id -1 and no name: new Item() reads
/// as Null (empty inventory/hot slot), an empty equipment slot (PlayerSlot) reads as None.
/// </summary>
[Serializable]
public class Item {

	// Every kind after Craft is armour: NetworkPlayer.UpdateStats adds its power to Armor.
	public enum ItemType { None, Null, Weapon, OffHand, Amo, Food, Craft, Head, Chest, Legs, Boots, Gloves }

	public string itemName = "";
	public int itemId = -1;
	public Sprite itemIcon;
	public int itemPower;
	public int itemValue;
	public ItemType itemType = ItemType.Null;
	public int wood, stone, metall;

	/// <summary>
	/// A separate item with the same values (the icon sprite is shared).
	/// </summary>
	public Item Copy () {
		return (Item)MemberwiseClone();
	}
}
