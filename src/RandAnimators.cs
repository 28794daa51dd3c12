/*
 * On Awake, sets this object's animator controller from the current game theme, so
 * GameManager.Instance must already exist by then.
 */
using UnityEngine;

public class RandAnimators : MonoBehaviour {

	public RuntimeAnimatorController common;
	public RuntimeAnimatorController christmas;
	public RuntimeAnimatorController desert;
	public RuntimeAnimatorController football;

	void Awake(){
		if(GameManager.Instance.mGameTheme == GameTheme.ThemeChristmas){
			transform.GetComponent<Animator>().runtimeAnimatorController = christmas;
		}else if(GameManager.Instance.mGameTheme == GameTheme.ThemeDesert){
			transform.GetComponent<Animator>().runtimeAnimatorController = desert;
		}else if(GameManager.Instance.mGameTheme == GameTheme.ThemeBeach1 || GameManager.Instance.mGameTheme == GameTheme.ThemeBeach2){
			transform.GetComponent<Animator>().runtimeAnimatorController = desert;
		}else if(GameManager.Instance.mGameTheme == GameTheme.ThemeFootBall){
			transform.GetComponent<Animator>().runtimeAnimatorController = football;
		}else if(GameManager.Instance.mGameTheme == GameTheme.ThemeDeelight || GameManager.Instance.mGameTheme == GameTheme.ThemeBrown){
			transform.GetComponent<Animator>().runtimeAnimatorController = football;
		}else{
			transform.GetComponent<Animator> ().runtimeAnimatorController = common;
		}
	}

}
