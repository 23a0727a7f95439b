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

		for (int i = 0; i < vertices.Length; i++)
		{
			// Existing vertex colours are multiplied by the tint, so a mesh with no colours gives
			// an empty array here.
			colors[i] *= color;
		}

		mesh.colors = colors;
		// Passing true makes the mesh data no longer readable, so nothing can read or change it
		// afterwards.
		mesh.UploadMeshData(true);
	}
}
