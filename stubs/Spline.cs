// Stand-in for the spline helper that CustomPath calls, written here from its caller; not its code.
// The curve is iTween's through the points, walked by its length.
using UnityEngine;

public enum EasingType { Linear }

public static class Spline {
	public class Path {
		public Vector3[] points;
		public static explicit operator Path(Vector3[] points) => new Path { points = points };
	}

	/// <summary>
	/// Moves t, the share of the curve's length behind, on by speed units per second of game time,
	/// and returns the point there; without loop it stops at the end.
	/// </summary>
	public static Vector3 MoveOnPath(Path path, Vector3 currentPosition, ref float t, float speed, int traceResolution,
		EasingType easing, bool loop, bool useCache) {
		Vector3[] samples = new Vector3[traceResolution + 1];
		float[] steps = new float[traceResolution + 1];
		float length = 0;
		for (int i = 0; i <= traceResolution; i++) {
			samples[i] = iTween.PointOnPath(path.points, (float)i / traceResolution);
			if (i > 0) length += steps[i] = Vector3.Distance(samples[i - 1], samples[i]);
		}
		if (length <= 0) return samples[0];
		t += speed * Time.deltaTime / length;
		t = loop ? t % 1f : Mathf.Clamp01(t);
		float left = t * length;
		for (int i = 1; i <= traceResolution; i++) {
			if (left <= steps[i]) return samples[i - 1] + (samples[i] - samples[i - 1]) * (steps[i] > 0 ? left / steps[i] : 0);
			left -= steps[i];
		}
		return samples[traceResolution];
	}
}
