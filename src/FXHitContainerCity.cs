/*
 * Adds shout clips to the hit effects container and picks one at random.
 */
using UnityEngine;

public class FXHitContainerCity : FXHitContainerBase 
{
	public AudioClip[] shouts;

	public AudioClip GetRandomShout()
	{
		return shouts[Random.Range(0, shouts.Length)];
	}
}
