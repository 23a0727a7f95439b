/*
 * Holds the consumable thumbnail configs, looks one up by id through the inherited SearchConfig
 * helper, and refreshes each config on request.
 */
using UnityEngine;

public partial class ConsumableThumbnailConfigsArray : ThumbnailConfigsArray
{
	public ConsumableThumbnailConfig[] configs;

    public override ThumbnailConfig GetConfig(string _id)
    {
        return SearchConfig<ConsumableThumbnailConfig>(_id, configs);
    }

    public override void RefreshAll()
    {
        ConsumableThumbnailConfig[] l_configs = configs;

        foreach (ConsumableThumbnailConfig thumbnailConfig in l_configs)
        {
            thumbnailConfig.Refresh();
        }
    }
}
