using UnityEngine;

/// <summary>
/// A panel's background: a frame around a middle, built as a mesh of 3 x 3 pieces. Its owner sizes
/// it by its scale and then sends Calculate, which builds the mesh again so that the frame keeps
/// its width (border, in world units) at any scale while the middle stretches; the texture's frame
/// is uvBorder of it on each side.
/// </summary>
[System.Serializable]
public class MUI_Background : MonoBehaviour
{
	public float border = 0.1f;
	public float uvBorder = 0.25f;

	public virtual void Calculate()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if(!filter)
			filter = gameObject.AddComponent<MeshFilter>();
		if(filter.mesh == null)
			filter.mesh = new Mesh();
		Mesh mesh = filter.mesh;

		Vector3 scale = transform.lossyScale;
		float[] xs = Cuts(scale.x);
		float[] ys = Cuts(scale.y);
		float[] uvs = new float[]{ 0f, uvBorder, 1f - uvBorder, 1f };
		Vector3[] vertices = new Vector3[16];
		Vector2[] uv = new Vector2[16];
		for(int y = 0; y < 4; y++)
			for(int x = 0; x < 4; x++)
			{
				vertices[y * 4 + x] = new Vector3(xs[x], ys[y], 0f);
				uv[y * 4 + x] = new Vector2(uvs[x], uvs[y]);
			}
		int[] triangles = new int[54];
		int t = 0;
		for(int y = 0; y < 3; y++)
			for(int x = 0; x < 3; x++)
			{
				int v = y * 4 + x;
				triangles[t++] = v;
				triangles[t++] = v + 4;
				triangles[t++] = v + 1;
				triangles[t++] = v + 1;
				triangles[t++] = v + 4;
				triangles[t++] = v + 5;
			}
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
	}

	/// <summary>
	/// The four cuts of one side in local units: the edges and the frame's inner lines, border
	/// inside the edges in world units (half the side at most).
	/// </summary>
	float[] Cuts(float size)
	{
		float b = size == 0f ? 0.5f : Mathf.Min(0.5f, border / Mathf.Abs(size));
		return new float[]{ -0.5f, -0.5f + b, 0.5f - b, 0.5f };
	}
}
