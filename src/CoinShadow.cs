/*
 * Pins a shadow to the ground line y = -5.58 below target and narrows it as target rises; Start
 * picks its sprite by theme.
 */
using UnityEngine;

public class CoinShadow : MonoBehaviour {
    public Transform target;
    public float gap;

	public Sprite[] spriteShadows;

	private SpriteRenderer img;

    private float shadowPosY= -5.58f;

    // Use this for initialization
    void Start()
    {
		img = GetComponent<SpriteRenderer> ();
		if(img)
			img.sprite = spriteShadows[(int)GameManager.Instance.mGameTheme];
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(target.position.x, shadowPosY, transform.position.z);
        // Width is 0.21 on the ground, 0.105 at 15 units above it, and zero at 30.
        transform.localScale = new Vector3((1-(target.position.y - shadowPosY)/30f)*0.21f, 0.45f, 1.0f);
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }
}
