using UnityEngine;

public partial class ChangeVertexColorAwake : MonoBehaviour
{
	/// <summary>Colour the mesh's vertex colours are multiplied by.</summary>
	public Color color = Color.white;

	private void Awake()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		Color[] colors = mesh.colors;
		bool hasColors = colors.Length == vertices.Length;
		if (!hasColors)
			colors = new Color[vertices.Length];

		for (int i = 0; i < vertices.Length; i++)
		{
			// Existing vertex colours are multiplied by the tint; a mesh with no colours starts
			// from white here.
			colors[i] = (hasColors ? colors[i] : Color.white) * color;
		}

		mesh.colors = colors;
		// Passing true makes the mesh data no longer readable, so nothing can read or change it
		// afterwards.
		mesh.UploadMeshData(true);
	}
}
