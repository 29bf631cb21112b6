// Stand-in for the iTween plug-in's iTween class (the iTween plug-in is not available here).
using System;
using UnityEngine;

/// <summary>The path helpers of iTween: a Catmull-Rom curve through a list of points.</summary>
public class iTween : MonoBehaviour
{
	/// <summary>
	/// The point at percent (0..1, clamped) along a smooth curve through the path's points. The
	/// curve passes through every point; a path whose first and last points are equal is closed
	/// smoothly.
	/// </summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		if (path == null || path.Length == 0)
			return Vector3.zero;
		int n = path.Length;
		if (n == 1)
			return path[0];

		Vector3[] c = new Vector3[n + 2];
		Array.Copy(path, 0, c, 1, n);
		bool closed = n > 2 && SamePoint(path[0], path[n - 1]);
		if (closed)
		{
			c[0] = path[n - 2];
			c[n + 1] = path[1];
		}
		else
		{
			c[0] = Extend(path[0], path[1]);
			c[n + 1] = Extend(path[n - 1], path[n - 2]);
		}

		if (percent < 0f) percent = 0f;
		if (percent > 1f) percent = 1f;
		int sections = n - 1;
		int i = Math.Min((int)Math.Floor(percent * sections), sections - 1);
		float u = percent * sections - i;

		return new Vector3(
			CatmullRom(c[i].x, c[i + 1].x, c[i + 2].x, c[i + 3].x, u),
			CatmullRom(c[i].y, c[i + 1].y, c[i + 2].y, c[i + 3].y, u),
			CatmullRom(c[i].z, c[i + 1].z, c[i + 2].z, c[i + 3].z, u));
	}

	/// <summary>As above, through the current positions of the transforms.</summary>
	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		if (path == null)
			return Vector3.zero;
		Vector3[] points = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++)
			points[i] = path[i].position;
		return PointOnPath(points, percent);
	}

	/// <summary>Editor gizmo drawing of the path; nothing is drawn here.</summary>
	public static void DrawPathGizmos(Transform[] path)
	{
	}

	// The point one step beyond 'end', continuing the line from 'previous'.
	static Vector3 Extend(Vector3 end, Vector3 previous)
	{
		return new Vector3(2f * end.x - previous.x, 2f * end.y - previous.y, 2f * end.z - previous.z);
	}

	static bool SamePoint(Vector3 a, Vector3 b)
	{
		return a.x == b.x && a.y == b.y && a.z == b.z;
	}

	// Cubic through b (u=0) and c (u=1) with tangents from a and d.
	static float CatmullRom(float a, float b, float c, float d, float u)
	{
		float u2 = u * u;
		float u3 = u2 * u;
		return 0.5f * ((2f * b) + (-a + c) * u + (2f * a - 5f * b + 4f * c - d) * u2 + (-a + 3f * b - 3f * c + d) * u3);
	}
}
