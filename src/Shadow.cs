/*
 * Keeps a shadow at its own height, following the target horizontally at a fixed offset and
 * narrowing as the target rises. Init must run before Update so the start height and side are set.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

	public Transform target;
	public float gap;

	public Sprite[] spriteShadows;

	float initPosY;
	bool isLeft = true;

	SpriteRenderer img;
	// Use this for initialization
	public void Init ( bool dirLeft ) {
		initPosY = target.position.y;
		isLeft = dirLeft;

		img = GetComponent<SpriteRenderer>();
		if (img) {
			// The theme's enum value is used directly as an index into spriteShadows.
			img.sprite = spriteShadows[ (int)GameManager.Instance.mGameTheme ];
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( isLeft ){
			transform.position = new Vector3( target.position.x + gap, transform.position.y, transform.position.z );
		}else{
			transform.position = new Vector3( target.position.x - gap, transform.position.y, transform.position.z );
		}

		// Width shrinks by 1/30 per unit above the start height, so a target 6 units up gives 0.2
		// and a width of 0.8.
		float scale = (target.position.y - initPosY)/30f;
		transform.localScale = new Vector3( 1f - scale, 0.6f, 1f );
	}

}
