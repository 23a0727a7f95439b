/*
 * Plays effects at a named transform under a target: it finds that anchor, then emits every
 * particle prefab along the anchor's forward axis and plays every sound there.
 */
using UnityEngine;

public partial class AnimationEventFXContainer : MonoBehaviour
{
    public string anchorName;
    public GameObject[] particles = new GameObject[0];
    public AudioClip[] sounds = new AudioClip[0];

    public void Play(Transform _target)
    {
        Transform anchor = Find(_target, anchorName);
        // If no anchor is found, no effects or sounds play.
        if(anchor==null)
        {
            return;
        }

        foreach (GameObject particle in particles)
            ParticleSystemManager.Instance.Emit(particle, anchor.position, anchor.forward);

        foreach (AudioClip sound in sounds)
            SoundManager.Instance.Play3DSound(sound, anchor.position);
    }

    private Transform Find(Transform _target, string _name)
    {
        // This includes _target itself, and the first match wins if names repeat.
        Transform[] ftransforms = _target.GetComponentsInChildren<Transform>();
        for(int i=0;i!=ftransforms.Length;i++)
        {
            Transform ft = ftransforms[i];
            if (ft.name == _name)
                return ft;
        }

        return null;
    }

}
