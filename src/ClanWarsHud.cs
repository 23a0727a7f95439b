/*
 * Builds the clan war HUD: on Awake it instantiates each window prefab under a canvas child of
 * this object, wires the button and capture point click events, and shows either the spectator or
 * the rewards UI based on the manager. While enabled it listens for online initialization and war
 * state changes. When the war is in CalculateWarResults or Ended, it opens a yes/no window whose
 * answer sends the player to the city scene, and any other state closes that window if it is open.
 */
using UnityEngine;

public partial class ClanWarsHud : MonoBehaviour
{
	/// <summary>
	/// The values are used as child indices of this transform, so HUD is child 0 and WINDOWS is
	/// child 1, and the hierarchy must keep that order.
	/// </summary>
	enum CanvasLayer
	{
		HUD,
		WINDOWS
	}

	#region SINGLETON_BEHAVIOUR

	static public ClanWarsHud Instance
	{
		get;
		private set;
	}

	#endregion

	#region METHODS

	protected void Awake()
	{
		Instance = this;

		// Each field starts as a prefab reference and is overwritten by its instance, so later
		// calls such as Open act on the spawned copy.
		capturePointWindow	= CreateChild<ClanWarsCapturePointWindows>(capturePointWindow, CanvasLayer.WINDOWS);
		clanWarsInfoWindow	= CreateChild<ClanWarsInfoWindow>(clanWarsInfoWindow, CanvasLayer.WINDOWS);
		clanWarRanking		= CreateChild<ClanWarsRankingWindow>(clanWarRanking, CanvasLayer.WINDOWS);
		uiClan				= CreateChild<UIClan>(uiClan, CanvasLayer.WINDOWS);
		uiClanChat			= CreateChild<UIClanChat>(uiClanChat, chatHud);// uses another canvas
		clanWarEnded		= CreateChild<YesNoWindow>(clanWarEnded, CanvasLayer.WINDOWS);
		clanWindow			= CreateChild<ClanWindow>(clanWindow, CanvasLayer.WINDOWS);

		chatButton.SetClanChat(uiClanChat);
		// The chat is linked to the chat button first and then closed, so it starts hidden.
		uiClanChat.Close();

		ClanWarsCapturePointVisual.OnVisualCapturePointClicked += new ClanWarsCapturePointVisual.OnClanWarsCapturePointClicked(OnVisualCapturePointClicked);
		cityBtn.OnClickEvent += OnCityTouch;
		infoButton.OnClickEvent += OnInfoButtonClicked;

		// With no manager present, both spectatorMode and rewards keep whatever active state the
		// prefab gave them.
		if(ClanWarsManager.Instance != null)
		{
			if(true == ClanWarsManager.Instance.IsSpectator)
			{
				spectatorMode.SetActive(true);
				rewards.gameObject.SetActive(false);
			}
			else
			{
				spectatorMode.SetActive(false);
				rewards.gameObject.SetActive(true);
			}
		}
	}

	private void OnEnable()
	{
		GameFSM.OnOnlineInitialized += GameFSM_OnOnlineInitialized;
		ClanWarsManager.OnStateChange += ClanWarsManager_OnStateChange;
	}

	private void OnDisable()
	{
		GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;
		ClanWarsManager.OnStateChange -= ClanWarsManager_OnStateChange;
	}

	void OnInfoButtonClicked(GameObject _source)
	{
		clanWarsInfoWindow.Open();
	}

	void GameFSM_OnOnlineInitialized()
	{
		CheckIfClanWarsHasEnded();
	}
	
	protected void OnDestroy()
	{
		Instance = null;
		// Removing a newly built delegate still works because delegate equality compares target
		// and method, not the delegate instance.
		ClanWarsCapturePointVisual.OnVisualCapturePointClicked -= new ClanWarsCapturePointVisual.OnClanWarsCapturePointClicked(OnVisualCapturePointClicked);
		cityBtn.OnClickEvent -= OnCityTouch;
	}

	void OnCityTouch(GameObject _source)
	{
		EventTracker.Instance.UIInteraction("GoTo", "City", "Scene");
		ExitToCity();
	}

	#endregion

	#region UI_EVENTS CALLBACKS

	void OnVisualCapturePointClicked(ClanWarsCapturePoint _capturePoint)
	{
		capturePointWindow.Open(_capturePoint);
	}

	#endregion


	#region PRIVATE_METHODS

	private T	CreateChild<T>(T _prefab, CanvasLayer _canvas) where T : MonoBehaviour
	{
		T	newElement	= Instantiate<T>(_prefab);
		// Passing false keeps the prefab's local position, rotation and scale under the new canvas
		// parent instead of preserving world values.
		newElement.transform.SetParent(transform.GetChild((int)_canvas), false);

		return (newElement);
	}

	private T	CreateChild<T>(T _prefab, Transform _parent) where T : MonoBehaviour
	{
		T	newElement	= Instantiate<T>(_prefab, _parent);
		
		return (newElement);
	}

	private void ClanWarsManager_OnStateChange(ClanWarState _oldState, ClanWarState _newState)
	{
		// If this player has the clan war hud opened, we show that the clan war has ended
		if(_newState == ClanWarState.CalculateWarResults
		   || _newState == ClanWarState.Ended)
		{
			OpenExitToCityWindows(_newState);
		}
		// If this player has the clan war hud opened by chance when the clan war was ending, we close the windows
		else
		{
			if(clanWarEnded.IsOpened)
				clanWarEnded.Close(true);
		}
	}

	void CheckIfClanWarsHasEnded()
	{
		if(ClanWarsManager.Instance != null)
		{
			if (ClanWarsManager.Instance.ClanWarState == ClanWarState.CalculateWarResults || ClanWarsManager.Instance.ClanWarState == ClanWarState.Ended)
			{
				OpenExitToCityWindows(ClanWarState.CalculateWarResults);
			}
		}
	}

	public void OpenExitToCityWindows(ClanWarState _newState = ClanWarState.CalculateWarResults)
	{
		// For any state other than the two checked below, bodyTag stays null when passed to Open.
		string bodyTag = null;
		string titleTag = "CLAN_WAR_FINISHED_TITLE";

		if(_newState == ClanWarState.CalculateWarResults)
		{
			bodyTag = "CLAN_WAR_CALCULATING_BODY";
		}
		else if (_newState == ClanWarState.Ended)
		{
			bodyTag = "CLAN_WAR_FINISHED_BODY";
		}

		// The _success answer is ignored, so either choice leads to ExitToCity.
		clanWarEnded.Open(
				(bool _success) => { ExitToCity(); },
				titleTag,
				bodyTag,
				true
		);
	}

	void ExitToCity()
	{
		GameFSM.Instance.GoToCityScene();
	}

	#endregion
}
