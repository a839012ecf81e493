/*
 * Moves the object upward in local space each frame and wraps it back to startY once it passes
 * endY.
 */
using UnityEngine;

public class CloudFx : MonoBehaviour {

	public float startY;
	public float endY;
	public float speed = 5.0f;

	// Update is called once per frame
	void Update () {
	
		// Each frame moves up by speed times frame time, capped at one unit.
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, transform.localPosition + Vector3.up, speed * Time.deltaTime);

		if(transform.localPosition.y > endY){
			// The reset also forces local z to zero.
			transform.localPosition = new Vector3(transform.localPosition.x, startY, 0f);
		}

	}

}
