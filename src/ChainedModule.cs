/*
 * Builds a horizontal strip showing a chained match's progress. It holds a start bar, a stage or
 * checkpoint marker for each playable stage, round segments or a linking bar after each marker,
 * and a final bar. A running x offset, cont, grows by each piece's width and is stored per stage
 * through AddStagePosition, so CenterInCurrentStage can scroll the strip to the current stage.
 * Every clone goes into garbage, which ResetModule destroys at the start of each Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ChainedModule : MonoBehaviour
{
	public void Initialize(SerializableChainedMatch _chainedMacht, int _stage, int _round, bool _calledFromMainWindow, int _hqLevel)
	{
		int stageID;
		int totalRounds;
		int i;
		bool isPlayed;
		ChainedModuleScrollStage stage;
		ChainedModuleScrollStage checkpoint;
		bool bPlayed;
		ChainedModuleScrollBar round;
		ChainedModuleScrollBar bar;

		this.ResetModule();
		this.cont = 0;

		this.currentStage = _stage;
		this.currentRound = _round;
		this.calledFromMainWindow = _calledFromMainWindow;
		this.cont = this.START_SPACE + this.START_WIDTH;

		this.startBar.gameObject.SetActive(true);
		this.startBar.Initialize(this.currentStage > 0);
		this.finalBar.gameObject.SetActive(true);
		// The final bar is filled once the current stage equals the stage count.
		this.finalBar.Initialize(this.currentStage == _chainedMacht.GetStagesCount(true, _hqLevel));

		for (stageID = 0; stageID < _chainedMacht.GetStagesCount(false, _hqLevel); stageID++)
		{
			// A stage that cannot be played at this HQ level gets no marker, no segments and no
			// position.
			if(_chainedMacht.stages[stageID].StageCanBePlayed(stageID, _hqLevel) == false)
			{
				continue;
			}

			isPlayed = false;

			// A stage counts as played if it lies before the current stage. Outside the main
			// window, a multi-round stage (not CHAINED, SINGLE or RANDOM) up to and including the
			// current one also counts.
			if ((stageID < this.currentStage &&
				this.currentStage > 0) ||
				(this.calledFromMainWindow == false &&
				stageID < this.currentStage + 1 &&
				this.currentStage + 1 > 0 &&
				_chainedMacht.stages[stageID].matchMode != MatchMode.CHAINED &&
				_chainedMacht.stages[stageID].matchMode != MatchMode.SINGLE &&
				_chainedMacht.stages[stageID].matchMode != MatchMode.RANDOM))
			{
				isPlayed = true;
			}
			else
			{
				isPlayed = false;
			}

			if (_chainedMacht.stages[stageID].isCheckpoint == false)
			{
				// Templates are switched on before cloning so the clones start active, and all
				// four are switched off again after the loop.
				this.stageTemplate.gameObject.SetActive(true);
				stage = Instantiate(this.stageTemplate);
				stage.transform.SetParent(this.stageTemplate.transform.parent.transform, false);
				stage.transform.localPosition = new Vector3(0, 0, 0);
				stage.Initialize(_chainedMacht, stageID, isPlayed, this.calledFromMainWindow, _hqLevel);
				this.garbage.Add(stage.gameObject);
				this.cont += ChainedModule.STAGE_WIDTH;
			}
			else
			{
				this.checkpointTemplate.gameObject.SetActive(true);
				checkpoint = Instantiate(this.checkpointTemplate);
				checkpoint.transform.SetParent(this.stageTemplate.transform.parent.transform, false);
				checkpoint.transform.localPosition = new Vector3(0, 0, 0);
				checkpoint.Initialize(_chainedMacht, stageID, isPlayed, this.calledFromMainWindow, _hqLevel);
				this.garbage.Add(checkpoint.gameObject);
				this.cont += ChainedModule.CHECKPOINT_WIDTH;
			}

			// Positions are stored in the order they are added, so list indices count the shown
			// stages, not stage IDs.
			this.AddStagePosition(this.cont, stageID);

			if (_chainedMacht.stages[stageID].matchMode != MatchMode.CHAINED &&
			   _chainedMacht.stages[stageID].matchMode != MatchMode.SINGLE &&
			   _chainedMacht.stages[stageID].matchMode != MatchMode.RANDOM)
			{
				bPlayed = false;

				totalRounds = _chainedMacht.stages[stageID].GetRoundsCount(true, _hqLevel);
				for (i = 0; i < totalRounds; i++)
				{
					// A round is filled when its stage is behind the current one, or when it is in
					// the current stage and before the current round.
					if ((this.currentStage == stageID &&
						i < this.currentRound))
					{
						bPlayed = true;
					}
					else
					{
						bPlayed = false;
					}

					this.roundTemplate.gameObject.SetActive(true);
					round = Instantiate(this.roundTemplate);
					round.transform.SetParent(this.barTemplate.transform.parent.transform, false);
					round.transform.localPosition = new Vector3(0, 0, 0);
					round.Initialize(bPlayed || this.currentStage > stageID);
					this.garbage.Add(round.gameObject);
					this.cont += ChainedModule.ROUND_BAR_WIDTH;
				}
			}
			else
			{
				if (_chainedMacht.ThereIsAnotherStage(stageID, _hqLevel))
				{
					// Only a SINGLE or RANDOM stage with another stage after it gets a linking
					// bar, and the bar is filled once that stage is behind the current one.
					if (_chainedMacht.stages[stageID].matchMode == MatchMode.SINGLE || _chainedMacht.stages[stageID].matchMode == MatchMode.RANDOM)
					{
						this.barTemplate.gameObject.SetActive(true);

						bar = Instantiate(this.barTemplate);
						bar.transform.SetParent(this.barTemplate.transform.parent.transform, false);
						bar.transform.localPosition = new Vector3(0, 0, 0);

						bar.Initialize((stageID < this.currentStage && stageID != 0) || stageID < this.currentStage);

						this.garbage.Add(bar.gameObject);

						this.cont += ChainedModule.BAR_WIDTH;
					}
				}
			}
		}

		this.roundTemplate.gameObject.SetActive(false);
		this.barTemplate.gameObject.SetActive(false);
		this.checkpointTemplate.gameObject.SetActive(false);
		this.stageTemplate.gameObject.SetActive(false);

		this.finalBar.transform.SetAsLastSibling();
		// The end position uses a stage number past the list's size, so it always gets the offset.
		this.AddStagePosition(this.cont, this.stagesPosition.Count + 1);
		this.CenterInCurrentStage(_stage);
	}

	public void ResetModule()
	{
		int i;

		for (i = 0; i < this.garbage.Count; i++)
		{
			Destroy(this.garbage[i]);
		}

		this.garbage.Clear();
		this.stagesPosition.Clear();
	}

	public void AddStagePosition(int _position, int _stageNumber)
	{
		float offset = 0;

		// The offset is half the grandparent's width plus 70. An 800-wide area gives 470, so x 500
		// is stored as 970, while stage numbers 0 and 1 are stored as 0.
		Rect rect = this.transform.parent.transform.parent.GetComponent<RectTransform>().rect;
		offset = rect.width;
		offset /= 2;
		offset += 70;

		if (_stageNumber > 1)
		{
			this.stagesPosition.Add(_position + offset);
		}
		else
		{
			this.stagesPosition.Add(0);
		}
	}

	public void CenterInCurrentStage(int _stageNumber)
	{
		RectTransform scrollRoundsRect;
		float stagePositions;

		scrollRoundsRect = this.stageTemplate.transform.parent.GetComponent<RectTransform>();
		stagePositions = 0;

		// Stage numbers beyond the list fall back to the last entry, the end-of-strip position.
		if (_stageNumber >= this.stagesPosition.Count)
		{
			stagePositions = this.stagesPosition[this.stagesPosition.Count - 1];
		}
		else
		{
			stagePositions = this.stagesPosition[_stageNumber];
		}

		scrollRoundsRect.anchoredPosition = new Vector2(stagePositions, this.stageTemplate.transform.parent.GetComponent<RectTransform>().anchoredPosition.y);
	}
}
