using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RewardsRegistry
{
    partial class SaveableRegistry
    {
        public SaveableRegistry()
        {
        }
        
        /// <summary>
        /// A snapshot of _registry: its header and a copy of each reward, keyed by its type and its
        /// resources path, so later changes to the registry do not reach it.
        /// </summary>
        public SaveableRegistry(RewardsRegistry _registry)
        {
            id = _registry.Id;
            analitycsId = _registry.analitycsId;
            sendAnalitycs = _registry.sendAnalitycs;
            isViewed = _registry.isViewed;
            isPayment = _registry.isPayment;
            isAGift = _registry.isAGift;
            msg = _registry.msg;
            chestPath = _registry.chestPath;
            saveableRewards = new Dictionary<Type, Dictionary<string, RewardCollection>>();
            foreach (var byType in _registry.rewards)
            {
                var byPath = new Dictionary<string, RewardCollection>();
                foreach (var reward in byType.Value)
                {
                    RewardCollection copy = new RewardCollection(reward.Key);
                    copy.quantity = reward.Value.quantity;
                    copy.rarity = reward.Value.rarity;
                    byPath[reward.Key.GetResourcesPath()] = copy;
                }
                saveableRewards.Add(byType.Key, byPath);
            }
        }
    }
}
