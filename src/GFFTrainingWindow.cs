/*
 * Lists gladiators for a training building. The window shows the building's class icon and clones
 * a template row for each gladiator, in the order CustomTrainingSortGladiator produces. It then
 * pads the list with empty slots up to minSlots and raises OnInitialize. FindGladiator maps a
 * fighter back to its training row.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public partial class GFFTrainingWindow : GFFGladiatorsActionWindow
{

	public delegate void InitializedHandler();
	public event InitializedHandler OnInitialize;

	public GFFTrainingWindow() : base() {}

	public override void Open(Building _building, CityFighter _highlighFighter, string _fromWhere){
		base.Open(_building, _highlighFighter, _fromWhere);

		TrainingBuilding trainingBuilding = _building.GetComponent<TrainingBuilding>();
		FighterTypes fighterType = trainingBuilding.type;
		classImg.sprite = FighterManager.Instance.GetClassSprite(fighterType);

		defaultInfo.gameObject.SetActive(true);
		CityFighter[] trainingAvailableFighters = CustomTrainingSortGladiator(fighterType);

		foreach(CityFighter fighter in trainingAvailableFighters){
			GameObject infoObject = Instantiate(defaultInfo.gameObject);
			infoObject.name = "Train " + fighter.Data.name;
			infoObject.transform.SetParent(defaultInfo.transform.parent, false);
			// Initialize returns the row component, and that is what goes into the list.
			GFFGladiatorActionInfo info = infoObject.GetComponent<GFFGladiatorActionInfo>().Initialize(fighter, _building, this);
			gladiatorListInfo.Add(info);
		}

		defaultInfo.gameObject.SetActive(false);


		int gladiatorsToShow = gladiatorListInfo.Count;

		for(int i = gladiatorsToShow; i < minSlots; ++ i){
			GFFEmptySlot slot = Instantiate(emptyInfo);
			slot.name = "Empty";
			slot.transform.SetParent(defaultInfo.transform.parent, false);
			slot.Initialize(true, RebornLocalization.Get("HIRE_MORE_GLADIATORS"));
			gladiatorListInfo.Add(slot);
		}

		if(OnInitialize != null){
			OnInitialize();
		}
	}

	public GFFGladiatorTrainingInfo FindGladiator(CityFighter _fighter){
		GFFGladiatorTrainingInfo info = null;

		// Iterates only the GFFGladiatorTrainingInfo entries of the list, skipping empty slots.
		foreach(GFFGladiatorTrainingInfo gladiatorInfo in gladiatorListInfo.OfType<GFFGladiatorTrainingInfo>()){
			if(gladiatorInfo.gladiator == _fighter){
				info = gladiatorInfo;
				break;
			}
		}

		// Returns null when the fighter has no training row.
		return info;
	}

	private CityFighter[] CustomTrainingSortGladiator(FighterTypes _type){
		CityFighter[] gladiators = CityManager.Instance.GetAllGladiators().ToArray();

		// The first pass moves fighters of the requested type to the front: each non-matching
		// position takes the last matching fighter found after it. Example with type A: [B,A,B,A]
		// becomes [A,A,B,B]. Order inside each group is not kept, so [B,A1,A2] becomes [A2,A1,B].
		for(int i = 0 ; i < gladiators.Length; ++ i){

			if(gladiators[i].Data.type != _type){
				int lastEditedElement = gladiators.Length - 1;

				while(lastEditedElement > i){
					if(gladiators[lastEditedElement].Data.type == _type){
						CityFighter temp = gladiators[lastEditedElement];
						gladiators[lastEditedElement] = gladiators[i];
						gladiators[i] = temp;
						break;
					}
					lastEditedElement --;
				}
			}
		}

		// The second pass reorders only the matching prefix. Other types stay at the tail and are
		// still returned, so every gladiator gets a row.
		int topClassLimit = 0;
		// now sort top elements
		for (int i = 0 ; i < gladiators.Length ; ++ i) {
			if (gladiators [i].Data.type != _type) {
				continue;
			} else {
				topClassLimit = i;
			}

			// Walks from the current fighter's position back to the start. It swaps a pair when
			// the later fighter can level up or promote and the earlier one cannot. Otherwise it
			// swaps when the training building accepts the later fighter and not the earlier one.
			for (int j = topClassLimit; j > 0; j--) {
				if (gladiators [j].Data.CanLevelUp () || gladiators [j].Data.CanPromote ()) {
					if (!gladiators [j - 1].Data.CanLevelUp () && !gladiators [j - 1].Data.CanPromote ()) {
						CityFighter temp = gladiators [j];
						gladiators [j] = gladiators [j - 1];
						gladiators [j - 1] = temp;
					}
					continue;
				} 
				// The cast requires myBuilding to be a TrainingBuilding.
				if (((TrainingBuilding)myBuilding).CanDoAction (gladiators [j], "TRAINING_BUILDING").canDoAction == true && ((TrainingBuilding)myBuilding).CanDoAction (gladiators [j - 1], "TRAINING_BUILDING").canDoAction == false) {
					CityFighter temp = gladiators [j];
					gladiators [j] = gladiators [j - 1];
					gladiators [j - 1] = temp;
				}
			}
		}
		return gladiators;
	}
}
