/*
 * Abstract MonoBehaviour base that lets map code refresh any capture point visual.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class ClanWarsCapturePointVisualBase : MonoBehaviour
{
    public abstract void RefreshVisual(ClanWarsCapturePoint _capturePoint, ClanWarsMap _map);
}
