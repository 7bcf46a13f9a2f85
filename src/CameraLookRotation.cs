/*
 * On each physics step, matches this object's yaw to the object named me, and shows health as an
 * Image fill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraLookRotation : MonoBehaviour {

	Transform target;
	public Image hpbar;

	void Start () 
	{
		target = GameObject.Find ("me").GetComponent <Transform>();

		StartCoroutine (Look ());
	}

	/// <summary>
	/// hp uses a 0 to 100 scale, so 75 gives a fill of 0.75.
	/// </summary>
	public void UpdateHpBar(float hp)
	{
		hpbar.fillAmount = hp / 100;
	}

	IEnumerator Look()
	{
		while (true) 
		{
			transform.rotation = Quaternion.Euler (0, target.eulerAngles.y, 0);
			yield return new WaitForFixedUpdate ();
		}
	}
}
