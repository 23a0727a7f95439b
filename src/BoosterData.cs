/*
 * Serializable Unity component that declares no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BoosterData : MonoBehaviour
{

}
