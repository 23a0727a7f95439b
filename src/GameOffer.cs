/*
 * Serializable shop offer that combines local properties with content fetched from the online
 * "shopOffers" collection. Initialize requests the entry by properties.id and stores the returned
 * content. For unlock-class layouts it also adds a statue for a fighter group to all three offer
 * variants. The callback then reports whether the offer can be used. The content field is only set
 * inside that callback, so it should not be read before it fires.
 */
using System;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

[Serializable]
public class GameOffer
{
    public GameOfferProperties properties;
    public GameOfferContent content;
    public bool isStarterPack;

    public void Initialize(Action<bool> _callback)
    {
        GFFOnlineManager.Instance.GetCollectionEntry("shopOffers", properties.id,
            (LogEventResponse _response, GameOfferContent _offer) =>
            {
                var result = true;

                // On an error response, content keeps its previous value and the callback receives
                // false.
                if (!_response.HasErrors)
                {
                    content = _offer;

                    if (content.windowLayout == GameOfferContent.GameOffersWindowLayout.UNLOCKCLASS)
                    {
                        var groupToUnlock =
                            FighterManager.Instance.fighterTypeUnlockTable.SearchNextGroupToBeUnlockeByInApp(GameFSM
                                .gameData.GetHqLevel());
                        // With no group left to unlock by in-app purchase at the current HQ level,
                        // the offer is reported as unusable.
                        if (groupToUnlock == null)
                        {
                            result = false;
                        }
                        else
                        {
                            // The expiry's day of year goes into the random group choice along
                            // with the HQ level.
                            var offerDayOfYear = properties.expireDate.DayOfYear;

                            var groupRandomToBeUnlocked =
                                FighterManager.Instance.fighterTypeUnlockTable.RandomGroupToBeUnlockeByInApp(GameFSM.gameData.GetHqLevel(), offerDayOfYear);

                            // A null random pick leaves result true and adds no statue.
                            if (groupRandomToBeUnlocked != null)
                            {

                                var path = ShopOffersManager.GetUnlockClassStatuePath(groupRandomToBeUnlocked);
                                var statueItem = new ChestReward.ItemOrLootTable();
                                statueItem.itemOrPath = path;
                                statueItem.quantityOrRolls = 1;
                                statueItem.rarity = Rarity.R5;

                                // The same ItemOrLootTable instance is added to all three offers,
                                // so editing it through one offer changes the others.
                                content.offer1.guaranteeStatues.Add(statueItem);
                                content.offer2.guaranteeStatues.Add(statueItem);
                                content.offer3.guaranteeStatues.Add(statueItem);
                            }
                        }
                    }
                }
                _callback.Invoke(_response.HasErrors ? false : result);
            });
    }
}
