/*
 * Writes the game version, compatibility version and clan wars compatibility version as
 * "game#compat.clanWars" into this object's Text at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoVersionNumberSetter : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{   
        Text versionText  = this.GetComponent<Text>();
        if(versionText != null)
        {
            versionText.text = GameFSM.Instance.gameVersion + "#" + GameFSM.Instance.compatibilityVersion + "." + GameFSM.Instance.clanWarsCompatVersion;
        }
	}
}
