using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Applies the saved volume on start; while the settings are open (change is true) the volume
/// follows the audio slider each frame. Lobby.OnCloseSettings clears change.
/// </summary>
public class AudioController : MonoBehaviour {

	public bool change;
	public Slider audioSlider;

	void Start () {
		AudioListener.volume = ZPlayerPrefs.GetFloat ("Audio", 1f);
	}

	public void StartUpdateAudio () {
		change = true;
		StartCoroutine (UpdateAudio ());
	}

	IEnumerator UpdateAudio () {
		while (change) {
			AudioListener.volume = audioSlider.value;
			yield return null;
		}
	}
}
