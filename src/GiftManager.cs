/*
 * Turns gift descriptions into a RewardsRegistry flagged as a gift. Each Gift carries a type id, a
 * reward name and a quantity. CreateGiftRegistry resolves the type either to the item type built
 * in Awake or to an entry of the serialized giftTypes array. That type builds a RewardCollection,
 * by loading a RewardSO from Resources or by wrapping an equipable item prefab. The resource
 * overload maps each GFFResourcesCollection to a ResourceGift with a fixed reward name and then
 * takes the same path, and a registry with no rewards comes back as null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftManager : MonoBehaviour
{
    /// <summary>
    /// CreateGiftRegistry checks for this id before searching giftTypes, so an entry in that array
    /// with the same id is never used there.
    /// </summary>
    public static readonly string SPECIAL_GIFT_TYPE_FOR_ITEMS = "ItemGift";

    /// <summary>
    /// Searched in order by id, so with duplicate ids the first entry wins.
    /// </summary>
    public GiftType[] giftTypes;

    /// <summary>
    /// Forced off in Awake unless this is a debug build or the developer menu is enabled, whatever
    /// the inspector says.
    /// </summary>
    [SerializeField]
    private bool showDebugLogs;

    /// <summary>
    /// Created in Awake with the reserved item id and kept apart from giftTypes.
    /// </summary>
    private ItemGiftType itemGiftType;

    public static GiftManager Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Serialized gift category: id is matched against Gift.type, and resourcesFolder is the
    /// Resources subfolder holding its RewardSO assets.
    /// </summary>
    [Serializable]
    public class GiftType
    {
        public string id;
        public string resourcesFolder;

        /// <summary>
        /// Returns null when no RewardSO loads for the name, which leaves that gift out of the
        /// registry; otherwise the quantity is copied as given, with no range check.
        /// </summary>
        public virtual RewardCollection GenerateRewardCollection(string _rewardId, int _quantity)
        {
            RewardCollection rewardCollection = null;

            RewardSO reward = LoadReward(_rewardId);
            if (reward != null)
            {
                rewardCollection = new RewardCollection(reward);
                rewardCollection.quantity = _quantity;
            }

            return rewardCollection;
        }

        private RewardSO LoadReward(string _rewardId)
        {

            RewardSO reward = null;

            string rewardId;
            // Example: folder "Rewards" and id "Gem" load the path "Rewards/Gem"; a null or empty
            // folder loads "Gem" from the Resources root.
            if (!string.IsNullOrEmpty(resourcesFolder))
            {
                rewardId = string.Format("{0}/{1}", resourcesFolder, _rewardId);
            }
            else
            {
                rewardId = _rewardId;
            }

            // Resources.Load gives null when nothing at that path is a RewardSO, and the caller
            // turns that into a skipped gift.
            reward = Resources.Load<RewardSO>(rewardId);

            return reward;
        }
    }

    /// <summary>
    /// Equipment gifts treat the gift name as an item id looked up through GFFEquipableItemManager
    /// instead of a Resources asset, so resourcesFolder plays no part.
    /// </summary>
    public class ItemGiftType : GiftType
    {
        public override RewardCollection GenerateRewardCollection(string _rewardId, int _quantity)
        {
            RewardCollection rewardCollection = null;

            //try to instantiate the item
            EquipableItemPrefab itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_rewardId);
            if (itemPrefab != null)
            {
                // A new EquipableReward instance is created at runtime for each gift rather than
                // loaded, and it carries the prefab found above.
                EquipableReward reward = ScriptableObject.CreateInstance<EquipableReward>();
                reward.itemPrefab = itemPrefab;
                rewardCollection = new RewardCollection(reward);

                // Rarity comes from the item's equipment info and the quantity is fixed at 1, so
                // Gift.quantity has no effect for items.
                rewardCollection.rarity = itemPrefab.equipmentInfo.rarity;
                rewardCollection.quantity = 1;
            }

            return rewardCollection;
        }
    }

    /// <summary>
    /// One requested gift; name is the reward asset name or the item id, depending on type.
    /// </summary>
    public class Gift
    {
        /// <summary>
        /// Type or category of the gift, used to reference the gifts type database and get the info we need
        /// </summary>
        public string type;
        public string name;
        public int quantity;

        public override string ToString()
        {
            return string.Format("[Gift] Type: {0} Name:{1} Quantity:{2}", type, name, quantity);
        }
    }

    private void Awake()
    {
        itemGiftType = new ItemGiftType();
        itemGiftType.id = SPECIAL_GIFT_TYPE_FOR_ITEMS;

        // The serialized flag survives only in debug builds or with the developer menu on;
        // otherwise it is overridden to false.
        if (!(Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled))
        {
            showDebugLogs = false;
        }

        // Instance is assigned after itemGiftType exists, so code reaching the manager through
        // Instance finds the item type ready.
        Instance = this;
    }

    private void OnDestroy()
    {
        // Code reading Instance after this component is destroyed gets null.
        Instance = null;
    }


    /// <summary>
    /// Creates a RewardsRegistry that represents a gift
    /// </summary>
    /// <param name="_msg">Message to display when opening the gift</param>
    public RewardsRegistry CreateGiftRegistry(string _msg,params Gift[] _gifts)
    {
        // One slot per gift; slots for unknown types or failed loads stay null and are handed to
        // RegisterFixedRewardsHelper as they are.
        RewardCollection[] rewards = new RewardCollection[_gifts.Length];
        RewardsRegistry rewardsRegistry =null;
       
        for (int i = 0; i < _gifts.Length; i++)
        {
            Gift gift = _gifts[i];

            if (showDebugLogs)
            {
                Debug.LogWarning("Generating Gift:" + gift.ToString());
            }

            GiftType giftType = null;

            // The reserved item id skips the giftTypes search, so it never produces the not-found
            // error log.
            if (gift.type == SPECIAL_GIFT_TYPE_FOR_ITEMS)
            {
                giftType = itemGiftType;
            }
            else
            {
                giftType = GetGiftType(gift.type);
            }
            // An unknown type skips this gift; GetGiftType has already logged the error.
            if (giftType == null)
                continue;

          

            RewardCollection rewardCollection =  giftType.GenerateRewardCollection(gift.name, gift.quantity);
            if (rewardCollection != null)
            {
                rewards[i] = rewardCollection;
            }

            
        }

        rewardsRegistry = new RewardsRegistry();

        rewardsRegistry.isAGift = true;
        rewardsRegistry.msg = _msg;
        rewardsRegistry.RegisterFixedRewardsHelper(rewards);

        // If every gift was skipped, the caller gets null instead of an empty registry. Example:
        // two gifts whose types match nothing leave both slots null, the count is zero, and null
        // is returned.
        int numberOfRewards = rewardsRegistry.GetTotalNumberOfRewards(true);
        if (numberOfRewards == 0)
            return null;

        return rewardsRegistry;
    }


    /// <summary>
    /// Creates a RewardsRegistry that represents a gift from a list of GFFResourcesCollection
    /// This helper method is here in case we want to enable other resources than hard coins. Should be easy just adding code here
    /// </summary>
    /// <param name="_msg"></param>
    /// <param name="_gffResources"></param>
    /// <returns></returns>
    public RewardsRegistry CreateGiftRegistry(string _msg, params GFFResourcesCollection[] _gffResources)
    {
        // Each supported resource type becomes a ResourceGift whose name is the reward id handed
        // to that gift type; types not matched below are dropped without a log.
        List<GiftManager.Gift> rewards = new List<GiftManager.Gift>();

        for (int i = 0; i < _gffResources.Length; i++)
        {
            ResourceTypes type = _gffResources[i].type;
            int quantity = _gffResources[i].quantity;

			// Example: HARD_COIN with quantity 50 becomes a ResourceGift named "Hard Reward" with
			// quantity 50.
			if (type == ResourceTypes.HARD_COIN)
			{
				GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Hard Reward", quantity = quantity };
				rewards.Add (gift);
			}
            else if (type == ResourceTypes.TOKEN_CHALLENGE_WOOD)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Challenge Wood Token Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.TOKEN_CHALLENGE_SILVER)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Challenge Silver Token Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.TOKEN_CHALLENGE_GOLD)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Challenge Gold Token Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.TOKEN_MULTIPLAYER_WOOD)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Multiplayer Wood Token Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.TOKEN_MULTIPLAYER_SILVER)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Multiplayer Silver Token Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.TOKEN_MULTIPLAYER_GOLD)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Multiplayer Gold Token Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.HALLOWEEN_SPECIAL_TICKET)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Halloween Ticket Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.HALLOWEEN_REGULAR_KEY)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Halloween Regular Key Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.HALLOWEEN_SPECIAL_KEY)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Halloween Special Key Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.CHRISTMAS_SPECIAL_TICKET)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Christmas Ticket Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.CHRISTMAS_REGULAR_KEY)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Christmas Regular Key Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.CHRISTMAS_SPECIAL_KEY)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Christmas Special Key Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.VALENTINES_SPECIAL_TICKET)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Valentines Ticket Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.VALENTINES_REGULAR_KEY)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Valentines Regular Key Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.VALENTINES_SPECIAL_KEY)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Valentines Special Key Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.WEEKEND_SPECIAL_TICKET)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Weekend Ticket Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.WEEKEND_REGULAR_KEY)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Weekend Generic Regular Key Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.WEEKEND_SPECIAL_KEY)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Weekend Generic Special Key Reward", quantity = quantity };
                rewards.Add(gift);
            }
           else if (type == ResourceTypes.SUMMER_SPECIAL_TICKET)
           {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Summer Ticket Reward", quantity = quantity };
                rewards.Add(gift);
           }
            else if (type == ResourceTypes.SUMMER_REGULAR_KEY)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Summer Regular Key Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.SUMMER_SPECIAL_KEY)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Summer Special Key Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.FORGESTONE)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "ForgeStone Reward", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.LEONIDAS_HERO_TOKEN)
            {
                // Hero token names carry no "Reward" suffix, unlike the other resource names, and
                // must match their reward assets exactly.
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Leonidas Token", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.XENA_TOKEN)
            {
                    GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Xena Token", quantity = quantity };
                rewards.Add(gift);
            }
            else if (type == ResourceTypes.MINOTAURO_HERO_TOKEN)
            {
                GiftManager.Gift gift = new GiftManager.Gift { type = "ResourceGift", name = "Minotauro Token", quantity = quantity };
                rewards.Add(gift);
            }
        }

        // Passing the built gifts to the Gift overload applies the same type lookup, skipping of
        // unresolved gifts and null result for zero rewards to resource gifts.
        RewardsRegistry giftRegistry = CreateGiftRegistry(_msg, rewards.ToArray());

        return giftRegistry;
    }

    /// <summary>
    /// Linear search by id that returns the first match; a missing id logs an error and returns
    /// null rather than throwing.
    /// </summary>
    public GiftType GetGiftType(string _id)
    {
        GiftType type=null;
        for (int i = 0; i < giftTypes.Length; i++)
        {
            if (giftTypes[i].id == _id)
            {
                type = giftTypes[i];
                break;
            }
        }

        if (type == null)
        {
            Debug.LogErrorFormat("GiftTypeNotFound for Id {0} in GiftManager", _id);

        }


        return type;
    }

}
