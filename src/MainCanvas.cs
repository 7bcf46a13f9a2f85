using UnityEngine;

/// <summary>
/// Outside the lobby, pays the five-resources video reward into the inventory.
/// </summary>
public class MainCanvas : MonoBehaviour {

	public InventoryController inventory;

	/// <summary>
	/// Grants 5 each of item ids 1, 2 and 3, refreshing the updated slot after each add, as
	/// Lobby.OnEndRewarded does.
	/// </summary>
	public void Reward () {
		for (int id = 1; id <= 3; id++) {
			inventory.AddItem (id, 5);
			inventory.Slots [inventory.idSlotUpdate].GetComponent<SlotScript> ().SlotUpdate ();
		}
	}

	// Button: watch a video for five of each resource.
	public void OnFiveResButton () {
		AdvertiseService.FiveRes = true;
		AdvertiseService.Show ();
	}
}
