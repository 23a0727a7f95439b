/*
 * Holds an object's fighter thumbnail configs, finds one by id through the base SearchConfig
 * helper, and calls Refresh on every config in the array.
 */
using UnityEngine;

public partial class FighterThumbnailConfigsArray : ThumbnailConfigsArray
{
	public FighterThumbnailConfig[] configs;

    public override ThumbnailConfig GetConfig(string _id)
    {
        return SearchConfig<FighterThumbnailConfig>(_id, configs);
    }

    public override void RefreshAll()
    {
        foreach (FighterThumbnailConfig config in configs)
        {
            config.Refresh();
        }
    }
}
