/*
 * Forwards animation events from a child model to the Enemy on its parent transform.
 */
using UnityEngine;

public class DeerAnimationScript : MonoBehaviour {

	Enemy deer;
	// Use this for initialization
	void Start () {
		deer = transform.parent.GetComponent<Enemy>();
	}

	public void DeerAnimationEvent(int animIndex){
		if(deer!=null){
			deer.DeerAnimationEvent(animIndex);
		}
	}	
}
