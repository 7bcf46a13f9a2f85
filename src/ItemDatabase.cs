using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every item of the game, on the object tagged "ItemDatabase": items[id] is the item with that
/// id. Ids the code never names stay empty items. The list is built with the component, so it is
/// filled before any Start reads it; the icons are loaded in Awake (Resources.Load<Sprite> by
/// item name).
/// </summary>
public class ItemDatabase : MonoBehaviour {

	public List<Item> items = AllItems();

	void Awake () {
		for (int i = 0; i < items.Count; i++) {
			if (items[i].itemId >= 0)
				items[i].itemIcon = Resources.Load<Sprite>(items[i].itemName);
		}
	}

	static List<Item> AllItems () {
		List<Item> list = new List<Item>();
		// id, name, type, power (damage, armour or food), value (count given), wood, stone, metall needed
		Add(list, 0, "axe", Item.ItemType.Weapon, 10, 1, 0, 0, 0);
		Add(list, 1, "wood", Item.ItemType.Craft, 0, 1, 0, 0, 0);
		Add(list, 2, "metall", Item.ItemType.Craft, 0, 1, 0, 0, 0);
		Add(list, 3, "stone", Item.ItemType.Craft, 0, 1, 0, 0, 0);
		Add(list, 4, "pickaxe", Item.ItemType.Weapon, 10, 1, 0, 0, 0);
		Add(list, 5, "raw meat", Item.ItemType.Food, 6, 1, 0, 0, 0);
		// From 6 on: the recipes (CraftController recipe n is id n + 6).
		Add(list, 6, "bow", Item.ItemType.Weapon, 20, 1, 100, 0, 100);
		Add(list, 7, "spear", Item.ItemType.Weapon, 15, 1, 50, 50, 0);
		Add(list, 8, "wooden helmet", Item.ItemType.Head, 3, 1, 30, 0, 0);
		Add(list, 9, "long bow", Item.ItemType.Weapon, 30, 1, 150, 0, 150);
		Add(list, 10, "stone pick", Item.ItemType.Weapon, 8, 1, 20, 20, 0);
		Add(list, 11, "wooden armor", Item.ItemType.Chest, 6, 1, 60, 0, 0);
		Add(list, 12, "campfire", Item.ItemType.OffHand, 0, 1, 20, 10, 0);
		Add(list, 13, "wooden pants", Item.ItemType.Legs, 4, 1, 40, 0, 0);
		Add(list, 14, "arrow", Item.ItemType.Amo, 0, 10, 10, 5, 0);
		Add(list, 15, "wooden boots", Item.ItemType.Boots, 2, 1, 20, 0, 0);
		Add(list, 16, "cooked meat", Item.ItemType.Food, 30, 1, 0, 0, 0);
		Add(list, 17, "foundation", Item.ItemType.OffHand, 0, 1, 50, 30, 0);
		Add(list, 18, "wall", Item.ItemType.OffHand, 0, 1, 40, 0, 0);
		Add(list, 19, "window wall", Item.ItemType.OffHand, 0, 1, 40, 0, 0);
		Add(list, 20, "door wall", Item.ItemType.OffHand, 0, 1, 40, 0, 0);
		Add(list, 21, "door", Item.ItemType.OffHand, 0, 1, 30, 0, 0);
		Add(list, 22, "roof", Item.ItemType.OffHand, 0, 1, 40, 0, 0);
		Add(list, 23, "iron helmet", Item.ItemType.Head, 8, 1, 0, 0, 30);
		Add(list, 24, "iron armor", Item.ItemType.Chest, 15, 1, 0, 0, 60);
		Add(list, 25, "iron pants", Item.ItemType.Legs, 10, 1, 0, 0, 45);
		Add(list, 26, "iron boots", Item.ItemType.Boots, 5, 1, 0, 0, 20);
		Add(list, 27, "iron gloves", Item.ItemType.Gloves, 5, 1, 0, 0, 20);
		Add(list, 33, "boat", Item.ItemType.OffHand, 0, 1, 200, 0, 0);
		Add(list, 55, "iron axe", Item.ItemType.Weapon, 20, 1, 30, 0, 30);
		return list;
	}

	static void Add (List<Item> list, int id, string name, Item.ItemType type, int power, int value, int wood, int stone, int metall) {
		while (list.Count <= id)
			list.Add(new Item());
		Item item = list[id];
		item.itemId = id;
		item.itemName = name;
		item.itemType = type;
		item.itemPower = power;
		item.itemValue = value;
		item.wood = wood;
		item.stone = stone;
		item.metall = metall;
	}
}
