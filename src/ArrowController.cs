/*
 * Runs a networked arrow. Its collider turns on 0.05 seconds after spawning. On a collision, the
 * owning client sends a damage RPC with damage and formId to a Beast or Player, then
 * network-destroys the arrow. Hitting anything else hides the halo before the arrow is destroyed.
 * An arrow that hits nothing is destroyed by its owner after 20 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowController : Photon.MonoBehaviour {

	Rigidbody rb;
	Collider llider;
	public int formId;
	public float damage;
	public GameObject halo;

	void Start () 
	{
		rb = GetComponent<Rigidbody> ();
		llider = GetComponent<Collider> ();
		StartCoroutine (StartActive ());

		if (photonView.isMine) 
		{
			StartCoroutine (DestroyArr ());
		}
	}

	/// <summary>
	/// Copies that this client does not own ignore collisions, so each hit is reported only once.
	/// </summary>
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Beast") 
		{
			if (photonView.isMine) 
			{
    			other.gameObject.GetComponent<PhotonView>().RPC("OnDamageReceived", PhotonTargets.All, damage, formId);
				PhotonNetwork.Destroy (gameObject);
			}
		} 
		else if(other.gameObject.tag == "Player")
		{
			if (photonView.isMine) 
			{
				other.gameObject.GetComponent<PhotonView>().RPC("OnDmgReceived", PhotonTargets.All, damage, formId);
				PhotonNetwork.Destroy (gameObject);
			}
		}
		else
		{
			if (photonView.isMine) 
			{
				halo.SetActive (false);
				PhotonNetwork.Destroy (gameObject);
			}
		}
	}

	IEnumerator StartActive()
	{
		yield return new WaitForSeconds (0.05f);

		llider.enabled = true;
	}

	IEnumerator DestroyArr()
	{
		yield return new WaitForSeconds (20);

		PhotonNetwork.Destroy (gameObject);
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting) {}
	}
}
