using UnityEngine;

/// <summary>
/// A tree, stone or ore (tagged "Wood", "Stone" or "Ore"): NetworkPlayer.RayAttack takes one
/// from resCount per hit with the right tool and destroys the object when it reaches 0.
/// </summary>
public class ResourceController : MonoBehaviour {

	public int resCount = 10;
}
