using UnityEngine;

/// <summary>On a path object: the speed of the enemies that Area puts on that path.</summary>
public class Speed : MonoBehaviour {
	public float speed;
}
