/*
 * Spawns dialog prefabs under a HUD canvas and places them at a world or screen point, optionally
 * making them follow a transform. The canvas is looked up once and cached. The search order is:
 * the object tagged HudCamera, then whichever of the map or city HUD has an active root, then
 * either HUD even if its root is inactive. Each shown dialog is kept as the last dialog, which
 * ClearLastDialog destroys.
 */
using UnityEngine;

public partial class DialogManager {
    public static float centerTolerancePercentage = 0.1f;
    public static float diagonalThreshold = 0.1f;

    private Canvas cachedCanvas;

    /// <summary>
    /// Shows the dialog at the transform's current world position; with followTransform the dialog
    /// is then told to keep tracking that transform with the same offset and placement mode.
    /// </summary>
    public Dialog ShowDialog(Transform _transform, Dialog _dialog, float _offsetDistance, bool followTransform = false, Dialog.DialogPosition _forcedPosition = Dialog.DialogPosition.AUTO) {
        Dialog dialog = ShowDialog( _transform.position, true, _dialog, _offsetDistance, _forcedPosition);
        
        if (followTransform) {
            dialog.SetFollowTransform(_transform, _offsetDistance, _forcedPosition);
        }
        return dialog;
    }

    public Dialog ShowDialog(Vector3 _position, bool _isWorldPosition, Dialog _dialog, float _offsetDistance, Dialog.DialogPosition _forcedPosition = Dialog.DialogPosition.AUTO) {
        // The search runs only while nothing is cached; Unity treats a destroyed canvas as null,
        // so the search runs again after the cached canvas is gone.
        if (cachedCanvas == null) {
            GameObject hudCameraGO = GameObject.FindGameObjectWithTag("HudCamera");
            if (hudCameraGO != null) {
                cachedCanvas = hudCameraGO.GetComponent<Canvas>();
            } else if (MapHud.Instance != null && MapHud.Instance.transform.root.gameObject.activeSelf) {
                cachedCanvas = MapHud.Instance.GetComponent<Canvas>();
            } else if (CityHud.Instance != null && CityHud.Instance.transform.root.gameObject.activeSelf) {
                cachedCanvas = CityHud.Instance.GetComponent<Canvas>();
            } else if (MapHud.Instance != null) {
                cachedCanvas = MapHud.Instance.GetComponent<Canvas>();
            } else if(CityHud.Instance != null) {
                cachedCanvas = CityHud.Instance.GetComponent<Canvas>();
            }

            // With no HUD found, no dialog is instantiated and the caller gets null.
            if (cachedCanvas == null) {
                return null;
            }
        }
        Dialog dialog = Object.Instantiate<Dialog>(_dialog);

        // Passing false keeps the prefab's local layout values instead of preserving its world
        // position under the new parent.
        dialog.transform.SetParent(cachedCanvas.transform, false);
        dialog.SetPosition(_position, _isWorldPosition, _offsetDistance, _forcedPosition);
        lastDialog = dialog;
        return dialog;
    }

    public void ClearLastDialog() {
        // Unity's bool conversion is false for a dialog that was already destroyed, so this skips
        // it.
        if (lastDialog) {
            Object.Destroy(lastDialog.gameObject);
        }
    }
}
