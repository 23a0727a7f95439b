/*
 * Base item definition holding a model path, a 2D flag, the name, description and item keys, and
 * the slot type.
 */
using System;

public class GenericItemDefinition
{
	[Serializable]
	public class ObjectPath
	{
		public string path;
	}

	public ObjectPath model;

	public bool is2D;

	public string itemName;

	public string itemDescriptionKey;

	public string itemKey;

	public SlotType slotType;
}
