/*
 * Callback type for a press change, passing the source object and its pressed state.
 */
using UnityEngine;

public delegate void PressDelegate(GameObject _source, bool _pressed);
