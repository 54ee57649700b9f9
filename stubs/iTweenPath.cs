// Stand-in for iTweenPath, the path component of the iTween editor tools, written here from its
// callers; not its code. It holds one path's points and the flags the game's areas read from it.
using UnityEngine;

public class iTweenPath : MonoBehaviour {
	public Vector3[] nodes;
	public bool canContainSingleEnemyVehicle, canContainMultipleEnemyVehicles, isLeft, isRight, giveFeedBackOnStop;

	/// <summary>The points of the active path on the object of that name, else null.</summary>
	public static Vector3[] GetPath(string requestedName) {
		foreach (iTweenPath path in FindObjectsOfType(typeof(iTweenPath)))
			if (path.name == requestedName) return path.nodes;
		return null;
	}
}
