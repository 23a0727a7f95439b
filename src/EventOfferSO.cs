using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one online offer definition as an asset.
/// </summary>
public class EventOfferSO : ScriptableObject
{
	public OnlineOfferDefinition offer;

	/// <summary>
	/// Start and Update do nothing here.
	/// </summary>
	void Start()
	{
	}

	void Update()
	{
	}
}
