/*
 * Turns off shadow receiving once, at Start, on every listed renderer.
 */
using UnityEngine;

public partial class DisableReceiveShadows : MonoBehaviour
{
	public Renderer[] objects = new Renderer[0];

	private void Start()
	{
		for (int i = 0; i < objects.Length; i++)
		{
			Renderer r = objects[i];
			r.receiveShadows = false;
		}
	}
}
