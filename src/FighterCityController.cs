/*
 * Handles a city fighter's idle training loop, its sounds and its look-at IK. OnEnable subscribes
 * to animation-notifier events that play attack, shout, taunt and block sounds, and to manual-task
 * notices; OnDisable removes the same handlers. StartTraining starts a coroutine that fires attack
 * triggers at random intervals until StopTraining is called, or until a training or level-up task
 * targets this fighter. Initialize sets the Animator that the training methods and the IK use.
 */
using UnityEngine;
using Reborn.TaskManaging;
using System.Collections;

public partial class FighterCityController : MonoBehaviour 
{
	private void Awake()
	{
		myCityFighter = GetComponent<CityFighter>();
	}

	public void Initialize()
	{
		myAnimator = GetComponent<Animator>();
	}

	private void OnEnable()
	{
		animationNotifier = GetComponent<AnimationNotifier>();

		if(animationNotifier != null)
		{
			animationNotifier.OnAttackStart += HandleOnAttackStart;
			animationNotifier.OnTaunt += HandleOnTaunt;
			animationNotifier.OnDummyBlock += HandleOnDummyBlock;
			animationNotifier.OnShout += HandleOnShout;
		}

		if(TaskManager<TaskTypes>.Instance != null)
		{
			TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnManualTask;
		}
	}

	private void HandleOnAttackStart(float _value)
	{
		SoundManager.Instance.Play3DSound(fxContainer.GetSoundClip(fxContainer.soundFxAttackStart),
		transform.position, Random.Range(0.8f, 1.2f), SoundManager.SoundMangerAudiomixers.Sfx);
	}

	/// <summary>
	/// A shout event can carry its own AudioClip; if the parameter is null or not a clip, a clip
	/// from the shout set is used.
	/// </summary>
	private void HandleOnShout(Object _parameter)
	{
		AudioClip clip = _parameter as AudioClip;

		if (clip == null)
		{
			clip = fxContainer.GetSoundClip(fxContainer.shouts);
		}

		SoundManager.Instance.Play2DSound(clip, defaultPitchMultiplier, SoundManager.SoundMangerAudiomixers.VoiceOver);	
	}

	private void HandleOnDummyBlock()
	{
		SoundManager.Instance.Play2DSound(fxContainer.GetSoundClip(fxContainer.soundFxMetal), defaultPitchMultiplier, SoundManager.SoundMangerAudiomixers.VoiceOver);	
	}

	private void HandleOnTaunt()
	{
		SoundManager.Instance.Play2DSound(fxContainer.GetSoundClip(fxContainer.shouts), defaultPitchMultiplier, SoundManager.SoundMangerAudiomixers.VoiceOver);	
	}

	private void OnDisable()
	{
		if(animationNotifier != null)
		{
			animationNotifier.OnAttackStart -= HandleOnAttackStart;
			animationNotifier.OnTaunt -= HandleOnTaunt;
			animationNotifier.OnDummyBlock -= HandleOnDummyBlock;
			animationNotifier.OnShout -= HandleOnShout;
		}

		if (TaskManager<TaskTypes>.Instance != null)
		{
			TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnManualTask;
		}
	}

	public void StartTraining()
	{
		if (alreadyTraining == false)
		{
			myAnimator.Play("Idle");
			trainingCoroutine = StartCoroutine(Training());
			alreadyTraining = true;
		}
	}

	public void StopTraining()
	{
		alreadyTraining = false;
		
		if (trainingCoroutine != null)
		{
			StopCoroutine(trainingCoroutine);
			trainingCoroutine = null;
		}
		
		myAnimator.Play("Idle");
	}

	/// <summary>
	/// Calls are ignored while allowLookAt is false; passing null clears the target, and
	/// OnAnimatorIK then resets the weight.
	/// </summary>
	public void ToogleLookAt(Transform _lookAtTarget)
	{
		if (allowLookAt)
		{
			lookAtTarget = _lookAtTarget;
		}
	}

	private IEnumerator Training()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(2f, 7f));

			myAnimator.SetTrigger("attack");

			// A value above 0.7 comes up about 30% of the time, so roughly one attack in three
			// also plays a pitched attack sound.
			if (Random.Range(0f, 1f) > 0.7f)
			{
				SoundManager.Instance.Play3DSound(fxContainer.GetSoundClip(
				fxContainer.soundFxAttackStart),transform.position, Random.Range(0.8f,1.15f), 
				SoundManager.SoundMangerAudiomixers.Sfx);
			}

			if (alreadyTraining)
			{
				// Each pass starts a new coroutine and ends itself, and the handle is updated so
				// that StopTraining stops the pass that is running.
				trainingCoroutine = StartCoroutine("Training");
			}

			yield break;
		}
	}

	private void OnAnimatorIK(int layerIndex)
	{
		if (lookAtTarget != null)
		{
			AnimatorStateInfo currentAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);

			if (currentAnimatorStateInfo.IsName("Idle"))
			{
				myAnimator.SetLookAtWeight(
					currentWeight,
					ikWeights.x,ikWeights.y,ikWeights.z,
					ikWeights.w);

				myAnimator.SetLookAtPosition(lookAtTarget.position);

                // The weight eases toward 1. At 60 fps each frame closes about 0.55% of the gap,
                // so from 0 it reaches about 0.28 after one second.
                currentWeight = Mathf.Lerp(currentWeight, 1f, Time.deltaTime * 0.33f);
			}
            else
            {
                currentWeight = 0f;
            }
		}
		else
		{
			currentWeight = 0f;
		}
	}

	private void HandleOnManualTask(Task<TaskTypes> _task)
	{
		if(_task.type != TaskTypes.TRAINING && _task.type != TaskTypes.LEVELING_UP)
		{
			return;
		}

		// Fighters are matched by data id, not by object reference.
		if(_task.GetTarget() != null)
		{
			CityFighter fighter = _task.GetTarget() as CityFighter;

			if(fighter.Data.id == myCityFighter.Data.id)
			{
				StopTraining();
			}
		}
	}
}
