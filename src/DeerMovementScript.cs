/*
 * At Start each deers[i] stops its first child's animation and walks linearly to movePos[i] at 2
 * units per second, so the two arrays pair by index. startDeerRunning clears doAlert. After 3
 * seconds it sends every Deer-tagged object to a flee point at 10 units per second.
 */
using UnityEngine;
using System.Collections;

public class DeerMovementScript : MonoBehaviour {

	public Transform[] deers;
	public Vector3[] movePos;
	public Transform[] fleePoint;
	public bool doAlert;

	// Use this for initialization
	void Start () {
		StartCoroutine(startMoving(0f));
	}

	IEnumerator startMoving(float delay){
		yield return new WaitForSeconds(delay);
		for(int i =0; i< deers.Length; i++){
			Transform deer = deers[i];
			deer.GetChild(0).animation.Stop();
			Vector3 pos = movePos[i];
			float dist = Vector3.Distance (deer.position, pos);
			float speed = 2.0f;
			// Distance is measured from each deer, so for example 10 units gives 5 s.
			float tim = dist/speed;
			iTween.MoveTo(deer.gameObject,iTween.Hash("position",pos,"time",tim,"easetype", iTween.EaseType.linear));
		}
	}

	void startDeerRunning(){
		doAlert = false;
		StartCoroutine(startRunning());
	}

	IEnumerator startRunning(){
		yield return new WaitForSeconds(3.0f);
		foreach(GameObject deer in GameObject.FindGameObjectsWithTag("Deer")){
			// The Enemy's int tag field, not the GameObject tag, picks the flee point, so it must
			// be a valid fleePoint index.
			Vector3 pos = fleePoint[deer.GetComponent<Enemy>().tag].position;
			float dist = Vector3.Distance (deer.transform.position, pos);
			float speed = 10.0f;
			float tim = dist/speed;
			iTween.MoveTo(deer,iTween.Hash("position",pos,"time",tim,"easetype", iTween.EaseType.linear, "oncomplete", "gameOver"));
		}
	}

	void gameOver(){
	}
}
