/*
 * Holds the popup's find button, no-data text and row template, a row list that starts empty, a
 * target player id and a busy flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIRecoverySystemPopup : MonoBehaviour
{
    public Button findButton;
    public Text noDataText;
    public UIRecoverySystemItem rowTemplate;

    List<UIRecoverySystemItem> rows = new List<UIRecoverySystemItem>();
    string targetPlayerId;
    bool isBusy;
}
