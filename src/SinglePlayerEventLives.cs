/*
 * Shows or hides the check-mark object of a single life slot.
 */
using UnityEngine;

public partial class SinglePlayerEventLives : MonoBehaviour
{

	public void Initialize(bool check)
    {
		m_check.SetActive(check);
	}

}
