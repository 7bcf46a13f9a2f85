/*
 * Menu preview of the saved equipment. Start reads each saved slot, shows its icon and turns on
 * the matching model. The model comes from playerAmoPhysicGirl when the "Girl" preference is above
 * 0, and from playerAmoPhysic otherwise. playAmoId maps an item id to model index k in both
 * arrays. UpdateAmo and DropAmo switch those models on and off by id, and Update spins the preview
 * with horizontal input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerMenu : MonoBehaviour {

	public ItemDatabase data;
	public GameObject[] playerAmoSlots;
	public GameObject[] playerAmoPhysic;
	public GameObject[] playerAmoPhysicGirl;
	/// <summary>
	/// Entry k is the item id shown by model k. Every loop is bounded by playerAmoPhysic.Length, so
	/// playAmoId and playerAmoPhysicGirl need at least that many entries.
	/// </summary>
	public int[] playAmoId;
	private bool empty = true;

	// Use this for initialization
	void Start () {
		if (ZPlayerPrefs.GetInt ("Girl") > 0) {
			for(int i = 0; i < playerAmoSlots.Length; i++){
				if(ZPlayerPrefs.GetInt("AmoValue_"+i) > 0){
					// Child 1 of each slot holds the icon Image.
					playerAmoSlots[i].transform.GetChild(1).GetComponent<Image>().enabled = true; 
					playerAmoSlots[i].transform.GetChild(1).GetComponent<Image>().sprite = data.items[ZPlayerPrefs.GetInt("AmoId_"+i)].itemIcon;
					for(int k = 0; k < playerAmoPhysic.Length; k++){
						// Several entries with the same id all switch on.
						if(ZPlayerPrefs.GetInt("AmoId_"+i) == playAmoId[k]){
							playerAmoPhysicGirl[k].SetActive(true);
							empty = false;
						}
					}			
				}
			}
		}else{
			for(int i = 0; i < playerAmoSlots.Length; i++){
				if(ZPlayerPrefs.GetInt("AmoValue_"+i) > 0){
					playerAmoSlots[i].transform.GetChild(1).GetComponent<Image>().enabled = true; 
					playerAmoSlots[i].transform.GetChild(1).GetComponent<Image>().sprite = data.items[ZPlayerPrefs.GetInt("AmoId_"+i)].itemIcon;
					for(int k = 0; k < playerAmoPhysic.Length; k++){
						if(ZPlayerPrefs.GetInt("AmoId_"+i) == playAmoId[k]){
							playerAmoPhysic[k].SetActive(true);
							empty = false;
						}
					}			
				}
			}
		}
	}

	public void UpdateAmo(int id) {
		if (ZPlayerPrefs.GetInt ("Girl") > 0) {
			for (int i = 0; i < playerAmoSlots.Length; i++) {
				for (int k = 0; k < playerAmoPhysic.Length; k++) {
					if (id == playAmoId [k]) {
						playerAmoPhysicGirl [k].SetActive (true);
						empty = false;
					}
				}			
			}
		}else{
			for (int i = 0; i < playerAmoSlots.Length; i++) {
				for (int k = 0; k < playerAmoPhysic.Length; k++) {
					if (id == playAmoId [k]) {
						playerAmoPhysic [k].SetActive (true);
						empty = false;
					}
				}			
			}
		}
	}

	public void DropAmo(int id) {
		// Switches off each model whose id matches, in the body chosen by the current "Girl"
		// preference.
		if (ZPlayerPrefs.GetInt ("Girl") > 0) {
			for (int k = 0; k < playerAmoPhysic.Length; k++) {
				if (id == playAmoId [k]) {
					playerAmoPhysicGirl [k].SetActive (false);
					empty = true;
				}
			}
		}else{
			for (int k = 0; k < playerAmoPhysic.Length; k++) {
				if (id == playAmoId [k]) {
					playerAmoPhysic [k].SetActive (false);
					empty = true;
				}
			}	
		}
	}

	void Update(){
		float mx  = CrossPlatformInputManager.GetAxis("Horizontal");
		// The rotation is -mx*10 degrees per second: a full right input turns the preview 10
		// degrees per second to the left.
		gameObject.transform.Rotate(0, -mx*10.0f*Time.deltaTime, 0);
	}
}
