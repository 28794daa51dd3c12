/*
 * Chooses the background clip for the current game theme and starts it on this object's audio
 * source.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicManager : MonoBehaviour {
	
	public static MusicManager instance;

	public AudioClip musicChristmas;
	public AudioClip musicCommon;
	public AudioClip musicDesert;
	public AudioClip musicBeach;
	public AudioClip musicFootball;
	/// <summary>
	/// Set in Awake so other code can reach the last-loaded instance.
	/// </summary>
	void Awake(){
		instance = this;	
	}

	public void SwitchMusic () {
	
		// The common clip is the default and stays for any theme not matched below; both beach
		// themes share one clip.
		GetComponent<AudioSource>().clip = musicCommon;

		if(GameManager.Instance.mGameTheme == GameTheme.ThemeChristmas){
			// christmas
			GetComponent<AudioSource>().clip = musicChristmas;
		}else if(GameManager.Instance.mGameTheme == GameTheme.ThemeDesert){
			// desert
			GetComponent<AudioSource>().clip = musicDesert;
		}else if(GameManager.Instance.mGameTheme == GameTheme.ThemeFootBall){
			// football
			GetComponent<AudioSource>().clip = musicFootball;
		}else if(GameManager.Instance.mGameTheme == GameTheme.ThemeBeach1 || GameManager.Instance.mGameTheme == GameTheme.ThemeBeach2){
			// beach
			GetComponent<AudioSource>().clip = musicBeach;
		}

		GetComponent<AudioSource>().Play();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
