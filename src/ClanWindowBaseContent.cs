/*
 * Base clan window panel; Initialize stores the owning window for subclasses.
 */
using UnityEngine;

public class ClanWindowBaseContent : MonoBehaviour
{
	[SerializeField]
	protected ClanWindow mainWindow;

	public virtual void Initialize(ClanWindow _mainWindow)
	{
		mainWindow = _mainWindow;
	}
}
