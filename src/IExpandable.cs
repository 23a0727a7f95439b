using System;
using UnityEngine;

/// <summary>
/// A list row that can be expanded; the callback gets the row's transform.
/// </summary>
public interface IExpandable
{
    void SetExpanded(bool state);

    void SetExpandedCallback(Action<Transform> callback);
}
