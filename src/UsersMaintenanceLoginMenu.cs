using UnityEngine;

/// <summary>
/// Login menu of the admin UI
/// </summary>
public class UsersMaintenanceLoginMenu : MonoBehaviour
{
}
