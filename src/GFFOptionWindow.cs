using UnityEngine;

/// <summary>
/// The settings window the city HUD's flag opens: music, sound effects and notifications, each an OptionToggle.
/// They are kept in the user's local data, saved as the window closes; the boot reads them to set the volumes.
/// </summary>
public class GFFOptionWindow : GFFWindow
{
	public OptionToggle musicToggle;
	public OptionToggle fxToggle;
	public OptionToggle notificationsToggle;

	protected override void Awake()
	{
		base.Awake();
		musicToggle.btn.onClick.AddListener(() => ToggleMusic(!musicToggle.isOn));
		fxToggle.btn.onClick.AddListener(() => ToggleFX(!fxToggle.isOn));
		notificationsToggle.btn.onClick.AddListener(() => ToggleNotifications(!notificationsToggle.isOn));
	}

	public override void Open()
	{
		base.Open();
		musicToggle.Initialize(GameFSM.userSaveGame.music);
		fxToggle.Initialize(GameFSM.userSaveGame.fx);
		notificationsToggle.Initialize(LocalNotificationsManager.Instance.AreNotificationsEnabled());
	}

	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		SaveGameManager.Instance.SaveGame();
	}

	void ToggleMusic(bool _on)
	{
		GameFSM.userSaveGame.music = _on;
		SoundManager.Instance.SetMusicVolume(_on ? SoundManager.Instance.defaultMusicVolume : 0f);
		musicToggle.ToggleOption(_on);
	}

	void ToggleFX(bool _on)
	{
		GameFSM.userSaveGame.fx = _on;
		SoundManager.Instance.SetFXVolume(_on ? SoundManager.Instance.defaultFXVolume : 0f);
		fxToggle.ToggleOption(_on);
	}

	void ToggleNotifications(bool _on)
	{
		LocalNotificationsManager.Instance.ToggleNotifications(_on);
		notificationsToggle.ToggleOption(_on);
	}
}
