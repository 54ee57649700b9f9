using UnityEngine;

/// <summary>
/// Scales sizes given in pixels of the design resolution, 1280 x 720, to the current screen.
/// </summary>
public class Utils {
	private const float designWidth = 1280f;
	private const float designHeight = 720f;

	public static float getX(float x){
		return x * Screen.width / designWidth;
	}

	public static float getY(float y){
		return y * Screen.height / designHeight;
	}

	public static void makeMultiresObject(Transform t){
		t.localScale = new Vector3(getX(t.localScale.x), getY(t.localScale.y), t.localScale.z);
	}
}
