/*
 * Swaps the animator controller to a chosen or random skin, at most once every two seconds by the
 * timer that Update advances.
 */
using UnityEngine;

public class SwitchSkins : MonoBehaviour {

	public RuntimeAnimatorController[] skins;

	float time = 0f;

	public void SwitchSkin (int color = 999) {
		if (time > 2) {
			// 999 means pick at random. An index out of range changes nothing but still resets the
			// timer.
			if( color == 999 ){
				GetComponent<Animator>().runtimeAnimatorController = skins[Random.Range(0, skins.Length)];
			}else if( color < skins.Length ){
				GetComponent<Animator>().runtimeAnimatorController = skins[color];
			}
			time = 0;
		}
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
	}
}
