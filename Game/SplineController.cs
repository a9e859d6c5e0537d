using UnityEngine;

/// <summary>
/// A curve through the children of splineRoot (in their order), taken in Duration seconds: a
/// Catmull-Rom curve through the nodes' positions, its rotation blended between the nodes'
/// rotations. The spline roads and the spline-moving obstacles use the same curve (Point, Rotation).
/// </summary>
public class SplineController : MonoBehaviour
{
	/// <summary>The parent of the curve's nodes; this object's "SplineNodes" child when not set.</summary>
	public Transform splineRoot;
	public float Duration = 10f;
	/// <summary>Whether the curve closes from its last node back to its first.</summary>
	public bool AutoClose;

	private Vector3[] positions = new Vector3[0];
	private Quaternion[] rotations = new Quaternion[0];

	/// <summary>
	/// Reads the nodes' world positions and rotations; with hideNodes the node objects are hidden,
	/// as in a run, where only the curve matters.
	/// </summary>
	public void Setup(bool hideNodes)
	{
		if (splineRoot == null)
			splineRoot = transform.FindChild("SplineNodes");
		if (splineRoot == null)
			return;
		int count = splineRoot.childCount;
		positions = new Vector3[count];
		rotations = new Quaternion[count];
		for (int i = 0; i < count; i++)
		{
			Transform node = splineRoot.GetChild(i);
			positions[i] = node.position;
			rotations[i] = node.rotation;
			if (hideNodes)
				node.gameObject.SetActive(false);
		}
	}

	public Vector3 getPointAtTime(float time)
	{
		return Point(positions, time / Duration, AutoClose);
	}

	public Quaternion GetQuaternionAtTime(float time)
	{
		return Rotation(rotations, time / Duration, AutoClose);
	}

	/// <summary>The Catmull-Rom curve through points at u (0 first point .. 1 last, or back to the first when closed).</summary>
	public static Vector3 Point(Vector3[] points, float u, bool closed)
	{
		int n = points.Length;
		if (n == 0)
			return Vector3.zero;
		if (n == 1)
			return points[0];
		int segments = closed ? n : n - 1;
		float s = Mathf.Clamp01(u) * segments;
		int i = Mathf.Min((int)s, segments - 1);
		float t = s - i;
		Vector3 p0 = points[Index(i - 1, n, closed)];
		Vector3 p1 = points[Index(i, n, closed)];
		Vector3 p2 = points[Index(i + 1, n, closed)];
		Vector3 p3 = points[Index(i + 2, n, closed)];
		float t2 = t * t, t3 = t2 * t;
		return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}

	/// <summary>The rotation at u, blended between the two nearest of rotations.</summary>
	public static Quaternion Rotation(Quaternion[] rotations, float u, bool closed)
	{
		int n = rotations.Length;
		if (n == 0)
			return Quaternion.identity;
		if (n == 1)
			return rotations[0];
		int segments = closed ? n : n - 1;
		float s = Mathf.Clamp01(u) * segments;
		int i = Mathf.Min((int)s, segments - 1);
		return Quaternion.Slerp(rotations[Index(i, n, closed)], rotations[Index(i + 1, n, closed)], s - i);
	}

	// An open curve repeats its end points; a closed one wraps round.
	private static int Index(int i, int n, bool closed)
	{
		if (closed)
			return ((i % n) + n) % n;
		return Mathf.Clamp(i, 0, n - 1);
	}
}
