/*
 * Switches the merchant's locked-state props, finding child objects by path under meshTransform,
 * and plays the unlock animation and sound. ToggleObjectsToEnableWhenLocked stores the animated
 * object, so it must find that object before TordoAnimation can play it.
 */
using UnityEngine;

public partial class Merchant : Building
{
	public void ToggleObjectsToEnableWhenLocked(bool _toggle)
	{
		// Paths that are not found are skipped, and the two lists always get opposite active
		// states.
		for(int i=0; i<objectsToEnableWhenLocked.Length; ++i)
		{
			string path = objectsToEnableWhenLocked[i];
			Transform target = meshTransform.Find(path);
			
			if( target != null )
			{
				if(path == tordoName)
				{
					//dejamos referenciado el objeto del tordo
					tordoGameObject = target.gameObject;
				}

				target.gameObject.SetActive(_toggle);				
			}			
		}
		
		for(int i=0; i<objectsToDisableWhenLocked.Length; ++i)
		{
			string path = objectsToDisableWhenLocked[i];
			Transform target = meshTransform.Find(path);
			
			if( target != null )
			{
				target.gameObject.SetActive(!_toggle);
			}			
		}
	}


	public void TordoAnimation()
	{
		// If no object was stored, only the sound plays.
		if(tordoGameObject != null)
		{
			tordoGameObject.SetActive(true);
			tordoGameObject.GetComponent<Animation>().Play(tordoAnimationName);
		}

		SoundManager.Instance.Play2DSound(unlockBuildingSound, SoundManager.SoundMangerAudiomixers.SOUND_UI);
	}

}
