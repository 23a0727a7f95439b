/*
 * An editor-made asset that describes a gift message as a list of gift entries plus one chest
 * reward and a chest model path. GenerateJson turns each entry into a GiftManager.Gift, taking the
 * type from the GiftType member's name and the name from GetGiftType's lookup. It then wraps those
 * gifts and the chest data in a GiftContent and serializes that as the payload.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[CreateAssetMenu(fileName = "OnlineGiftMessage.asset", menuName = "OnlineMessages/OnlineGiftMessage", order = 1)]
public class OnlineGiftMessageSO : OnlineMessagesSO
{
    /// <summary>
    /// This is one gift entry as set in the inspector; its type, name and quantity are copied into
    /// a GiftManager.Gift as they are.
    /// </summary>
    [Serializable]
    public class OnlineGiftMessageBase
    {
        public GiftType giftType;
        public GiftName name;
        public int quantity;
    }

    /// <summary>
    /// Unity stores enum fields as their integer value, so inserting or reordering members here
    /// changes which gift existing assets point to.
    /// </summary>
    public enum GiftName
    {
        specialOfferNeverPurchase,
        specialOfferBeforePurchaseA,
        specialOfferBeforePurchaseB,
        specialOfferPack1,
        specialOfferPack2,
        specialOfferPack3,
        specialOfferPack4,
        specialOfferPack5,
        hardReward,
        statueWood,
        statueMarble,
        statueSilver,
        statueGold,
        gold,
        wood,
        stone,
        iron,
        goldTicket,
        silverTicket,
        challengeWoodToken,
        challengeSilverToken,
        challengeGoldToken,
        multiplayerWoodToken,
        multiplayerSilverToken,
        multiplayerGoldToken,
        blueBigOrb,
        blueMediumOrb,
        blueSmallOrb,
        greenBigOrb,
        greenMediumOrb,
        greenSmallOrb,
        orangeBigOrb,
        orangeMediumOrb,
        orangeSmallOrb,
        pinkBigOrb,
        pinkMediumOrb,
        pinkSmallOrb,
    }

    /// <summary>
    /// The member's ToString text becomes the gift's type string, so renaming a member changes the
    /// serialized payload.
    /// </summary>
    public enum GiftType
    {
        OfferGift,
        ResourceGift,
        StatueGift,
        OrbGift,
    }

    /// <summary>
    /// This is the object that GenerateJson serializes: the converted gifts together with the
    /// asset's chest reward and model path.
    /// </summary>
    [Serializable]
    public class GiftContent
    {
        public List<GiftManager.Gift> concreteGifts;
        public ChestReward.ChestRewardInfo chestReward;
        public string chestModelPath;
    }

    /// <summary>
    /// GenerateJson reads gifts.Length, so a null array throws, while an empty array gives an empty
    /// concreteGifts list.
    /// </summary>
    public OnlineGiftMessageBase[] gifts;
    public ChestReward.ChestRewardInfo chestReward;

    public string chestModelPath;

    /// <summary>
    /// A new content list is built on every call, so calling it twice yields two equal but separate
    /// payloads.
    /// </summary>
    public override string GenerateJson()
    {
        string json = "";

        List<GiftManager.Gift> content = new List<GiftManager.Gift>();

        for (int i = 0; i < gifts.Length; i++)
        {
            // For example, the entry {ResourceGift, wood, 5} becomes a Gift with type
            // "ResourceGift", name "Wood Reward" and quantity 5.
            GiftManager.Gift g = new GiftManager.Gift { type = gifts[i].giftType.ToString(), name = GetGiftType(gifts[i].name), quantity = gifts[i].quantity };
            content.Add(g);
        }

        GiftContent giftContent = new GiftContent();

        giftContent.concreteGifts = content;
        giftContent.chestReward = chestReward;
        giftContent.chestModelPath = chestModelPath;

        // TypeNameHandling.None is passed so that the serializer is not asked to embed type
        // metadata.
        json = GFFSerializator<GiftContent>.Serialize(giftContent, TypeNameHandling.None);

        return json;
    }

    /// <summary>
    /// Maps a gift enum to the name string stored in the gift. Every defined member has a case
    /// here; an undefined value cast into the enum matches none and returns string.Empty.
    /// </summary>
    public string GetGiftType(GiftName _name)
    {
        string giftName = string.Empty;

        switch (_name)
        {
            // Pack1 to Pack5 are the only cases whose string differs from the member name, because
            // "After" is inserted, as in specialOfferPack1 becoming "specialOfferAfterPack1".
            case GiftName.specialOfferPack1:
                giftName = "specialOfferAfterPack1";
                break;

            case GiftName.specialOfferPack2:
                giftName = "specialOfferAfterPack2";
                break;

            case GiftName.specialOfferPack3:
                giftName = "specialOfferAfterPack3";
                break;

            case GiftName.specialOfferPack4:
                giftName = "specialOfferAfterPack4";
                break;

            case GiftName.specialOfferPack5:
                giftName = "specialOfferAfterPack5";
                break;

            // The never-purchase and before-purchase offers keep their member name unchanged.
            case GiftName.specialOfferNeverPurchase:
                giftName = "specialOfferNeverPurchase";
                break;

            case GiftName.specialOfferBeforePurchaseA:
                giftName = "specialOfferBeforePurchaseA";
                break;

            case GiftName.specialOfferBeforePurchaseB:
                giftName = "specialOfferBeforePurchaseB";
                break;

            case GiftName.hardReward:
                giftName = "Hard Reward";
                break;

            // Statue names use an underscore form, unlike the spaced "... Reward" form used by
            // resources, tickets, tokens and orbs.
            case GiftName.statueWood:
                giftName = "Fighter_Statue_Wood";
                break;

            case GiftName.statueMarble:
                giftName = "Fighter_Statue_Marble";
                break;

            case GiftName.statueSilver:
                giftName = "Fighter_Statue_Silver";
                break;

            case GiftName.statueGold:
                giftName = "Fighter_Statue_Gold";
                break;

            case GiftName.wood:
                giftName = "Wood Reward";
                break;

            case GiftName.stone:
                giftName = "Stone Reward";
                break;

            case GiftName.iron:
                giftName = "Iron Reward";
                break;

            // Both ticket members map to "Multiplayer ..." names even though their member names
            // lack that prefix.
            case GiftName.goldTicket:
                giftName = "Multiplayer Gold Ticket Reward";
                break;

            case GiftName.silverTicket:
                giftName = "Multiplayer Silver Ticket Reward";
                break;

            case GiftName.multiplayerWoodToken:
                giftName = "Multiplayer Wood Token Reward";
                break;

            case GiftName.multiplayerSilverToken:
                giftName = "Multiplayer Silver Token Reward";
                break;

            case GiftName.multiplayerGoldToken:
                giftName = "Multiplayer Gold Token Reward";
                break;

            case GiftName.blueBigOrb:
                giftName = "Blue Big Orb Reward";
                break;

            case GiftName.blueMediumOrb:
                giftName = "Blue Medium Orb Reward";
                break;

            case GiftName.blueSmallOrb:
                giftName = "Blue Small Orb Reward";
                break;

            case GiftName.challengeWoodToken:
                giftName = "Challenge Wood Token Reward";
                break;

            case GiftName.challengeSilverToken:
                giftName = "Challenge Silver Token Reward";
                break;

            case GiftName.challengeGoldToken:
                giftName = "Challenge Gold Token Reward";
                break;

            // Case order does not affect the result, so gold can sit among the orb and token
            // cases.
            case GiftName.gold:
                giftName = "Gold Reward";
                break;

            case GiftName.greenBigOrb:
                giftName = "Green Big Orb Reward";
                break;

            case GiftName.greenMediumOrb:
                giftName = "Green Medium Orb Reward";
                break;

            case GiftName.greenSmallOrb:
                giftName = "Green Small Orb Reward";
                break;

            case GiftName.orangeBigOrb:
                giftName = "Orange Big Orb Reward";
                break;

            case GiftName.orangeMediumOrb:
                giftName = "Orange Medium Orb Reward";
                break;

            case GiftName.orangeSmallOrb:
                giftName = "Orange Small Orb Reward";
                break;

            case GiftName.pinkBigOrb:
                giftName = "Pink Big Orb Reward";
                break;

            case GiftName.pinkMediumOrb:
                giftName = "Pink Medium Orb Reward";
                break;

            case GiftName.pinkSmallOrb:
                giftName = "Pink Small Orb Reward";
                break;
        }

        return giftName;
    }
}
