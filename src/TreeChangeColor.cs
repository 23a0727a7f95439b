/*
 * Tints the mesh's vertex colors by newColor once on Awake.
 */
using UnityEngine;

public partial class TreeChangeColor : MonoBehaviour {
	
	void Awake () {

        // Multiplying by white leaves every color unchanged, so the loop is skipped.
        if (newColor != Color.white)
        {
            Mesh mesh = GetComponent<MeshFilter>().mesh;
            Vector3[] vertices = mesh.vertices;
            Color[] colors = mesh.colors;
            int i = 0;
            while (i < vertices.Length)
            {
                colors[i] *= newColor;
                i++;
            }
            mesh.colors = colors;            
        }
    }
}
