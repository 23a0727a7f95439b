/*
 * Empty component; adding it forces an Image onto its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AtlasSplitter : MonoBehaviour {
}
