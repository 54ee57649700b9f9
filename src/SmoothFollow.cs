using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	// The target we are following
	public Transform target;
	public float X;
	public float Y;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	public void SetTarget(Transform target_){
		target = target_;
		// Snaps to the target at once, so an unassigned target throws here.
		transform.position = target.position;
	}

	void LateUpdate () {
		// Early out if we don't have a target
		if (!target)
			return;
		
		// The height is kept from the previous frame: only X and Z follow the target, so distance,
		// height and the dampings have no effect.
		float currentHeight = transform.position.y;
		
		transform.position = target.position;

		transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);
		transform.LookAt (target);
	}
}
