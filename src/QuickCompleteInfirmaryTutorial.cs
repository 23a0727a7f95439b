using UnityEngine;
using Reborn.TaskManaging;

/// <summary>
/// Used when the user has taken too long to bring the challenge skulls, this tutorial is meant to introduce the concept of quicken healing times. Non-consumable tutorial.
/// </summary>
public partial class QuickCompleteInfirmaryTutorial : TutorialConsumableStage
{
	private Reborn.TaskManaging.Task<TaskTypes> cachedTask;

	protected bool hasStarted = false;

	public override void Init (Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init (_savedData, _t);
		// Reset on every init so a loaded save never starts as already running.
		hasStarted = false;
		
		if(!consumed)
        {
			// Listening only while unconsumed; finishing the infirmary tutorial makes this hint
			// unnecessary.
			myManager.OnTutorialComplete += new Tutorial.TutorialCompleteDelegate(HandleOnTutorialComplete);
        }
    }

	private void HandleOnTutorialComplete ( System.Type _stage )
    {
		if( _stage == typeof( BuildInfirmaryTutorial ) )
        {
			Skip();
        }
    }

	protected override void UpdateStages ()
	{
		
	}

}
