/*
 * Starts a tutorial on the tint customization building at Init, but only when it is not consumed,
 * the tint inventory is not empty and such a building exists in the scene. Its stages show a
 * dialog, point at the building, point at its special button, then end.
 */
using UnityEngine;
using Reborn.TaskManaging;

public partial class TintBottleTutorial : CityTutorial
{
    
	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init (_savedData, _t);
		
		if (consumed)
			return;
		
		if (GameFSM.gameData.inventoryOfTints.Count <= 0)
			return;
		
		m_building = FindObjectOfType<CustomizationBuilding> ();
		
		if (m_building != null)
		{
			StartTutorial ();
		}
	}
	
	protected override void UpdateStages()
	{
		if (consumed)
			return;
		
		switch (CurrentStage) {
		case 0:	
			ShowDialog (-1, true);
			break;

		case 1:	
			float zoomAmount = 1.0f;
			CameraBehaviour.Instance.GoTo (m_building.gameObject.transform.position, 0.2f, true, zoomAmount);
			GameFSM.tutorialHelper.ShowArrow3D(m_building.gameObject, this, 0, true);
			m_building.onSelectBuilding += OnBuildingSelected;
			// Clearing the current selection means the player's next tap on the building raises
			// the selection event.
			CityManager.Instance.UnselectBuilding ();
			CityHud.Instance.buildingSelectedButtons.Close ();
			break;
		
		case 2:
			GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.specialButton, this, 40f);
			break;

		case 3:	
			EndTutorialModule (false, true);
			break;
		}
	}

	void OnBuildingSelected(Building building, bool isSelected)
	{
		// Deselection events are ignored; only selecting the building removes the handler and
		// resumes.
		if (isSelected)
		{
			m_building.onSelectBuilding -= OnBuildingSelected;
			
			Resume();
		}
	}
}
