/*
 * Window type that adds no behaviour of its own to GFFWindow.
 */
using UnityEngine;

public class MultiplayerInfoWindow : GFFWindow
{

}
