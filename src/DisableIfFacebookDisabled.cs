/*
 * Hides its GameObject whenever it is enabled while GameFSM has Facebook login turned off.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DisableIfFacebookDisabled : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnEnable()
	{
		if (!GameFSM.Instance.enableFacebookLogin)
		{
			base.gameObject.SetActive(false);
		}
	}
}
