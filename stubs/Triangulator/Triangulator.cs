// Stand-in for the Triangulator helper: fills a concave outline with triangles by ear clipping.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Triangulates the simple polygon whose corners are the points, in the order the edges give
/// (pairs of point indices joining each point to the next; empty: the points' own order).
/// </summary>
public class Triangulator
{
	const float Epsilon = 1e-6f;

	readonly List<Vector3> points;
	readonly List<int> edges;
	readonly Vector3 normal;

	public Triangulator(List<Vector3> points, List<int> edges, Vector3 normal)
	{
		this.points = points;
		this.edges = edges;
		this.normal = normal;
	}

	/// <summary>
	/// triangles: three point indices a triangle, wound so each faces along the normal
	/// (cross(b - a, c - a) points the normal's way). indices: the outline's point indices in the
	/// order walked. normals: one a triangle, 1 if it faces along the normal, 0 if it has no area.
	/// </summary>
	public void Fill(out int[] normals, out int[] triangles, out int[] indices)
	{
		List<int> outline = Outline();
		indices = outline.ToArray();

		// Plane coordinates: u and v span the plane, with u x v along the normal.
		Vector3 n = Normalized(normal.sqrMagnitude > Epsilon ? normal : new Vector3(0f, 0f, -1f));
		Vector3 u = Normalized(Cross(Math.Abs(n.x) < 0.9f ? new Vector3(1f, 0f, 0f) : new Vector3(0f, 1f, 0f), n));
		Vector3 v = Cross(n, u);
		var flat = new Dictionary<int, Vector2>();
		foreach (int i in outline)
			flat[i] = new Vector2(Dot(points[i], u), Dot(points[i], v));

		var remaining = new List<int>(outline);
		if (SignedArea(remaining, flat) < 0f)
			remaining.Reverse();

		var tris = new List<int>();
		var faces = new List<int>();
		while (remaining.Count > 3)
		{
			int ear = FindEar(remaining, flat);
			if (ear < 0)
			{
				// No ear: a corner without area (on a straight run) is dropped, else the least bad corner is cut.
				ear = FlattestCorner(remaining, flat);
			}
			int count = remaining.Count;
			int a = remaining[(ear + count - 1) % count], b = remaining[ear], c = remaining[(ear + 1) % count];
			if (Math.Abs(Corner(flat[a], flat[b], flat[c])) > Epsilon)
				AddTriangle(tris, faces, a, b, c);
			remaining.RemoveAt(ear);
		}
		if (remaining.Count == 3 && Math.Abs(Corner(flat[remaining[0]], flat[remaining[1]], flat[remaining[2]])) > Epsilon)
			AddTriangle(tris, faces, remaining[0], remaining[1], remaining[2]);

		triangles = tris.ToArray();
		normals = faces.ToArray();
	}

	/// <summary>The outline's point order from the edge pairs, or the points' order without them.</summary>
	List<int> Outline()
	{
		var order = new List<int>();
		if (edges != null && edges.Count >= 2)
		{
			var next = new Dictionary<int, int>();
			for (int i = 0; i + 1 < edges.Count; i += 2)
				next[edges[i]] = edges[i + 1];
			int at = edges[0];
			while (!order.Contains(at) && at >= 0 && at < points.Count)
			{
				order.Add(at);
				if (!next.TryGetValue(at, out at))
					break;
			}
			if (order.Count == points.Count)
				return order;
			order.Clear();
		}
		for (int i = 0; i < points.Count; i++)
			order.Add(i);
		return order;
	}

	void AddTriangle(List<int> tris, List<int> faces, int a, int b, int c)
	{
		Vector3 face = Cross(points[b] - points[a], points[c] - points[a]);
		if (Dot(face, normal) < 0f)
		{
			int t = b;
			b = c;
			c = t;
			face = -face;
		}
		tris.Add(a);
		tris.Add(b);
		tris.Add(c);
		faces.Add(face.sqrMagnitude > 0f ? 1 : 0);
	}

	/// <summary>A convex corner (counter-clockwise outline) whose triangle holds no other corner.</summary>
	static int FindEar(List<int> poly, Dictionary<int, Vector2> flat)
	{
		int count = poly.Count;
		for (int i = 0; i < count; i++)
		{
			Vector2 a = flat[poly[(i + count - 1) % count]], b = flat[poly[i]], c = flat[poly[(i + 1) % count]];
			if (Corner(a, b, c) <= Epsilon)
				continue;
			bool empty = true;
			for (int j = 0; j < count && empty; j++)
			{
				Vector2 p = flat[poly[j]];
				if (j == i || Same(p, a) || Same(p, b) || Same(p, c))
					continue;
				empty = !InTriangle(p, a, b, c);
			}
			if (empty)
				return i;
		}
		return -1;
	}

	static int FlattestCorner(List<int> poly, Dictionary<int, Vector2> flat)
	{
		int count = poly.Count, best = 0;
		float bestScore = float.MaxValue;
		for (int i = 0; i < count; i++)
		{
			float corner = Corner(flat[poly[(i + count - 1) % count]], flat[poly[i]], flat[poly[(i + 1) % count]]);
			float score = Math.Abs(corner) <= Epsilon ? float.MinValue : -corner;
			if (score < bestScore)
			{
				bestScore = score;
				best = i;
			}
		}
		return best;
	}

	/// <summary>Twice the signed area of a, b, c: positive when they turn counter-clockwise.</summary>
	static float Corner(Vector2 a, Vector2 b, Vector2 c)
	{
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	static bool InTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
	{
		return Corner(a, b, p) >= -Epsilon && Corner(b, c, p) >= -Epsilon && Corner(c, a, p) >= -Epsilon;
	}

	static float SignedArea(List<int> poly, Dictionary<int, Vector2> flat)
	{
		float area = 0f;
		for (int i = 0; i < poly.Count; i++)
		{
			Vector2 p = flat[poly[i]], q = flat[poly[(i + 1) % poly.Count]];
			area += p.x * q.y - q.x * p.y;
		}
		return area / 2f;
	}

	static bool Same(Vector2 p, Vector2 q)
	{
		return Math.Abs(p.x - q.x) <= Epsilon && Math.Abs(p.y - q.y) <= Epsilon;
	}

	static Vector3 Cross(Vector3 a, Vector3 b)
	{
		return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	static float Dot(Vector3 a, Vector3 b)
	{
		return a.x * b.x + a.y * b.y + a.z * b.z;
	}

	static Vector3 Normalized(Vector3 a)
	{
		return a * (1f / (float)Math.Sqrt(Dot(a, a)));
	}
}
