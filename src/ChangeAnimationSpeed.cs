/*
 * Each frame, sets the child Animation's default clip speed to Speed.
 */
using UnityEngine;

public partial class ChangeAnimationSpeed : MonoBehaviour
{
    public float Speed = 1f;
    private Animation anim;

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
			anim[anim.clip.name].speed = Speed;
		}
	}
}
