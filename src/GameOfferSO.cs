/*
 * Asset wrapper that stores one GameOfferContent as a ScriptableObject.
 */
using UnityEngine;

public class GameOfferSO : ScriptableObject
{
	public GameOfferContent offer;
}
