using UnityEngine;

public class Character : MonoBehaviour {

	[HideInInspector]
	public bool isLock = false;

	public string id = "001";
	public string name = "Character";
	public string priceFormat = string.Empty;

	// Use this for initialization
	void Awake () {
		UpdateCharacter ();
	}

	// Update is called once per frame
	void Update () {

		// Locked characters skip the rest of Update.
		if (isLock) {
			return;
		}
	}

	public void SpeedUp(){
	}
	
	public void UpdateCharacter(){
	}
}
