/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class DragFighterAreaColorByScene : MonoBehaviour {
}
