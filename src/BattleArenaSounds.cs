/*
 * Keeps a static handle to the most recently awakened arena sound component, cleared on destroy,
 * so other code can deactivate the crowd object or play the entry jingle as a 2D sound effect.
 */
using UnityEngine;

public partial class BattleArenaSounds : MonoBehaviour
{
    public GameObject crowd;
    public AudioClip enterJingle;

    public static BattleArenaSounds Instance { get; private set; } 

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void StopCrowd()
    {
        if (crowd != null)
        {
            crowd.gameObject.SetActive(false);
        }
    }   
    
    public void PlayArenaJingle()
    {
        SoundManager.Instance.Play2DSound(enterJingle, SoundManager.SoundMangerAudiomixers.SOUNDEFFECT);
    }
}
