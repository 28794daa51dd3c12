/*
 * Lifts, tilts and lowers a leg during one step, splitting stepSecond, which is copied from
 * LegManager in Awake. legMoveUp raises the leg by 10 over two thirds of the step, and legMoveDown
 * lowers it by 10 over the last third. Alongside, the tilt chain RotateUpdate0, 1 and 2 takes 1/6
 * + 1/2 + 1/3 of the step, so both finish together; at 1.8 s that is a 1.2 s rise, a 0.6 s fall
 * and tilts of 0.3, 0.9 and 0.6 s. moveUpEnd handles the landing.
 */
using UnityEngine;
using System.Collections;

public class SingleLegUpAndDown : MonoBehaviour
{
	public GameObject particleFootDust;
	private float  stepSecond;

	private void Awake(){
		
		stepSecond = LegManager.Instance.legStepSecond;
	}

	void Update()
	{

	}

	public void legMoveUp()
	{
		Hashtable args0 = new Hashtable();
		args0.Add("easeType", iTween.EaseType.linear);  
		args0.Add("time",stepSecond/3 * 2);
		args0.Add("loopType", "none");
		args0.Add ("y", 10);
		args0.Add ("oncomplete", "legMoveDown");		
		iTween.MoveBy (gameObject, args0);
		RotateUpdate0 ();
	}
	public void RotateUpdate0(){
		Hashtable args1 = new Hashtable();
		args1.Add("easeType", iTween.EaseType.linear);  
		args1.Add("time",stepSecond/6 );
		args1.Add("loopType", "none");
		args1.Add("rotation", new Vector3(0,0,-10));
		args1.Add("islocal", true);
		args1.Add ("oncomplete", "RotateUpdate1");
		
		iTween.RotateTo (gameObject, args1);
	}
	public void RotateUpdate1(){
		Hashtable args2 = new Hashtable();
		args2.Add("easeType", iTween.EaseType.linear);  
		args2.Add("time",stepSecond/2 );
		args2.Add("loopType", "none");
		args2.Add("rotation", new Vector3(0,0,10));
		args2.Add("islocal", true);
		args2.Add ("oncomplete", "RotateUpdate2");
		
		iTween.RotateTo (gameObject, args2);
	}
	public void RotateUpdate2(){
		Hashtable args2 = new Hashtable();
		args2.Add("easeType", iTween.EaseType.linear);  
		args2.Add("time",stepSecond/3 );
		args2.Add("loopType", "none");
		args2.Add("rotation", new Vector3(0,0,0));
		args2.Add("islocal", true);
		iTween.RotateTo (gameObject, args2);
	}

	public void legMoveDown(){
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.linear);  
		args.Add("time",stepSecond/3);
		args.Add("loopType", "none");
		args.Add("y", -10);
		args.Add ("oncomplete", "moveUpEnd");		
		iTween.MoveBy (gameObject, args);
	}
		
	private void moveUpEnd()
	{
		if (particleFootDust) {
			GameObject obj = Instantiate (particleFootDust, transform);
			obj.transform.localPosition = new Vector3 (0.3f, -4, 0);
		}

		// Sound and vibration come only from legs within 25 units of x = 0, and are muted during a
		// revive.
		if (Mathf.Abs(transform.position.x) < 25 && GameManager.Instance.isReviving == false) {
			SoundManager.Instance.PlaySoundByType (GameSoundType.FootStep);
			GameManager.Instance.HandheldVibrate();
		}

		// Needs a child named "Leg"; Reset and then enabling replays its scale tween on each
		// landing.
		if (transform.Find ("Leg").GetComponent<TweenScale> () != null) {
			transform.Find ("Leg").GetComponent<TweenScale> ().Reset ();
			transform.Find ("Leg").GetComponent<TweenScale> ().enabled = true;
		}

	}
}
