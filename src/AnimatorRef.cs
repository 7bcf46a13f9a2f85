/*
 * Passes animation events to the NetworkPlayer on a parent, so the shot and attack frames trigger
 * its network calls.
 */
using UnityEngine;

public class AnimatorRef : MonoBehaviour {

	private PlayerMoveController troller;
	private NetworkPlayer network;

	void Start () 
	{
		network = GetComponentInParent<NetworkPlayer> ();
		troller = GetComponentInParent<PlayerMoveController> ();
	}

	public void Jump()
	{
	}

	public void ShotRef()
	{
		network.Shoting ();
	}

	public void AttackRef()
	{
		network.Attack ();
	}
}
