/*
 * An asset that maps each metalevel to a min and max time and interpolates between them by
 * training progress.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class TrainingLossTimes : ScriptableObject
{
	public TrainingLossTimes.MinMaxTimeBundle[] times;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public float GetLossTime(int _metalevel, float _trainingLevel)
	{
		// _metalevel indexes times directly, so it must be in range.
		float minTime = this.times[_metalevel].minTime;
		float maxTime = this.times[_metalevel].maxTime;
		// Example: training 50 with a max of 100, min 10 and max 30 gives 20; Mathf.Lerp clamps
		// progress to 0..1.
		float progress = _trainingLevel / FighterManager.Instance.maxTraining;
		return Mathf.Lerp(minTime, maxTime, progress);
	}

	[Serializable]
	public class MinMaxTimeBundle
	{
		public float minTime;

		public float maxTime;
	}
}
