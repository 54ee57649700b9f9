/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class AreaManager : MonoBehaviour
{
	

	void Start () {
	   
	}
	
	void Update () {
	
	}
	


}
