/// <summary>
/// Fills a fighter's thumbnail either from the thumbnail cache or by rendering a fresh snapshot.
/// When the save data marks the cached image as outdated, it asynchronously instantiates the
/// fighter with its visual and city prefabs and snapshots it, unless a request with the same id is
/// already pending. The new texture goes into the fighter's assigned slot, or else a free one, and
/// that index is saved and given to the thumbnail; with no free slot, nothing is cached. When the
/// image counts as current but its slot returns nothing, the fighter is marked outdated and drawing
/// restarts down the rendering path.
/// </summary>
public class FighterThumbnailsDrawerHelper {
    public static void DrawThumbnail(Thumbnail _thumbnail, FighterData _fighterData, string _asyncRequestId) {
        UserLocalData userLocalData = GameFSM.userSaveGame;
        if (userLocalData.IsCachedThumbnailOutdated(_fighterData)) {
            if (FighterManager.Instance.IsRequesting(_asyncRequestId)) {
                return;
            }
            FighterManager.Instance.InstantiateAsyncFighter(
                _asyncRequestId,
                _fighterData,
                true,
                false,
                (_fighter, _fData) => FighterInstantiatedForThumbnail(_thumbnail, _fighter, _fData),
                null
                , new FIGHTER_PREFABS[] { FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY });
        } else {
            ThumbnailsCache thumbnailCache = ThumbnailManager.Instance.CacheSystem;
            int cacheSlotIndex = userLocalData.GetThumbnailCacheSlotIndex(_fighterData);
            bool isCached = thumbnailCache.GetCachedThumbnail(cacheSlotIndex, 0, 0, out UnityEngine.Texture cachedTexture);
            if (isCached) {
                _thumbnail.SetTexture(cachedTexture);
                _thumbnail.SetCacheSlotIndex(cacheSlotIndex);
            } else { //outdate and reload
                userLocalData.OutdateFighterThumbnail(_fighterData);
                DrawThumbnail(_thumbnail, _fighterData, _asyncRequestId);
            }
        }
    }



    private static void FighterInstantiatedForThumbnail(Thumbnail _thumbnail, UnityEngine.GameObject _fighter, FighterData _fighterData) {
        UserLocalData userLocalData = GameFSM.userSaveGame;
        _thumbnail.TakeSnapshot(_fighterData.id, _fighter, "COMBAT", true, UnityEngine.Vector2.zero, false, (_thumbnailTexture) => {
            ThumbnailsCache cache = ThumbnailManager.Instance.CacheSystem;
            int cacheSlotIndex = -1;
            bool hasFreeSlot = true;
            if (userLocalData.HasThumbnailCacheSlotAssigned(_fighterData)) {
                cacheSlotIndex = userLocalData.GetThumbnailCacheSlotIndex(_fighterData);
            } else {
                hasFreeSlot = cache.GetFreeSlot(out cacheSlotIndex);
            }

            if (hasFreeSlot) {
                cache.CacheThumbnailInSlot(_thumbnailTexture, cacheSlotIndex);
                userLocalData.SetNewThumbnailCacheSlotIndex(cacheSlotIndex, _fighterData);
                _thumbnail.SetCacheSlotIndex(cacheSlotIndex);
            }
        });
    }
}
