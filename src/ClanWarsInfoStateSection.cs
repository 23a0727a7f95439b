/*
 * Shows the clan war summary panel for the in-war and preview states, and sends its three buttons
 * to the ranking, the war map scene or the enemy clan's profile. A parent calls Initialize, which
 * picks the visible sub-panel from ClanWarsManager's current state. Click handlers are attached
 * only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClanWarsInfoStateSection : MonoBehaviour
{
	[SerializeField]
	private RebornButton viewClansPointButton = null;

	[SerializeField]
	private RebornButton goToClanWarMap = null;

	[SerializeField]
	private RebornButton viewOtherClanButton = null;

	[SerializeField]
	private TeamScore teamAScore = null;

	[SerializeField]
	private TeamScore teamBScore = null;

	[SerializeField]
	private ScoreSection score = null;

	[SerializeField]
	private GameObject inWarInfoSection = null;

	[SerializeField]
	private GameObject previewInfoSection = null;

	private void OnEnable()
	{
		// Each subscription is removed in OnDisable, so a disabled panel gets no clicks and no
		// handler is added twice on re-enable.
		viewClansPointButton.OnClickEvent += ViewClansPointButton_OnClickEvent;
		goToClanWarMap.OnClickEvent += GoToClanWarMap_OnClickEvent;
		viewOtherClanButton.OnClickEvent += ViewOtherClanButton_OnClickEvent;
	}

	private void OnDisable()
	{
		viewClansPointButton.OnClickEvent -= ViewClansPointButton_OnClickEvent;
		viewOtherClanButton.OnClickEvent -= ViewOtherClanButton_OnClickEvent;
		goToClanWarMap.OnClickEvent -= GoToClanWarMap_OnClickEvent;
	}

	public void Initialize()
	{
		score.Initialize();
		// Only InWar and InPreview change the sub-panels; any other state leaves their active
		// flags as they were.
		if (ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar)
		{
			inWarInfoSection.SetActive(value: true);
			previewInfoSection.SetActive(value: false);
			teamAScore.RefreshInfo(ClanWarsManager.Instance.MyTeam);
			teamBScore.RefreshInfo(ClanWarsManager.Instance.EnemyTeam);
		}
		else if (ClanWarsManager.Instance.ClanWarState == ClanWarState.InPreview)
		{
			previewInfoSection.SetActive(value: true);
			inWarInfoSection.SetActive(value: false);
			// Both buttons show only in the City scene; in any other scene, such as the war scene,
			// they are hidden.
			goToClanWarMap.gameObject.SetActive(GameFSM.Instance.ActualGameStateBasedOnCurrentScene() == GameFSM.GameStates.City);
			viewOtherClanButton.gameObject.SetActive(GameFSM.Instance.ActualGameStateBasedOnCurrentScene() == GameFSM.GameStates.City);
		}
	}

	private void ViewClansPointButton_OnClickEvent(GameObject _source)
	{
		// Opens the ranking on the HUD that owns the current scene; in any other scene the click
		// does nothing.
		GameFSM.GameStates getActualGameState = GameFSM.Instance.ActualGameStateBasedOnCurrentScene();
		if (getActualGameState == GameFSM.GameStates.City)
		{
			CityHud.Instance.clanWarRanking.Open();
		}
		else if (getActualGameState == GameFSM.GameStates.ClanWars)
		{
			ClanWarsHud.Instance.clanWarRanking.Open();
		}
	}

	private void GoToClanWarMap_OnClickEvent(GameObject _source)
	{
		EventTracker.Instance.UIInteraction("GoTo", "ClanWars", "Scene");
		// All windows are closed before the scene change so none stays open over the war scene.
		GFFWindow.CloseAll();
		GameFSM.Instance.GoToClanWarsScene();
	}

	private void ViewOtherClanButton_OnClickEvent(GameObject _source)
	{
		string enemyClanId = ClanWarsManager.Instance.EnemyTeam.teamId;
		Clan.GetClanByID(enemyClanId, delegate(System.Collections.Generic.List<Clan> _clans, bool _succed)
		{
			// Unity's overloaded null check is true once this component is destroyed, so a late
			// reply from the clan lookup leaves a dead panel alone; only the first returned clan
			// is shown.
			if (!(this == null) && _succed)
			{
				CityHud.Instance.clanWindow.Open();
				CityHud.Instance.clanWindow.MyClanStateAsVisitorSimple(_clans[0]);
			}
		});
	}

	private void ViewClanButton_OnClickEvent(GameObject _source)
	{
		ViewOtherClanButton_OnClickEvent(null);
	}
}
