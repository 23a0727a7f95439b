/*
 * Extends the default thumbnail placement for fighter models. Before placement it starts or
 * configures blinking and plays a named animator state; after placement it can hide both weapon
 * anchors and re-anchor the model against screen edges. An anchor is an offset from a viewport
 * edge projected, through ObjectRenderer's camera, onto a plane one unit before the object's
 * depth. GenerateAnchors records those offsets from a placed position, and UpdateAnchors reapplies
 * them so the model keeps its distance from that edge when the camera's view changes.
 */
using System;
using UnityEngine;

[Serializable]
public class FighterThumbnailConfig : DefaultThumbnailConfig {
    public string animationName;
    public bool showWeapon;
    public bool doBlink;
    public bool useDiskCache;
    public bool useCustomAnchors;
    public AnchorSides anchorSides;
    public AnchorTopBottom anchorTopBottom;
    public Vector2 anchors;

    public override void PreApplyConfig(GameObject _gameObject, Camera _camera) {
        base.PreApplyConfig(_gameObject, _camera);
        BlinkController blinkController = _gameObject.GetComponent<BlinkController>();
        if( blinkController != null ) {
            if( doBlink ) {
                blinkController.StartBlinking();
            } else {
                // Without blinking, the controller stays enabled only when its
                // setStartPositionInThumbnails flag is set.
                blinkController.enabled = blinkController.setStartPositionInThumbnails;
            }
        }
        Animator animator = _gameObject.GetComponent<Animator>();
        // Requiring a controller avoids calling Play on an animator that has no states.
        if (animator != null && animator.runtimeAnimatorController != null) {
            animator.Play(animationName);
        }
    }

    public override void ApplyConfig(GameObject gameObject, Camera camera) {
        base.ApplyConfig(gameObject, camera);
        // Anchor projection needs ObjectRenderer's camera, so it runs only in play mode; outside
        // it the base placement stands as is.
        if (Application.isPlaying) {
            UpdateAnchors(gameObject.transform);
        }

        // Both the left and right weapon anchors are expected to exist on the equipment, since
        // they are deactivated without a null check.
        if (!showWeapon) {
            FighterEquipment fe = gameObject.GetComponent<FighterEquipment>();
            if (fe != null) {
                Transform leftWeaponTransform = fe.GetItemAnchor(SlotType.LeftWeapon);
                leftWeaponTransform.gameObject.SetActive(false);
                Transform rightWeaponTransform = fe.GetItemAnchor(SlotType.RightWeapon);
                rightWeaponTransform.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves the object so its offset from a screen edge equals the stored anchor value. The side
    /// cases write x and the top/bottom cases write y.
    /// </summary>
    private void UpdateAnchors(Transform transform) {
        // With anchors off, the transform is left exactly as the base placement set it.
        if (!useCustomAnchors) return;

        Vector2 v;
        Vector2 v2;
        Vector3 p;
        switch (anchorSides) {
            case AnchorSides.LEFT:
                v = new Vector2(0f, 0.5f);
                // Viewport point (0, 0.5), then projected onto the plane one unit in front
                // of the object.
                v2 = GetWorldPositionOnPlane(v, transform.position.z);
                p = transform.position;
                // Example: the left edge projected at x = -4 with anchors.x = 1.5 puts the object
                // at world x = -2.5.
                p.x = v2.x + anchors.x;
                transform.position = p;
                break;
            case AnchorSides.RIGHT:
                v = new Vector2(1f, 0.5f);
                v2 = GetWorldPositionOnPlane(v, transform.position.z);
                p = transform.position;
                p.x = v2.x + anchors.x;
                transform.position = p;
                break;
        }

        // This switch runs independently of the side switch, so x and y can both be anchored; any
        // other enum value leaves that axis untouched.
        switch (anchorTopBottom) {
            case AnchorTopBottom.TOP:
                v = new Vector2(0.5f, 1f);
                v2 = GetWorldPositionOnPlane(v, transform.position.z);
                p = transform.position;
                p.y = v2.y + anchors.y;
                transform.position = p;
                break;
            case AnchorTopBottom.BOTTOM:
                v = new Vector2(0.5f, 0f);
                v2 = GetWorldPositionOnPlane(v, transform.position.z);
                p = transform.position;
                p.y = v2.y + anchors.y;
                transform.position = p;
                break;
        }
    }

    /// <summary>
    /// Inverse of UpdateAnchors: stores how far a world position sits from the projected edge, so
    /// UpdateAnchors later restores that position. Example: an object at x = -2.5 with the left
    /// edge at -4 gives anchors.x = 1.5.
    /// </summary>
    public void GenerateAnchors(Vector3 globalPosition) {
        if (!useCustomAnchors) return;

        switch (anchorSides) {
            case AnchorSides.LEFT: {
                Vector2 v = new Vector2(0f, 0.5f);
                Vector2 v2 = GetWorldPositionOnPlane(v, globalPosition.z);
                anchors.x = globalPosition.x - v2.x;
            }
            break;
            case AnchorSides.RIGHT: {
                Vector2 v = new Vector2(1f, 0.5f);
                Vector2 v2 = GetWorldPositionOnPlane(v, globalPosition.z);
                anchors.x = globalPosition.x - v2.x;
            }
            break;
        }

        switch (anchorTopBottom) {
            case AnchorTopBottom.TOP: {
                Vector2 v = new Vector2(0.5f, 1f);
                Vector2 v2 = GetWorldPositionOnPlane(v, globalPosition.z);
                anchors.y = globalPosition.y - v2.y;
            }
            break;
            case AnchorTopBottom.BOTTOM: {
                Vector2 v = new Vector2(0.5f, 0f);
                Vector2 v2 = GetWorldPositionOnPlane(v, globalPosition.z);
                anchors.y = globalPosition.y - v2.y;
            }
            break;
        }
    }

    /// <summary>
    /// The Vector3 result is stored in a Vector2 by the callers, which drops z.
    /// </summary>
    private Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z = 0f) {
        // The plane lies one unit toward negative z from the given depth; z = 5 gives a plane at z
        // = 4.
        z--;

        if (ObjectRenderer.Instance == null) {
            // Without a renderer the edge is taken as the origin, so anchors become plain offsets
            // from zero.
            return Vector3.zero;
        }
        Ray ray = ObjectRenderer.Instance.Cam.ViewportPointToRay(screenPosition);
        Plane plane = new Plane(Vector3.forward, new Vector3(0, 0, z));

        float dist;
        // The return value is ignored: a ray parallel to the plane gives dist 0 and returns the
        // ray origin, and a plane behind the ray gives a negative dist.
        plane.Raycast(ray, out dist);
        return ray.GetPoint(dist);
    }

    /// <summary>
    /// Captures the transform into the stored values, snapping it to its anchors first so the saved
    /// local values include that shift.
    /// </summary>
    public void SetPositions(Transform transform) {
        if (useCustomAnchors) {
            UpdateAnchors(transform);
        }
        position = transform.localPosition;
        rotation = transform.localRotation.eulerAngles;
        scale = transform.localScale;
    }

    /// <summary>
    /// The anchor step runs first, and the stored local position, rotation and scale are then
    /// written over its result.
    /// </summary>
    public void Configure(Transform transform) {
        if (useCustomAnchors) {
            UpdateAnchors(transform);
        }
        transform.localPosition = position;
        transform.localRotation = Quaternion.Euler(rotation);
        transform.localScale = scale;
    }
}
