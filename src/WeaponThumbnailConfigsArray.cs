public partial class WeaponThumbnailConfigsArray : ThumbnailConfigsArray
{
	public WeaponThumbnailConfig[] configs;

	/// <summary>
	/// Looks up the entry matching _id through SearchConfig.
	/// </summary>
	public override ThumbnailConfig GetConfig(string _id)
	{
		return SearchConfig<WeaponThumbnailConfig>(_id, configs);
	}

	/// <summary>
	/// Calls Refresh on every entry, in array order.
	/// </summary>
	public override void RefreshAll()
	{
		for (int i = 0; i < configs.Length; i++)
		{
			configs[i].Refresh();
		}
	}
}
