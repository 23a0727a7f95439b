using UnityEngine;
using System.Collections.Generic;

public partial class FloatingLabelManager : MonoBehaviour
{
    public Canvas canvas;
    public FloatingLabel floatingLabel;
    public List<Transform> groupsToRecycle = new List<Transform>();
    public Vector3 groupTargetOffsets;
    public Camera hudCamera;
    public RectTransform labelGroupPrefab;
    public Dictionary<Transform, RectTransform> labelGroups = new Dictionary<Transform, RectTransform>();
    public List<FloatingLabel> labelsList = new List<FloatingLabel>();
    public int maxLabelsPerGroup;
    public Transform optionalLabelsParent;
    public static FloatingLabelManager instance;

    public static FloatingLabelManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Lazily found once; later calls reuse the cached reference.
                Instance = FindObjectOfType(typeof(FloatingLabelManager)) as FloatingLabelManager;
            }
            return instance;
        }
        private set
        {
            instance = value;
        }
    }

    private void Awake()
    {
        if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            hudCamera = canvas.worldCamera;
        }

        // Just disable ourselves in this case
        if (hudCamera == null)
        {
            gameObject.SetActive(false);
            return;
        }
    }

    void Update()
    {
        if (ScreenResolutionChanger.RtCamera == null)
            return;

        // Update all label positions
        if (labelGroups.Count > 0)
        {
            foreach (var group in labelGroups)
            {
                Transform target = group.Key;
                if (target == null)
                {
                    // Once a label group is dead, remove it from the dictionary
                    groupsToRecycle.Add(target);
                    continue;
                }
                RectTransform groupRT = group.Value;
                // All groups share one offset, so every stacked group sits the same height above
                // its target.
                Vector3 aux = ScreenResolutionChanger.RtCamera.WorldToViewportPoint(target.position + groupTargetOffsets);
                groupRT.position = ViewportToScreenPoint(aux);
            }
        }

        // Recycling
        if (groupsToRecycle.Count > 0)
        {
            foreach (var group in groupsToRecycle)
            {
                labelGroups.Remove(group);
            }
            groupsToRecycle.Clear();
        }
    }

    public FloatingLabel ShowLabel(string _text, Color _color, Transform _target, float _animTime, bool _group, params Sprite[] _images)
    {
        FloatingLabel label = null;
        label = GetLabelFromPool();
        label.EnableLabel(_text, _color, _target, _animTime, _images);
        if (_group)
        {
            AddLabelToGroup(_target, label);
        }
        return label;
    }

    public FloatingLabel ShowLabel(string _text, Transform _target, float _animTime, bool _group, params Sprite[] _images)
    {
        FloatingLabel label = null;
        label = GetLabelFromPool();
        label.EnableLabel(_text, _target, _animTime, _images);
        if (_group)
        {
            AddLabelToGroup(_target, label);
        }
        return label;
    }

    /// <summary>
    /// Reuses any inactive label before creating a new one, so the pool only grows under peak
    /// demand.
    /// </summary>
    private FloatingLabel GetLabelFromPool()
    {
        int i = 0;

        // Search through the list of already existing labels
        for (; i < labelsList.Count; i++)
        {
            if (!labelsList[i].gameObject.activeSelf)
            {
                return labelsList[i];
            }
        }

        // We couldn't find any free label, create a new one and return it
        FloatingLabel newLabel = Instantiate(floatingLabel);

        // Place it under the optional parent if there is one, otherwise under our transform
        if (optionalLabelsParent != null)
            newLabel.transform.SetParent(optionalLabelsParent, false);
        else
            newLabel.transform.SetParent(transform, false);

        // Add it to our internal list
        labelsList.Add(newLabel);

        Camera c = ScreenResolutionChanger.RtCamera;
        if (c == null)
        {
            c = Camera.main;
        }
        // Cameras are given only at creation, so reused labels keep the cameras they were made
        // with.
        newLabel.SetCameras(c, hudCamera);

        return newLabel;
    }

    private void AddLabelToGroup(Transform _target, FloatingLabel _label)
    {
        // Get the RT that is the parent of this target
        RectTransform labelGroupRT = null;
        if (labelGroupPrefab == null)
            return;
        // One group per target Transform; labels shown on the same target stack under it.
        if (!labelGroups.ContainsKey(_target))
        {
            // Create a new label group in our canvas
            labelGroupRT = Instantiate(labelGroupPrefab);
            labelGroupRT.transform.SetParent(transform, false);
            labelGroupRT.name = "Label Group " + _target.name;
            labelGroups.Add(_target, labelGroupRT);
        }
        else
        {
            labelGroupRT = labelGroups[_target];
        }

        // Forcing the oldest child out keeps a group at the cap; the new label is still added, so
        // it briefly exceeds the cap until that child's finish handler reparents it.
        if (labelGroupRT.childCount >= maxLabelsPerGroup)
        {
            // Force the animation on an existing label to make it leave fast
            labelGroupRT.GetChild(0).GetComponent<FloatingLabel>().ForceFinish();
        }

        // Start hooking the events
        _label.InGroup = true;
        _label.transform.SetParent(labelGroupRT, false);
        // Paired with the unsubscribe in the handler so each group membership subscribes once.
        _label.OnAnimationFinished += HandleLabelOnAnimationFinished;
    }

    private void HandleLabelOnAnimationFinished(FloatingLabel _label)
    {
        // Unhook and remove it from the group, set it back as our child
        _label.OnAnimationFinished -= HandleLabelOnAnimationFinished;
        // Back under the manager the label leaves the group's child count, freeing a slot.
        _label.transform.SetParent(transform, false);
    }

    private Vector3 ViewportToScreenPoint(Vector3 _viewport)
    {
        Vector3 result = default;
        if (hudCamera != null)
        {
            result = hudCamera.ViewportToWorldPoint(_viewport);

            // Set z to 0 in order to make the HUD calculate things correctly
            result.z = 0;
        }
        else
            result = new Vector3(_viewport.x * Screen.width, _viewport.y * Screen.height, 0);
        return result;
    }
}
