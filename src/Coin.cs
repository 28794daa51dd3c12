/*
 * A coin pickup that falls under physics until Attach sticks it to a carrier, whose position it
 * copies each frame. Touching a CoinHole trigger hands movement to two chained iTween moves, first
 * above the hole and then down into it. After that, ThrowInHoleEnd scores, asks PickupManager for
 * another coin and destroys this one. A coin leaving the screen sideways is also replaced and
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {

	public bool isAttach;

	private Transform mParent;

	private bool isThrow = false;
	private Vector3 mHole = new Vector3(0, -6.5f, 0);

	// Use this for initialization
	void Start () {

	}

    IEnumerator DropOnGround()
    {
        yield return new WaitForSeconds(1.2f);
        SoundManager.Instance.PlaySoundByType(GameSoundType.CoinDown);
        yield return new WaitForSeconds(0.8f);
        SoundManager.Instance.PlaySoundByType(GameSoundType.CoinDown);
    }

    public void Attach(Transform parent)
    {
        isAttach = true;
        Destroy(GetComponent<CircleCollider2D>());
        // Gravity is off so the coin stays with the carrier instead of gaining speed between
        // position copies.
        GetComponent<Rigidbody2D>().gravityScale = 0;
        mParent = parent;
        transform.SetParent(parent);
        transform.Find("shadow").gameObject.SetActive(false);

		SoundManager.Instance.PlaySoundByType(GameSoundType.GetCoin);
    }

    void Update()
    {
		// Once thrown, iTween drives the position, so following the carrier and the off-screen
		// check are skipped.
		if (isThrow)
			return;
        if (isAttach)
        {
            transform.position = mParent.position;
        }

		if (transform.position.x >= GameManager.ScreenRight || transform.position.x <= GameManager.ScreenLeft)
		{
			PickupManager.Instance.SpawnCoin(0.3f);
			Destroy(gameObject);
		}
    }

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag.Equals("CoinHole"))
		{
			// The hole's position replaces the default in mHole before the tweens read it.
			mHole = other.gameObject.transform.position;
			isThrow = true;
			ThrowInHole();
			GetComponent<Renderer>().sortingLayerName = "Foreground";
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.tag.Equals("ground"))
		{
			SoundManager.Instance.PlaySoundByType (GameSoundType.CoinDown);
		}
	}

	public void ThrowInHole()
	{
       
        Hashtable hashtable = new Hashtable();
        hashtable.Add("easeType", iTween.EaseType.easeInOutCubic);
        hashtable.Add("time", 0.15f);
        hashtable.Add("loopType", "none");
        hashtable.Add("x", mHole.x);
        hashtable.Add("y", mHole.y + 2.5f);
        hashtable.Add("z", mHole.z);
        // iTween calls the named method on this object when the move ends, chaining into
        // ThrowInHoleDown.
        hashtable.Add("oncomplete", "ThrowInHoleDown");
        iTween.MoveTo(gameObject, hashtable);
    }

	public void ThrowInHoleDown(){
		Hashtable hashtable = new Hashtable ();
		hashtable.Add ("easeType", iTween.EaseType.easeInCubic);
		hashtable.Add ("time", 0.25f);
		hashtable.Add ("loopType", "none");
		hashtable.Add ("x", mHole.x);
		hashtable.Add ("y", mHole.y+0.5f);
		hashtable.Add ("z", mHole.z);
		hashtable.Add ("oncomplete","ThrowInHoleEnd");
		iTween.MoveTo (gameObject, hashtable);
	}

	public void ThrowInHoleEnd(){
		PickupManager.Instance.SpawnCoin(0.3f);
        GameManager.Instance.AddScore(1);
        GameManager.Instance.UpdateCoin(1);
		SoundManager.Instance.PlaySoundByType (GameSoundType.CoinInHole);
        Destroy(gameObject);
	}
}
