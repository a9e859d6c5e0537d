using UnityEngine;

/// <summary>
/// The road's stretches as flat quads (seen from above): a stretch runs from one track node to the
/// next and is three lanes of the given width wide. Its ends lie across the nodes' right axes, or
/// across the stretch itself from a bare point, or, at a bend (three points), along the bend's
/// bisector. IsPointInQuad tests a position against one, DrawQuad draws it in the editor.
/// </summary>
public static class GroundUtil
{
	public static bool IsPointInQuad(Vector3 point, Transform start, Transform end, float width)
	{
		Vector3 s1, s2, e1, e2;
		Edge(start.position, start.right, width, out s1, out s2);
		Edge(end.position, end.right, width, out e1, out e2);
		return InQuad(point, s1, e1, e2, s2);
	}

	public static bool IsPointInQuad(Vector3 point, Vector3 start, Transform end, float width)
	{
		Vector3 s1, s2, e1, e2;
		Edge(start, RightOf(end.position - start), width, out s1, out s2);
		Edge(end.position, end.right, width, out e1, out e2);
		return InQuad(point, s1, e1, e2, s2);
	}

	public static bool IsPointInQuad(Vector3 point, Vector3 start, Vector3 corner, Vector3 next, float width)
	{
		Vector3 s1, s2, e1, e2;
		QuadAtBend(start, corner, next, width, out s1, out s2, out e1, out e2);
		return InQuad(point, s1, e1, e2, s2);
	}

	public static void DrawQuad(Transform start, Transform end, float width)
	{
		Vector3 s1, s2, e1, e2;
		Edge(start.position, start.right, width, out s1, out s2);
		Edge(end.position, end.right, width, out e1, out e2);
		Draw(s1, e1, e2, s2);
	}

	public static void DrawQuad(Vector3 start, Transform end, float width)
	{
		Vector3 s1, s2, e1, e2;
		Edge(start, RightOf(end.position - start), width, out s1, out s2);
		Edge(end.position, end.right, width, out e1, out e2);
		Draw(s1, e1, e2, s2);
	}

	public static void DrawQuad(Vector3 start, Vector3 corner, Vector3 next, float width)
	{
		Vector3 s1, s2, e1, e2;
		QuadAtBend(start, corner, next, width, out s1, out s2, out e1, out e2);
		Draw(s1, e1, e2, s2);
	}

	private static Vector3 RightOf(Vector3 direction)
	{
		direction.y = 0f;
		return Vector3.Cross(Vector3.up, direction).normalized;
	}

	// The two ends of an edge across the road at centre, along right.
	private static void Edge(Vector3 centre, Vector3 right, float width, out Vector3 left, out Vector3 rightEnd)
	{
		right.y = 0f;
		right = right.normalized * (width * 1.5f);
		left = centre - right;
		rightEnd = centre + right;
	}

	// From start across the stretch, to the corner along the bisector of the two stretches.
	private static void QuadAtBend(Vector3 start, Vector3 corner, Vector3 next, float width, out Vector3 s1, out Vector3 s2, out Vector3 e1, out Vector3 e2)
	{
		Vector3 rightIn = RightOf(corner - start);
		Vector3 rightOut = RightOf(next - corner);
		Edge(start, rightIn, width, out s1, out s2);
		Vector3 bisector = (rightIn + rightOut).normalized;
		float cos = Vector3.Dot(bisector, rightIn);
		if (bisector.sqrMagnitude < 0.0001f || cos < 0.1f)
		{
			bisector = rightIn;
			cos = 1f;
		}
		Vector3 half = bisector * (width * 1.5f / cos);
		e1 = corner - half;
		e2 = corner + half;
	}

	// Whether point lies inside the convex quad a-b-c-d, seen from above.
	private static bool InQuad(Vector3 point, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
	{
		float s1 = Side(a, b, point), s2 = Side(b, c, point), s3 = Side(c, d, point), s4 = Side(d, a, point);
		bool hasNeg = s1 < 0f || s2 < 0f || s3 < 0f || s4 < 0f;
		bool hasPos = s1 > 0f || s2 > 0f || s3 > 0f || s4 > 0f;
		return !(hasNeg && hasPos);
	}

	private static float Side(Vector3 from, Vector3 to, Vector3 point)
	{
		return (to.x - from.x) * (point.z - from.z) - (to.z - from.z) * (point.x - from.x);
	}

	private static void Draw(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
	{
		Debug.DrawLine(a, b, Color.green);
		Debug.DrawLine(b, c, Color.green);
		Debug.DrawLine(c, d, Color.green);
		Debug.DrawLine(d, a, Color.green);
	}
}
