/*
 * Serializable offer settings: an id, purchase and duration-display flags, an expiry date, three
 * in-app ids and a consume id.
 */
using System;
using UnityEngine;

[Serializable]
public class GameOfferProperties
{
	public enum DurationType
	{
		Unlimited,
		Limited,
	}

	public string id;
	public bool allowMultiplePurchases;
	public bool showDuration;
	public DateTime expireDate;
	public string inApp1Id;
	public string inApp2Id;
	public string inApp3Id;
	public string consumeId;
}
