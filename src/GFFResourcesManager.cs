/*
 * Keeps the game's resource amounts on top of the generic ResourcesManager and exposes itself
 * through a static Instance. Saved game data is loaded through Initialize or OverwriteResources.
 * Each of them then applies the scrambled data against the same resource dictionary. The first
 * Initialize also registers a callback for clan orb donations with the online manager. Each
 * donation is consumed as a message first, and only on success is its amount added as the matching
 * clan orb resource and the game saved. TryAdd wraps the base add and, unless told not to, reports
 * the amount returned to achievements.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

public partial class GFFResourcesManager : ResourcesManager<ResourceTypes> {

    /// <summary>
    /// Set on every Awake, so it refers to the most recently awakened component.
    /// </summary>
    public static GFFResourcesManager Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void Initialize(GameData _gameData)
    {
        if (_gameData != null)
        {
            // Capacities start empty here; only resource amounts come from the saved data.
            this.Initialize(_gameData.resources, new Dictionary<string, int>());
            // Applied after the resources are loaded so the scrambled data acts on those same
            // resource values.
            this.OverwriteScrambledData(_gameData.scrambledData, _gameData.resources);
        }
    }

    public void OverwriteResources(GameData _gameData)
    {
        if (_gameData != null)
        {
            this.OverwriteResources(_gameData.resources);
            this.OverwriteScrambledData(_gameData.scrambledData, _gameData.resources);
        }
    }

    public override void Initialize(Dictionary<string, int> _resources, Dictionary<string, int> _capacities)
    {
        // Registration is skipped once Initialized is true, which keeps later calls from adding
        // the same callback again.
        if (!Initialized)
        {
            GFFOnlineManager.Instance.AddRecievedOrbsCallback(OnClanOrbsReceive);
        }
        base.Initialize(_resources, _capacities);
    }



    protected override ResourcesOptions<ResourceTypes>[] GetResourceOptions()
    {
        return this.resourceOptions;
    }

    public GFFResourcesIcons GetResourceIcon(ResourceTypes _type)
    {
        return this.resourcesDefinition.GetResource(_type);
    }

    /// <summary>
    /// Copies each LastPayment entry into a GFFResourcesCollection with the same type and quantity;
    /// returns null when there is no last payment and an empty array for an empty list.
    /// </summary>
    public GFFResourcesCollection[] GetLastPayment()
    {
        if (this.LastPayment == null)
        {
            return null;
        }
        GFFResourcesCollection[] array = new GFFResourcesCollection[this.LastPayment.Count];
        for (int i = 0; i < this.LastPayment.Count; i++)
        {
            ResourcesCollection<ResourceTypes> c = this.LastPayment[i];
            array[i] = new GFFResourcesCollection(c.type, c.quantity);
        }
        return array;
    }

    public void OnClanOrbsReceive(OrbDonation donation)
    {
        // Donations with an id are consumed by id, the rest by timestamp and the "OrbDonation"
        // type; a failed consume adds nothing.
        if(!string.IsNullOrEmpty(donation.id))
        {
            GFFOnlineManager.Instance.ConsumeMessage(donation.id, (success) => { if (success)   OnClanOrbsConsumed(donation) ; });
        }
        else
        {
            GFFOnlineManager.Instance.ConsumeMessage(donation.timestamp, "OrbDonation", (success) => { if (success)   OnClanOrbsConsumed(donation); });
        }
    }

    private void OnClanOrbsConsumed(OrbDonation donation)
    {
        // Any other color adds no resource, but the game is still saved.
        switch (donation.orbColor)
        {
            case OrbManager.OrbColor.BLUE:
                TryAdd(ResourceTypes.CLAN_BLUE_ORB, donation.amount);
                break;
            case OrbManager.OrbColor.PINK:
                TryAdd(ResourceTypes.CLAN_PINK_ORB, donation.amount);
                break;
            case OrbManager.OrbColor.GREEN:
                TryAdd(ResourceTypes.CLAN_GREEN_ORB, donation.amount);
                break;
            case OrbManager.OrbColor.ORANGE:
                TryAdd(ResourceTypes.CLAN_ORANGE_ORB, donation.amount);
                break;
        }
        SaveGameManager.Instance.SaveGame();
    }

    public int TryAdd(ResourceTypes _resource, int _quantityToAdd, Transform _source = null, bool _isPayment = false, bool _safeMode = true, bool _applyToAchievements = true)
    {
        // t is the amount the base reports, and that value, not the requested quantity, goes to
        // achievements.
        int t =  base.TryAdd(_resource, _quantityToAdd, _source, _isPayment, _safeMode);

        if (_applyToAchievements)
            AchievementResources.AddResource(_resource, t);

        return t;
    }
}
