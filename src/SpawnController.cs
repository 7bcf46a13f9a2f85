using UnityEngine;

/// <summary>
/// Sits disabled on the player prefab's "spawner" child; NetworkPlayer enables it for the own player.
/// While enabled it spawns one beast every interval seconds, at a random point within radius around
/// itself, as long as fewer than maxBeasts of its beasts live. Beasts call BeastDeCount when they die
/// or are removed.
/// </summary>
public class SpawnController : MonoBehaviour {

	public string[] beastNames;
	public int maxBeasts = 5;
	public float interval = 10f;
	public float radius = 30f;

	int beastCount;
	float timer;

	void Update () {
		timer += Time.deltaTime;
		if (timer < interval || beastCount >= maxBeasts || beastNames.Length == 0)
			return;
		timer = 0;
		// A uniform point in the disc: the square root keeps the centre from being favoured.
		Vector3 offset = Quaternion.Euler (0, Random.Range (0f, 360f), 0) * Vector3.forward * (radius * Mathf.Sqrt (Random.value));
		string beastName = beastNames [Random.Range (0, beastNames.Length)];
		if (PhotonNetwork.Instantiate (beastName, transform.position + offset, Quaternion.identity, 0) != null)
			beastCount++;
	}

	public void BeastDeCount () {
		if (beastCount > 0)
			beastCount--;
	}
}
