/*
 * Starts the sculptor tutorial at once if it is not consumed and the first Sculptor already has a
 * level above zero. Otherwise it listens for completed studio tasks until one targets a Sculptor
 * or the scene exits. Both handlers are removed together, so they can start the tutorial only
 * while subscribed.
 */
using Reborn.TaskManaging;
using UnityEngine;

/// <summary>
/// Tutorial for sculptor
/// </summary>
public class SculptorTutorial : CityTutorial 
{
	public override void Init (Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		bool _assinged = false;
		System.Collections.Generic.List<Sculptor> _entities;

		base.Init(_savedData, _t);

        if (!consumed)
        {
            if ((_entities = CityManager.Instance.GetEntitiesOfType<Sculptor>()) != null && _entities.Count > 0)
            {
                // Only the first Sculptor's level is checked.
                if (_entities[0].GetLevel() > 0)
                {
                    _assinged = true;
                    StartTutorial(false);
                }
            }

            if (!_assinged)
            {
                GameFSM.SceneExit += GameFSM_SceneExit;
                TaskManager<TaskTypes>.Instance.OnTaskComplete += OnTaskCompleted;
            }
        }
    }

	private void OnTaskCompleted( Reborn.TaskManaging.Task<TaskTypes> _task )
	{
		if( _task.type != TaskTypes.___COMPLETE_STUDIO_TASK___ )
		{
			return;
		}
		
		Sculptor _sculptor = _task.GetTarget() as Sculptor;
		// Studio tasks whose target is not a Sculptor are ignored.
		if( _sculptor != null)
		{
            StartTutorial(false);
		}
	}
	
	private void GameFSM_SceneExit ()
	{
		GameFSM.SceneExit -= GameFSM_SceneExit;
		TaskManager<TaskTypes>.Instance.OnTaskComplete -= OnTaskCompleted;
	}

	public override void StartTutorial (bool _skipQueue = false)
	{
		base.StartTutorial(_skipQueue);
		// This also runs when Init starts the tutorial directly, when nothing was subscribed, and
		// removing a handler that was never added has no effect.
		GameFSM.SceneExit -= GameFSM_SceneExit;
		TaskManager<TaskTypes>.Instance.OnTaskComplete -= OnTaskCompleted;
	}

	/// <summary>
	/// Stages other than 0 and 1 do nothing.
	/// </summary>
	protected override void UpdateStages ()
	{
		switch (CurrentStage) 
		{
		case 0:
			GFFWindow.CloseAll();
			ShowDialog (0, true);
			break;
		case 1:
			EndTutorialModule(false, true);
			break;
		}
	}
}
