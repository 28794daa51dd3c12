/*
 * Keeps a full-screen sprite alive across scene loads and shows it while a level is loading. Once
 * Fade is called, it eases the sprite's alpha toward zero, then resets it to opaque and hides it.
 */
using UnityEngine;

public class BlackFade : MonoBehaviour {

	public SpriteRenderer spiteBg;

	private float alphaTarget;
	private float Delay = 5;
	private float Alpha;

	private bool fade = false;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad( gameObject );
	}
	
	void OnEnable(){
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.isLoadingLevel) {
			spiteBg.gameObject.SetActive( true );
		}


		if (fade) {
			Alpha = spiteBg.color.a;
			// With Delay 5 and a 0.02 s frame, the step is 0.1, so alpha goes 1, 0.9, 0.81 and
			// eases out instead of falling linearly.
			Alpha = Mathf.Lerp (Alpha, alphaTarget, Delay * Time.deltaTime);
			spiteBg.color = new Color (1f, 1f, 1f, Alpha);
		} 

		// Below 0.1 the fade counts as finished, and the sprite is made ready for the next loading
		// screen.
		if(Mathf.Abs(0 - Alpha) < 0.1f ){
			spiteBg.color = new Color (1f, 1f, 1f, 1f);
			Alpha = 1;
			alphaTarget = 1;
			fade = false;
			spiteBg.gameObject.SetActive( false );
		}
	}

	public void Fade ()
	{
		fade = true;
		alphaTarget = 0;
	}
}
