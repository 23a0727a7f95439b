/*
 * Holds an object's default thumbnail configs, finds one by id through the base SearchConfig
 * helper, and calls Refresh on every config in the array.
 */
using UnityEngine;

public partial class DefaultThumbnailConfigsArray : ThumbnailConfigsArray
{
	public DefaultThumbnailConfig[] configs;

    public override ThumbnailConfig GetConfig(string _id)
    {
        return SearchConfig<DefaultThumbnailConfig>(_id, configs);
    }

    public override void RefreshAll()
    {
        foreach (DefaultThumbnailConfig config in configs)
        {
            config.Refresh();
        }
    }
}
