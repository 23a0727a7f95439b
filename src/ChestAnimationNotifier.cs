/*
 * Relays four chest animation moments to listeners: each public method raises its matching
 * parameterless event.
 */
using UnityEngine;

public class ChestAnimationNotifier : MonoBehaviour
{
	public delegate void AnimationNotifyHandler();
	public event AnimationNotifyHandler OnHitGround;
	public event AnimationNotifyHandler OnIdleMove;
	public event AnimationNotifyHandler OnChestOpened;
	public event AnimationNotifyHandler OnChestShake;

	public void HitGroundEvent()
	{
		// Each raise checks for null first, because invoking an event with no subscribers would
		// throw a NullReferenceException.
		if( OnHitGround != null )
			OnHitGround();
	}

	public void IdleMoveEvent()
	{
		if( OnIdleMove != null )
			OnIdleMove();
	}

	public void OpenChestEvent()
	{
		if( OnChestOpened != null )
			OnChestOpened();
	}

	public void ShakeChestEvent()
	{
		if( OnChestShake != null )
			OnChestShake();
	}
}
