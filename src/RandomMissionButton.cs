/*
 * Map button for a random mission that shows the mission's total power and, when the snapshot has
 * an end date, counts down once per second until the mission is taken off the map.
 */
using System;
using DG.Tweening;
using Reborn.TaskManaging;
using UnityEngine;

public partial class RandomMissionButton : AbstractMissionButton
{
	public override bool Setup(MapMission _mission)
	{
		base.Setup(_mission);
		this.randomMapMission = (_mission as RandomMapMission);
		this.power.Text = this.randomMapMission.RandomMatchSnapshot.totalPower.ToString();
		if (this.timeLeftLabel != null && this.randomMapMission.RandomMatchSnapshot.HasEndDate())
		{
			base.InvokeRepeating("RefreshTime", 0f, 1f);
		}
		return true;
	}

	private void RefreshTime()
	{
		if (this.randomMapMission == null)
		{
			base.CancelInvoke("RefreshTime");
			return;
		}
		TimeSpan? timeSpan = this.randomMapMission.RandomMatchSnapshot.GetEndDate() - TimeManager.Instance.GetServerTime();
		// A null difference counts as zero seconds, so the removal sequence runs at once; with
		// 90.4 seconds left, the label shows 90.4 seconds formatted as a date.
		float secondsLeft = (timeSpan == null) ? 0f : ((float)timeSpan.Value.TotalSeconds);
		if (secondsLeft <= 1f)
		{
			Sequence sequence = MapManager.Instance.consumeLastChallengeState.RemoveChallengeFromMapSequence(this.randomMapMission);
			if (sequence != null)
			{
				sequence.Play<Sequence>();
			}
		}
		else
		{
			this.timeLeftLabel.Text = Task<TaskTypes>.GetFormatedDate(secondsLeft);
		}
	}
}
