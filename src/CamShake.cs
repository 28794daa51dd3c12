/*
 * Shake resets a timer to 1, and each frame offsets the local position saved in Start by a random
 * direction times ac at the timer times spread, the timer falling by m per second, then snaps
 * back.
 */
using UnityEngine;

public class CamShake : MonoBehaviour {
	public static CamShake cs;

	private Vector3 myLocalPos;

	public float myTime;

	public AnimationCurve ac;

	public float spread = 1;

	public float m = 1;

	void Start () {
		cs = this;
		myLocalPos = transform.localPosition;
	}

	public void Shake( float v) {
		myTime=1;
		spread = v;
	}


	void Update () {
		if (myTime > 0) {
			transform.localPosition = myLocalPos + Random.onUnitSphere * ac.Evaluate (myTime) * spread;
			myTime -= Time.deltaTime * m;
			if (myTime <= 0) {
				transform.localPosition = myLocalPos;
			}
		}
	}
}
