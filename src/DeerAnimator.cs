using UnityEngine;

public class DeerAnimator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Keeps physics from moving the model so the animation drives it.
		gameObject.rigidbody.isKinematic = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
