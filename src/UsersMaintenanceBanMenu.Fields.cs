/*
 * Holds the ban menu's controls: the player id and minutes inputs (so minutes arrive as text), the
 * ban type and reason dropdowns, and the ban, unban and ban-info buttons, plus private id text and
 * option lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UsersMaintenanceBanMenu : MonoBehaviour
{
    public InputField playerIDField;
    public Dropdown banType;
    public Dropdown banReason;
    public InputField banMinutes;
    public Button banButton;
    public Button unbanButton;
    public Button getBanInfoButton;

    /// <summary>
    /// User ids that are never banned.
    /// </summary>
    public string[] whiteList = new string[0];

    string playerIDs;
    List<string> banTypesStringList = new List<string>();
    List<string> banReasonsStringList = new List<string>();
}
