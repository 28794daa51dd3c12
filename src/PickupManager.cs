/*
 * After a delay, drops one pickup from height 15 at either the left or the right edge of the play
 * area. Init must run first so the edges sit four units inside the game manager's screen bounds;
 * otherwise the inspector values are used.
 */
using UnityEngine;

public class PickupManager : MonoBehaviour {

	public static PickupManager Instance;

	public GameObject pickupFootballGift;
	public GameObject pickupGift;
	public GameObject pickupCandy;
	public GameObject pickupFootball;

	public GameObject[] pickups;

	public float dropRangeLeft;//左边
	public float dropRangeRight;//右边
	public float pickupDeliveryTime = 5f;

	void Awake()
	{
		Instance = this;
	}
	// Use this for initialization
	public void Init () {
		dropRangeLeft = GameManager.ScreenLeft + 4f;
		dropRangeRight = GameManager.ScreenRight - 4f;
	}

	public void SpawnCoin(float delay)
	{
		Invoke ("DeliverPickup", delay);
	}

	public void DeliverPickup()
	{
		float dropX = dropRangeLeft;
		// The integer Random.Range excludes its maximum, so this gives 0 or 1, an even chance of
		// the right edge.
		if (Random.Range(0, 2) < 1) {
			dropX = dropRangeRight;
		}

		Vector3 deliverPos = new Vector3(dropX, 15f, 1f);

		int randIndex = Random.Range(0, pickups.Length);
		// One roll in ten gives a gift. Otherwise the theme decides, and only themes other than
		// Christmas and football use the random pickups entry.
		if( Random.Range (0,10) < 1 ){
			if(GameManager.Instance.mGameTheme == GameTheme.ThemeFootBall)
				Instantiate (pickupFootballGift, deliverPos, Quaternion.identity);
			else
				Instantiate (pickupGift, deliverPos, Quaternion.identity);
		}else{
			if(GameManager.Instance.mGameTheme == GameTheme.ThemeChristmas)
				Instantiate (pickupCandy, deliverPos, Quaternion.identity);
			else if(GameManager.Instance.mGameTheme == GameTheme.ThemeFootBall)
				Instantiate (pickupFootball, deliverPos, Quaternion.identity);
			else
				Instantiate (pickups[randIndex], deliverPos, Quaternion.identity);
		}
	}
	
}
