// Stand-in for the BuildCircleMesh helper: builds a pie-slice mesh between two angles into the MeshFilter.
using UnityEngine;

/// <summary>
/// A disc of radius 0.5 (local units) cut to the slice from startAngle to endAngle, in degrees
/// measured clockwise from straight up. The mesh is rebuilt in LateUpdate whenever an angle has
/// changed, so a progress set during Update shows the same frame.
/// </summary>
public class BuildCircleMesh : MonoBehaviour
{
	const float Radius = 0.5f;
	const float DegreesPerSegment = 5f;

	public float startAngle;
	public float endAngle = 360f;

	Mesh mesh;
	float builtStart = float.NaN;
	float builtEnd = float.NaN;

	void Start()
	{
		Build();
	}

	void LateUpdate()
	{
		if (startAngle != builtStart || endAngle != builtEnd)
			Build();
	}

	void Build()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
			return;
		builtStart = startAngle;
		builtEnd = endAngle;

		float sweep = Mathf.Clamp(endAngle - startAngle, 0f, 360f);
		int segments = sweep <= 0f ? 0 : System.Math.Max(1, (int)System.Math.Ceiling(sweep / DegreesPerSegment));
		var vertices = new Vector3[segments + 2];
		var uv = new Vector2[segments + 2];
		var triangles = new int[segments * 3];
		vertices[0] = Vector3.zero;
		uv[0] = new Vector2(0.5f, 0.5f);
		for (int i = 0; i <= segments; i++)
		{
			float angle = (startAngle + sweep * i / System.Math.Max(1, segments)) * Mathf.PI / 180f;
			float x = Radius * (float)System.Math.Sin(angle), y = Radius * (float)System.Math.Cos(angle);
			vertices[i + 1] = new Vector3(x, y, 0f);
			uv[i + 1] = new Vector2(0.5f + x / (2f * Radius), 0.5f + y / (2f * Radius));
		}
		// Clockwise as seen from the camera (looking along +z), so the slice faces it.
		for (int i = 0; i < segments; i++)
		{
			triangles[3 * i] = 0;
			triangles[3 * i + 1] = i + 1;
			triangles[3 * i + 2] = i + 2;
		}

		if (mesh == null)
			mesh = new Mesh();
		mesh.triangles = new int[0];
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		filter.mesh = mesh;
	}
}
