using UnityEngine;

public partial class ChangeAnimationSpeed : MonoBehaviour
{
	void Start()
	{
		anim = GetComponentInChildren<Animation>();
		if (anim == null)
		{
			return;
		}
	}

	void Update()
	{
		if (anim != null)
		{
			// Runs every frame, so Speed changes apply immediately.
			anim[anim.clip.name].speed = Speed;
		}
	}
}
