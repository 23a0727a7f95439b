using Reborn.TaskManaging;
using UnityEngine;

/// <summary>
/// Tutorial that will appear the first time an user has a celestial orb of a type that he have never used before, this will redirect the user to a sculptor to create a statue of that orbcolor. Consumable a per-type basis
/// </summary>
public partial class SculptorStatueTutorial : CityTutorial
{

	public override void Init (Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);

		// If a statue of this colour already has a level above zero, the tutorial starts at once;
		// otherwise it waits for a sculpture task of this colour.
		if(!consumed)
        {
			bool _hasAlreadyOne = false;

			System.Collections.Generic.List<SculptorStatue> _statues = CityManager.Instance.GetEntitiesOfType<SculptorStatue>();
			if( _statues != null && _statues.Count > 0)
			{
				foreach(SculptorStatue _statue in _statues)
				{
					if( _statue.GetLevel() > 0 && _statue.orbColor == orbColor)
					{
						_hasAlreadyOne = true;
						StartTutorial(false);
						break;
					}
				}
			}

			if(!_hasAlreadyOne)
            {
				GameFSM.SceneExit += GameFSM_SceneExit;
				TaskManager<TaskTypes>.Instance.OnTaskComplete += OnTaskCompleted;
			}
        }
    }

	private void OnTaskCompleted( Reborn.TaskManaging.Task<TaskTypes> _task )
	{
		// Only completed sculpture tasks matter; other task types are ignored.
		if( _task.type != TaskTypes.___COMPLETE_SCULPTURE_TASK___ )
		{
			return;
		}
		
		SculptorStatue _statue = _task.GetTarget() as SculptorStatue;
		if( _statue != null && _statue.orbColor == orbColor )
		{
			StartTutorial( false );
		}
	}
	
	private void GameFSM_SceneExit ()
	{
		// Both handlers are dropped on scene exit so they do not fire against a later scene.
		GameFSM.SceneExit -= GameFSM_SceneExit;
		TaskManager<TaskTypes>.Instance.OnTaskComplete -= OnTaskCompleted;
	}

	public override void StartTutorial (bool _skipQueue = false)
	{
		base.StartTutorial (_skipQueue);
		// Once started, the task and scene listeners are no longer needed; removing an absent
		// handler has no effect.
		GameFSM.SceneExit -= GameFSM_SceneExit;
		TaskManager<TaskTypes>.Instance.OnTaskComplete -= OnTaskCompleted;
	}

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
