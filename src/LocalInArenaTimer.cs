using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Arena helper on the manager object: shows the own player's arena score and pays the double
/// experience reward, which adds the experience earned since the arena started once more.
/// </summary>
public class LocalInArenaTimer : MonoBehaviour {

	public NetworkPlayer myPlayer;
	public Text scoreText;

	float startExp;

	void Start () {
		startExp = ZPlayerPrefs.GetFloat ("Exp");
	}

	public void UpdateScore () {
		scoreText.text = (int)myPlayer.ArenaScore + "";
	}

	// Button: watch a video for double experience.
	public void OnDoubleExpButton () {
		AdvertiseService.DobleExp = true;
		AdvertiseService.Show ();
	}

	/// <summary>
	/// The experience already doubled is not doubled again by a later reward.
	/// </summary>
	public void OnFinishRew () {
		float exp = ZPlayerPrefs.GetFloat ("Exp");
		ZPlayerPrefs.SetFloat ("Exp", exp + (exp - startExp));
		startExp = ZPlayerPrefs.GetFloat ("Exp");
	}
}
