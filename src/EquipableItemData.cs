/*
 * Saved per-instance state for an equipable item: its level, its xp and a lock flag, read and
 * written through simple accessors.
 */
using System;

[Serializable]
public class EquipableItemData : GenericItemData
{
	public int level;

	public int xp;

	public bool locked { get; set; }

	public EquipableItemData()
	{
	}

	public EquipableItemData(string _objPath)
		: base(_objPath)
	{
	}

	public bool IsSpecial()
	{
		return false;
	}

	/// <summary>
	/// The level is stored zero-based; with _human set to true, level 0 is reported as 1.
	/// </summary>
	public int GetForgeLevel(bool _human = false)
	{
		if (_human)
		{
			return level + 1;
		}
		return level;
	}

	public int GetXpCurrentLevel()
	{
		return xp;
	}

	public void SetLevel(int _level)
	{
		level = _level;
	}

	public void SetExp(int _xp)
	{
		xp = _xp;
	}

	public void LockItem()
	{
		locked = true;
	}

	public void UnlockItem()
	{
		locked = false;
	}
}
