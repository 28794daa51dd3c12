/*
 * A gift pickup that behaves like a coin but starts under a carrier parent. The first ground hit
 * or the first Attach, whichever comes first, plays the Land animation, detaches from that parent
 * and destroys it, and adds a Rigidbody2D so physics takes over; landed keeps this from running
 * twice. Scoring through the hole works as for a coin but credits three coins.
 */
using UnityEngine;
using System.Collections;

public class Gift : MonoBehaviour {

	public bool isAttach;
	public Animator anim;
	private bool landed;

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
        if (!landed)
        {
            anim.SetTrigger("Land");
            Transform emptyT = transform.parent;
            // Detaching first keeps the gift alive when its old parent is destroyed next.
            transform.parent = null;
            if (emptyT.gameObject != null) Destroy(emptyT.gameObject);
            gameObject.AddComponent<Rigidbody2D>();
            landed = true;
        }

        isAttach = true;
        Destroy(GetComponent<CircleCollider2D>());
        // The rigidbody here is the one added above or when landing on the ground.
        GetComponent<Rigidbody2D>().gravityScale = 0;
		GetComponent<Rigidbody2D>().mass = 0;
        mParent = parent;
        transform.SetParent(parent);
        transform.Find("shadow").gameObject.SetActive(false);
		SoundManager.Instance.PlaySoundByType(GameSoundType.GetCoin);
    }

    void Update()
    {
		// Once thrown, iTween alone moves the gift.
		if (isThrow)
			return;
        if (isAttach)
        {
            transform.position = mParent.position;
        }

		// Leaving the screen sideways destroys the gift and asks PickupManager for a coin, not
		// another gift.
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
			// The hole position is read before the tweens start, which target 2.5 and then 0.5
			// units above it.
			mHole = other.gameObject.transform.position;
			isThrow = true;
			ThrowInHole();
			GetComponent<Renderer>().sortingLayerName = "Foreground";
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		// After landing, ground contacts do nothing; unlike a coin, no sound plays here.
		if (collision.gameObject.tag.Equals("ground")&&!landed)
		{
			anim.SetTrigger("Land");
			Transform emptyT = transform.parent;
			transform.parent = null;
			if (emptyT.gameObject != null) Destroy(emptyT.gameObject);
            if (gameObject.GetComponent<Rigidbody2D>()==null)
            {
                gameObject.AddComponent<Rigidbody2D>();
            }
			landed = true;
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
        // One point of score but three coins, against one coin for a Coin.
        GameManager.Instance.UpdateCoin(3);
		SoundManager.Instance.PlaySoundByType (GameSoundType.CoinInHole);
        Destroy(gameObject);
	}
}
