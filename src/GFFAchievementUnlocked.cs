/*
 * Shows the achievement-unlocked popup: Awake caches its RectTransform, Initialize reparents it
 * and replays the animation from the start, and PlaySound plays its sound.
 */
using UnityEngine;

public partial class GFFAchievementUnlocked : MonoBehaviour
{
    private void Awake()
    {
        myRectTransform = GetComponent<RectTransform>();
        gameObject.SetActive(true);
    }

    public void Initialize(Transform _parent)
    {
        myRectTransform.SetParent(_parent, false);       
        m_animator.Rebind();
        m_animator.Play("AchievementUnlocked");
    }

    public void PlaySound()
    {
        SoundManager.Instance.Play2DSound(sound, SoundManager.SoundMangerAudiomixers.UI);
    }
}
