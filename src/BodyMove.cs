using UnityEngine;

public class BodyMove : MonoBehaviour {

	public SingleLegMove leftLeg;
	public SingleLegMove rightLeg;
	public bool isLeft=true;

	// Use this for initialization
	void Start () {
		// Each leg's otherLegMove fires the other leg's legMove, so the legs alternate, starting
		// with the left.
		leftLeg.otherLegMove += rightLeg.legMove;
		rightLeg.otherLegMove += leftLeg.legMove;
		leftLeg.Init (isLeft);
		rightLeg.Init (isLeft);
		leftLeg.legMove ();
	}
	
	// Update is called once per frame
	void Update () {
		// The body is destroyed once either leg reaches local x 75 or -75.
		if (leftLeg.transform.localPosition.x >= 75 || rightLeg.transform.localPosition.x <= -75)
		{
			Destroy(gameObject);
		}
	}
}
