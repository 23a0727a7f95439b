using ElmeNex;
using UnityEngine;

/// <summary>
/// Base for scene-specific AR behaviour driven by an ArFsm.
/// </summary>
public abstract class ARCustomSceneOperations : MonoBehaviour
{
    public ArFsm ArFsm { get; private set; }

    /// <summary>
    /// Overrides must call this first so ArFsm is set before they use it.
    /// </summary>
    public virtual void Initialize(ArFsm _arFsm)
    {
        ArFsm = _arFsm;
    }

    /// <summary>What the scene does when the AR session starts, stops, and while it runs.</summary>
    public abstract void CustomArSessionStart();

    public abstract void CustomArSessionStopped();

    public abstract void CustomArRunningStateEnter();

    public abstract void CustomArRunningUpdate();

    public abstract void CustomArRunningStateExit();
}
