/*
 * Holds the operations menu's controls: buttons to block, unblock, save, upload, reset, log out,
 * copy, overwrite saves and apply changes, a copy-from input, an overwrite panel and a
 * confirmation window, and info and error texts.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UsersMaintenanceOperationsMenu : MonoBehaviour
{
	public Button blockPlayerButton;
	public Button unblockPlayerButton;
	public Button saveGameButton;
	public Button uploadNowButton;
	public Button resetGamebutton;
	public Button logOutButton;
	public Button copyFromButton;
	public Button overwriteSavegamesButton;
	public Button applyChangesButton;
	public InputField copyFromInput;
	public GameObject overwriteSaveGamesPanel;
	public YesNoWindow confirmationWindow;

	public Text loggedAsText;
	public Text lastSeenText;
	public Text multideviceText;
	public Text deviceChangedText;
	public Text bannedText;
	public Text versionText;
	public Text creationDateText;
	public Text countryText;
	public Text errorText;

	CanvasGroup m_canvasGroup;
	bool m_disabledButtons;
	float m_enableButtonsAt;
	int initCount;
}
