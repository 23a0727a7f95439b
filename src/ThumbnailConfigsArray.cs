using System;
using UnityEngine;

public abstract class ThumbnailConfigsArray : MonoBehaviour
{
	/// <summary>The config with the id, or null.</summary>
	public abstract ThumbnailConfig GetConfig(string _id);

	/// <summary>Re-reads every config of the array.</summary>
	public abstract void RefreshAll();

	/// <summary>
	/// Returns the first config whose id matches, or null when none does or when two ids are equal
	/// only the earlier one is found.
	/// </summary>
	protected T SearchConfig<T>(string _id, T[] _configs) where T : ThumbnailConfig
	{
		T config = null;
		config = Array.Find(_configs, x => x.id == _id);
		return config;
	}
}
