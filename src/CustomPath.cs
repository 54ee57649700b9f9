/*
 * Copies pathObject's child positions, in child order, into paths at Start. Each frame it then
 * moves this object along them with Spline.MoveOnPath, keeping progress in t.
 */
using UnityEngine;

public class CustomPath : MonoBehaviour {
	public Vector3[] paths;
	float t = 0; // Time

	public GameObject pathObject;

	// Use this for initialization
	void Start () {
		paths = new Vector3[pathObject.transform.childCount];
		for(int i =0;i< pathObject.transform.childCount ;i ++){
			Debug.Log(pathObject.transform.GetChild(i).position);
			paths[i] = pathObject.transform.GetChild(i).position;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Spline.MoveOnPath((Spline.Path)paths, transform.position, ref t, speed: 40f, traceResolution:100,easing:EasingType.Linear, loop:false,useCache:false);
	}
}
