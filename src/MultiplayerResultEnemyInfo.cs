/*
 * Shows one enemy fighter in a result screen as a class icon and a snapshot thumbnail. Initialize
 * stores the fighter and starts an async load of its model under an id built from the fighter and
 * this runtime type; when the model arrives, it is animated and captured into the thumbnail.
 * Toggle swaps between the fighter view and a locked state. Close releases the thumbnail.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class MultiplayerResultEnemyInfo : MonoBehaviour
{
    public FighterData Fighter { get; private set; }


    public virtual void Initialize(FighterData _fighter, Dictionary<StatType, float> _statBonus, string _asyncIdDetail = null)
    {
        Fighter = _fighter;
        asyncIdDetail = _asyncIdDetail;

        Toggle(true);
        classIcon.sprite = FighterManager.Instance.GetClassSprite(_fighter.type);

        string asyncId = GetAsyncId();

        // No new load starts while a request with the same id is still pending.
        if (!FighterManager.Instance.IsRequesting(asyncId))
        {
            FighterManager.Instance.InstantiateAsyncFighter(asyncId, Fighter, true, false,
                (go, data) =>
                {
                    // The loaded model is destroyed if this component was destroyed or deactivated
                    // before the load finished.
                    if (this == null)
                    {
                        Destroy(go);
                        return;
                    }
                    if (!gameObject.activeSelf)
                    {
                        Destroy(go);
                        return;
                    }

                    //Animation 
                    Animator _animator = go.GetComponent<Animator>();
                    // The animator is enabled before the snapshot is taken.
                    _animator.enabled = true;

                    //Take Snapshot
                    thumbnail.TakeSnapshot(Fighter.id, go, "COMBAT", true);
                },
            _statBonus, FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY);
        }
    }


    public void Toggle(bool _toggle)
    {
        // The locked state is shown exactly when the fighter view is hidden.
        lockedState.gameObject.SetActive(!_toggle);
        classIcon.gameObject.SetActive(_toggle);
        thumbnail.gameObject.SetActive(_toggle);

        thumbnailBackground.SetActive(_toggle);
    }


    public void ToggleBackground(bool _toggle)
    {
        // Hides the fighter view first, so only the background flag decides what remains visible.
        Toggle(false);

        thumbnailBackground.gameObject.SetActive(_toggle);
    }


    public void Close()
    {
        thumbnail.DestroyThumbnail();
    }


    string GetAsyncId()
    {
        // Builds "id_Type", or "id_Type_detail" when a detail was given; GetType uses the runtime
        // type, so subclasses get separate ids.
        return string.IsNullOrEmpty(asyncIdDetail) ? string.Format("{0}_{1}", Fighter.id, GetType().ToString()) : string.Format("{0}_{1}_{2}", Fighter.id, GetType().ToString(), asyncIdDetail);
    }
}
