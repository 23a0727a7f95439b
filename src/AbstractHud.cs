/*
 * Drives a player HUD that shows XP, name, fame, prestige and division for a user. Non-spectator
 * instances hook Init to the scene-initialized event in Awake and unhook it in OnDestroy. Start
 * hides the object if Init has not run by then, and Init shows it again once data arrives.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public abstract partial class AbstractHud : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void Awake()
	{
		if (!isSpectatorHud)
		{
			GameFSM.SceneInitialized += Init;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void Start()
	{
		// Init may already have run before Start if the scene event fired first; only a HUD still
		// waiting for data is hidden.
		if (!hasBeenInitialized)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Init(UserInfo _user)
	{
		base.gameObject.SetActive(value: true);
		ExperienceModuleGeneric cityExperienceModule = GameFSM.Instance.prefabs.cityExperienceModule;
		xpBar.Initialize(cityExperienceModule, _user.GetXp(false));
		// Facebook users keep whatever name the label already holds.
		if (!_user.useFB)
		{
			userName.text = _user.Username;
			userName.ArabicFix();
		}
		fame.text = _user.GetFame(false).ToString();
		// Prestige is shown only when above zero, so a user at 0 gets the whole prestige block
		// hidden.
		if (PrestigeShouldBeEnabled(_user))
		{
			prestigeParent.gameObject.SetActive(value: true);
			prestige.text = _user.GetPrestige(false).ToString();
		}
		else
		{
			prestigeParent.gameObject.SetActive(value: false);
		}
		if (divisionIcon != null)
		{
			divisionIcon.Initialize(leagueEvent, _user.GetDivision(false));
		}
		hasBeenInitialized = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RefreshFame()
	{
		// Reads the user from the save game instead of taking a parameter, so it can be called
		// without the UserInfo passed to Init.
		UserInfo userInfo = GameFSM.userSaveGame.GetUserInfo();
		int fame = userInfo.GetFame(false);
		this.fame.text = fame.ToString();
		divisionIcon.Initialize(leagueEvent, userInfo.GetDivision(false));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool PrestigeShouldBeEnabled(UserInfo _user)
	{
		return _user.GetPrestige(false) > 0;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OnDestroy()
	{
		// Mirrors the condition in Awake, so only instances that subscribed unsubscribe.
		if (!isSpectatorHud)
		{
			GameFSM.SceneInitialized -= Init;
		}
	}
}
