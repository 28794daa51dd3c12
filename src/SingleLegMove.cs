/*
 * One leg of a walking body. legMove starts the linked SingleLegUpAndDown lift and tweens this
 * object sideways by stepLength over stepSecond; when the tween ends it invokes otherLegMove and
 * shakes the camera. stepSecond is copied from LegManager in Awake, fixing this leg's pace for its
 * lifetime.
 */
using UnityEngine;
using System.Collections;

public class SingleLegMove : MonoBehaviour
{
	public float stepLength;
	public bool isLeft = true;
	public SingleLegUpAndDown upAndDownAnim;
	public delegate void LegMove();
	public LegMove otherLegMove;
	public GameObject legObj;
	public Shadow footShadow;

	private float  stepSecond;

	private void Awake(){

		stepSecond = LegManager.Instance.legStepSecond;
	}

	/// <summary>
	/// Sorting orders 10 to 16 set which leg draws in front, depending on the walking direction.
	/// </summary>
	public void Init(bool dirLeft){
		if (dirLeft) {
			if (isLeft) {
				legObj.GetComponent<SpriteRenderer> ().sortingOrder = 14;
			} else {
				legObj.GetComponent<SpriteRenderer> ().sortingOrder = 16;
			}
		} else {
			if (isLeft) {
				legObj.GetComponent<SpriteRenderer> ().sortingOrder = 12;
			} else {
				legObj.GetComponent<SpriteRenderer> ().sortingOrder = 10;
			}
		}
		footShadow.Init (dirLeft);
	}

	public void legMove()
	{
		upAndDownAnim.legMoveUp ();
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.linear);  
		args.Add("time",stepSecond);
		args.Add("loopType", "none");
		args.Add ("x", stepLength);
		// iTween calls oncomplete by name on this object, so renaming legMoveEnd breaks the chain
		// without a compile error.
		args.Add ("oncomplete", "legMoveEnd");
		iTween.MoveBy (gameObject, args);
		
	}

	private void legMoveEnd()
	{
		otherLegMove.Invoke();
		CamShake.cs.Shake (0.05f);
	}
}
