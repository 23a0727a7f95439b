using UnityEngine;

/// <summary>
/// Handles the blue background between stages and the arrow indicator showing which point the player is currently at
/// </summary>
public partial class ChainedModuleScrollBar : MonoBehaviour
{
	/// <summary>
	/// Shows the highlight and arrow when the stage before this bar has been played; otherwise
	/// hides both.
	/// </summary>
	public void Initialize(bool _hasPlay) 

	{

		if (_hasPlay)
		{
			EnableBar();
		}
		else
		{
			DisableBar();
		}
	}

    public void EnableBar()
    {
		blueBgprev.gameObject.SetActive(true);
		arrow.gameObject.SetActive(true);
	}

    public void DisableBar()
    {
        blueBgprev.gameObject.SetActive(false);
		arrow.gameObject.SetActive(false);
	}
}
