/*
 * A serializable prize entry with rarity and separate visual and real weights.
 */
using System;

[Serializable]
public class SpinPrize
{
	public string itemOrLootTable;

	public bool isDead;

	public Rarity rarity;

	public float visualWeight;

	public float realWeight;
}
