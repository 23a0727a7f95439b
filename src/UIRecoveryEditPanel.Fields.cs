/*
 * Holds the recovery edit panel's controls plus private recovery data, a change log that starts
 * empty and an anyChanges flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIRecoveryEditPanel : MonoBehaviour
{
	[SerializeField] OverviewBlock overview;
	[SerializeField] ConfirmationPopup confirmationPopup;
	public Button saveButton;
	public Button sendButton;
	public GameObject sentObj;

	OnlineMessageRecoveryData data;
	List<string> changeLog = new List<string>();
	bool anyChanges;
}
