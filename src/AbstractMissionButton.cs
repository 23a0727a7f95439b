/*
 * Links a map mission to a clickable button and passes clicks on through a static event, which
 * fires only while MapManager reports idle. Awake caches the RebornButton and the starting scale,
 * and Setup puts that scale back and links mission and button both ways. While the component is
 * enabled, a scene exit clears every subscriber of the static event. Toggle shows or hides the
 * button and plays a sound.
 */
using System;
using UnityEngine;

public abstract partial class AbstractMissionButton : MonoBehaviour
{
    public static event Action<AbstractMissionButton> OnMissionButtonClicked;

    protected virtual void Awake()
    {
        btn = GetComponent<RebornButton>();

        // Awake subscribes once, so overrides must call base.Awake or clicks are never relayed.
        btn.OnClickEvent += HandleOnClickEvent;

        localScale = transform.localScale;
    }

    private void OnEnable()
    {
        GameFSM.SceneExit += GameFSM_SceneExit;
    }

    private void OnDisable()
    {
        GameFSM.SceneExit -= GameFSM_SceneExit;
    }

    private void GameFSM_SceneExit()
    {
        OnMissionButtonClicked = null;
    }

    public virtual bool Setup(MapMission _mission)
    {
        missionType = _mission.mission.type;
        gameObject.name = _mission.mission.GetName() + " (" + _mission.mission.type + ")";
        transform.localScale = localScale;
        mapMission = _mission;
        mapMission.uiBtn = this;
        return true;
    }

    private void HandleOnClickEvent(GameObject _source)
    {
        if (MapManager.Instance.IsIdle() && OnMissionButtonClicked != null)
        {
            OnMissionButtonClicked(this);
        }
    }

    public void Toggle(bool _toggle, bool _animate = true, Transform _target = null, float _delay = 0f)
    {
        _delay = _animate ? _delay : 0f;

        if (_toggle || !_animate)
        {
            // Showing always activates the object; hiding deactivates it here only without animation.
            gameObject.SetActive(_toggle);
        }

        // Without animation, no sound is played.
        if (!_animate)
        {            
            return;
        }

        if (!_toggle)
        {
            SoundManager.Instance.Play2DSound(hideClip, SoundManager.SoundMangerAudiomixers.EFFECTS);
        }
        else
        {
            SoundManager.Instance.Play2DSound(showClip, SoundManager.SoundMangerAudiomixers.EFFECTS);
        }
    }
}
