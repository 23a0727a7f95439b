using UnityEngine;

public partial class DisableReceiveShadows : MonoBehaviour
{
	private void Start()
	{
		for (int i = 0; i < objects.Length; i++)
		{
			Renderer r = objects[i];
			// Every renderer in the array stops receiving shadows once, at Start.
			r.receiveShadows = false;
		}
	}
}
