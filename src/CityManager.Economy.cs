using UnityEngine;
using System.Collections.Generic;
using System;
using GameSparks.Api.Responses;

using System.Linq;

public partial class CityManager : MonoBehaviour
{
    public void AddXp(int _xp, Transform _source)
    {
        bool completedCityLevelUp = false;

        // Si sumar ésta experiencia hace que haya un cambio de nivel de ciudad,
        // lo agregamos en el callback
        if (GetCityLevel(GameFSM.userSaveGame.user.GetXp() + _xp) > GetCityLevel())
        {
            completedCityLevelUp = true;
        }
        // The level-up flag is passed along with the XP so the user record learns of the change at
        // the moment the XP is added.
        GameFSM.userSaveGame.user.AddXp(_xp, completedCityLevelUp);

        // Si efectivamente aumentó la ciudad, actualizamos el nivel en el user
        if (completedCityLevelUp)
        {
            // Both level fields are overwritten with the level read after the XP was added.
            GameFSM.userSaveGame.user.OverrideLevelOLD(GetCityLevel());
            GameFSM.userSaveGame.user.OverrideLevel(GetCityLevel());
        }

        //Guardamos
        SaveGameManager.Instance.SaveGame();

        // Notificamos del aumento de XP
        if (OnAddXp != null)
            OnAddXp(_xp, GetCityLevel(), GetCityLevelProgress(), completedCityLevelUp, _source );

        // Si se completó la ciudad actualizamos logros
        if (completedCityLevelUp)
        {
            // Achievements are updated only when a level was crossed, never on a plain XP gain.
            AchievementsManager.Instance.SetCityLevel(GetCityLevel());
        }
    }

    public Dictionary<string, int> GetResources()
    {
        return cityData.resources;
    }

    public Dictionary<string, int> GetOrbs()
    {
        return cityData.orbs;
    }

    // Obtenemos la capacidad actual sumada de todos los edificios
    public int CalculateBuildingsCapacities(ResourceTypes _type)
    {
        int result = 0;
        
        foreach (var prefab in cityEntities)
        {
            Building building = prefab.Value as Building;
            if (building != null)
            {               
                //Caparazón del edificio
                Warehouse warehouse = building.GetWarehouse();
                if(warehouse != null)
                    result += warehouse.GetCapacity(_type);
            }
        }

        return result;
    }

    //Guardamos la capacidad de la ciudad actual sin bonus para no tener que llamar a firebase constantemente.
    static Dictionary<string, int> capacityDictionary;

    private void CacheCapacity()
    {
        // This dictionary is filled and then never stored or returned.
        var resourcesListDictionary = new Dictionary<string, int>();
        foreach (ResourceTypes _type in Enum.GetValues(typeof(ResourceTypes)))
        {
            resourcesListDictionary.Add(_type.ToString(), GetCapacityBonification(_type));               
        }

        // The cache keeps the full result of GetAllMaxCapacities: initial capacity plus every
        // building's warehouse, keyed by the enum name.
        capacityDictionary = GetAllMaxCapacities();
    }

    //Al comienzo de la aplicacion esta unico metodo se queda guardado en el capacityDictionary. 
    //De esta forma en el metodo original cuando no este inicialiaze el diccionario seguimos devolviendo la consulta a firebae
    //Y luego cachemamos el diccionario con toda la info no tocado
    public static int GetCityBaseCapacity(ResourceTypes _type)
    {
        // The static cache is used only once it holds the resource; until then every call asks the
        // resources manager.
        if (capacityDictionary != null && capacityDictionary.ContainsKey(_type.ToString()))
        {
            return capacityDictionary[_type.ToString()];
        }

        return GFFResourcesManager.Instance.GetMaxCapacity(_type);
    }

    // Obtenemos la capacidad actual de la ciudad
    public int GetMaxCapacity(ResourceTypes _type, bool _withBonus)
    {
        int result = GFFResourcesManager.Instance.GetMaxCapacity(_type);
        
        if(_withBonus)
            result += GetCapacityBonification(_type);

        return result;
    }

    public int GetCapacityBonification(ResourceTypes _type)
    {
        int result = 0;

        return result;
    }

    public Dictionary<string, int> GetAllMaxCapacities()
    {
        Dictionary<string, int> returnDictionary = new Dictionary<string, int>();

        foreach (ResourceTypes _type in Enum.GetValues(typeof(ResourceTypes)))
        {
            string id = _type.ToString();
            // Enum.GetValues can repeat a name when two members share a value, so the entry is
            // only created once.
            if (!returnDictionary.ContainsKey(id))
            {
                ResourcesOptions<ResourceTypes> resourceOption = GFFResourcesManager.Instance.GetResourceOption(_type);
                if (resourceOption != null)
                {
                    returnDictionary.Add(id, resourceOption.initialCapacity);
                }
                else
                {
                    returnDictionary.Add(id, 0);
                }               
            }

            // Each entry starts at the option's initialCapacity, or 0 when there is no option, and
            // then adds the warehouse capacity of every building in the city.
            returnDictionary[id] += CalculateBuildingsCapacities(_type);
        }       

        return returnDictionary;
    }

    //nos da el bonus de velocidad de construccion de una resiedencia aliada
    public float GetResidenceBonification()
    {
        float BonusRatio = new float();
        foreach (KeyValuePair<string, AbstractEntity> pair in cityEntities)
        {
            CityResidence residenceComponent;
            residenceComponent = pair.Value.GetComponent<CityResidence>();
            if (residenceComponent != null)
            {
                // Each residence overwrites the result instead of adding to it, so only the last
                // residence found counts; with none the result is 0.
                BonusRatio =  residenceComponent.GetBuildTimeMod();
            }
        }
        return BonusRatio;
    }


    public int GetCountBuildingInCity(Building _building)
    {
        int count = 0;
        foreach (KeyValuePair<string, AbstractEntity> pair in cityEntities)
        {
            var building = pair.Value as Building;
            // Buildings count as the same kind when they share their original prefab name, so
            // every copy of one prefab counts.
            if (building != null && building.GetOriginalPrefabName() == _building.GetOriginalPrefabName())
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Obtenemos los edificios de cierta categoría que se pueden construir.
    /// </summary>
    public Building[] GetAvailableBuildings(BuildingCategories _category)
    {
        List<Building> result = new List<Building>();

        for (int i = 0; i < availableBuildings.Length; i++)
        {
            Building building = availableBuildings[i];
            if (building.category == _category)
                result.Add(building);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Obtenemos todos los edificios que se pueden contruir.
    /// </summary>
    public Building[] GetAllAvailableBuildings()
    {
        // This returns the live array, not a copy.
        return availableBuildings;
    }

    /// <summary>
    /// Obtenemos los edificios desbloqueados segun el nivel de Headquarters.
    /// </summary>
    public Building[] GetUnlockedBuildings(int _hqLvl)
    {
        List<Building> buildingsByLevel = new List<Building>();
        Building[] buildings = availableBuildings;
        for (int i = 0; i < buildings.Length; i++)
        {
            Building building = buildings[i];

            // Sculptor statues are left out of the unlock list whatever their allowance.
            if (building.category == BuildingCategories.SCULPTOR_STATUE)
                continue;

            // Máximo de veces que pueden construirse
            int total = building.buildTaskProperty.GetMaxAllowed(_hqLvl);

            int lastMax = 0;
            // At level 0 the previous allowance is taken as 0, which also keeps the lookup from
            // using level -1.
            if (_hqLvl > 0)
                lastMax = building.buildTaskProperty.GetMaxAllowed(_hqLvl - 1);

            // A building counts as unlocked at a level only if its allowance grows there, e.g. 2
            // at level 3 against 1 at level 2 gives 1 and is listed.
            if (total - lastMax > 0)
            {
                buildingsByLevel.Add(building);
            }
        }

        return buildingsByLevel.ToArray();
    }

    /// <summary>
    /// Obtenemos todos los gladiadores que tiene el héroe.
    /// </summary>
    public List<CityFighter> GetAllFighters()
    {
        // This returns the live list, so changes made by callers affect the city's own fighter
        // list.
        return fighterEntities;
    }

    /// <summary>
    /// Obtenemos sólo los gladiadores reclutados.
    /// </summary>
    public List<CityFighter> GetAllGladiators()
    {
        List<CityFighter> result = new List<CityFighter>();

        for (int i = 0; i < fighterEntities.Count; i++)
        {
            if (fighterEntities[i].Data.type != FighterTypes.HERO)
                result.Add(fighterEntities[i]);
        }

        return result;
    }

    /// <summary>
    /// Obtenemos sólo los héroes reclutados.
    /// </summary>
    public List<CityFighter> GetAllHeros()
    {
        List<CityFighter> result = new List<CityFighter>();

        for (int i = 0; i < fighterEntities.Count; i++)
        {
            if (fighterEntities[i].Data.type == FighterTypes.HERO)
                result.Add(fighterEntities[i]);
        }

        return result;
    }

    #region Production

    public static int GetCityBaseProduction(ResourceTypes _resource)
    {
        if (productionDictionary != null && productionDictionary.ContainsKey(_resource.ToString()))
        {
            return productionDictionary[_resource.ToString()];
        }

        // Without a cache entry this falls back to the resource option's initialCapacity, read
        // with no null check, unlike GetAllMaxCapacities.
        return GFFResourcesManager.Instance.GetResourceOption(_resource).initialCapacity;
        
    }

    static Dictionary<string, int> productionDictionary;

    // Obtenemos la producción por segundo y por hora actual sumada de todos los edificios productivos
    private int[] GetBaseProduction(ResourceTypes _resource, bool _withBonus)
    {
        int[] result = new int[2];
        float bonusRatio = 0;
        float prodRatio = 0;
        foreach (var prefab in cityEntities)
        {
            Building building = prefab.Value as Building;
            if (building != null)
            {
                ProductionBuilding production = building.GetProduction();
                if (production != null)
                {
                    if (production.resource == _resource)
                        prodRatio += (production.GetProductionRatioInSeconds());
                }
            }
        }
        // The summed per-second rates are turned into a per-hour value and floored, so 0.0347/s
        // gives floor(124.92) = 124 per hour.
        result[0] = Mathf.FloorToInt(prodRatio * 3600);//*3600 para recuperarlo x hora y no por segundo
        // bonusRatio is always 0 here, so this value works out to minus the hourly base (e.g. base
        // 120 gives -120), and _withBonus is not read.
        result[1] = Mathf.FloorToInt((result[0] * bonusRatio) - result[0]);
        return result;
    }

    /// <summary>
    /// Guardamos el valor de la produccion de las ciudades para no tener que consultar adpara ver la produccion
    /// </summary>
    public void CacheProduction()
    {
        var resourcesListDictionary = new Dictionary<string, int>();
        foreach (ResourceTypes productionType in Enum.GetValues(typeof(ResourceTypes)))
        {
            // Only the hourly base without bonus is cached; the second element is dropped.
            resourcesListDictionary.Add(productionType.ToString(), GetBaseProduction(productionType, false)[0]);
        }

        productionDictionary = resourcesListDictionary;
    }
    #endregion


    /// <summary>
    /// Select the city level up reward depending on the score
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public CityLevelUpRewardsSO.Level GetLevelRewards(int _level)
    {
        CityLevelUpRewardsSO.Level rewards = default;

        // Si tenemos el nivel máximo que nos va a otorgar el SO de recompensas, devolvemos esa
        if (_level >= levelUpRewards.levels.Length)
            _level = levelUpRewards.levels.Length - 1;

        rewards = levelUpRewards.levels[_level];

        return rewards;
    }

    /// <summary>
    /// Cambiamos el nombre del jugador
    /// </summary>
    public void ChangeName(string _newName)
    {
        GameFSM.userSaveGame.user.SetUserName(_newName);
        SaveGameManager.Instance.SaveGame();
    }

    /// <summary>
    /// Chequeamos si la fama provoca un cambio de division
    /// </summary>
    public int CheckDivisionChange()
    {
        int newFame = GameFSM.userSaveGame.GetUserInfo().GetFame();
        int oldDivision = GameFSM.userSaveGame.GetUserInfo().GetDivision();
        int newDivision = 0;

        // Multiplayer event
        leagueEvent.CheckDivisionChange(newFame, oldDivision, out newDivision);

        // Hubo un cambio de división
        if (newDivision != oldDivision)
        {
            // Actualizamos la división del jugador
            GameFSM.userSaveGame.GetUserInfo().SetDivision(newDivision);

            // Guardamos el GameData
            MultiplayerEventData leagueEventData = GameFSM.gameData.SearchMultiplayerEvent(leagueEvent.GetName());

            if (leagueEventData != null)
            {
                // Changing the division marks the stored league event data as out of date.
                leagueEventData.ForceOutdate();
            }

            // Notificamos del cambio de fama
            if (OnDivisionChange != null)
                OnDivisionChange(oldDivision, newDivision);
        }

        // Devolvemos la división actual
        return oldDivision;
    }


    /// <summary>
    /// Chequeamos si hay alguna temporada de carnaval para verlo
    /// pero siempre y cuando esté inicializada la ciudad
    /// </summary>
    public void CheckIfThereIsACarnival()
    {
        if (isCityInitialized)
        {
            if (LiveEventManager.Instance != null)
            {
                if (LiveEventManager.Instance.ThereIsAnActiveLiveEvent() && LiveEventManager.Instance.currentEvent.ThereIsACanival())
                {
                    if(LiveEventManager.Instance.currentEvent.MeetPrivatePreRequiremenets(out string reason))
                    {
                        // The carnival prefab is instantiated only once and reused on later
                        // checks.
                        if (carnivalInstantiatePrefab == null)
                        {
                            carnivalInstantiatePrefab = Instantiate(LiveEventManager.Instance.currentEvent.GetCarnival().GetCityPrefab());
                            carnivalInstantiatePrefab.transform.SetParent(seasonEventPlaceHolder);
                        }

                        var city = carnivalInstantiatePrefab.GetComponent<SeasonCityConfigurator>();
                        city.Initialize();
                        // The local position and scale are reset on every check, and the local
                        // rotation is copied from the placeholder's world rotation.
                        carnivalInstantiatePrefab.transform.localPosition = new Vector3(0f,0f,0f);
                        carnivalInstantiatePrefab.transform.localScale = new Vector3(1f, 1f, 1f);

                        carnivalInstantiatePrefab.transform.localRotation = new Quaternion(seasonEventPlaceHolder.rotation.x, seasonEventPlaceHolder.rotation.y, seasonEventPlaceHolder.rotation.z, seasonEventPlaceHolder.rotation.w);
                        // Switching the object off and on again makes its OnDisable and OnEnable
                        // handlers run again after it is set up.
                        carnivalInstantiatePrefab.gameObject.SetActive(false);
                        carnivalInstantiatePrefab.gameObject.SetActive(true);
                        return;
                    }
                }

                // This is reached only when no carnival was shown, and it hides an existing
                // carnival once its event has finished.
                if (LiveEventManager.Instance.currentEvent != null && LiveEventManager.Instance.currentEvent.HasFinished() && carnivalInstantiatePrefab != null)
                {
                    carnivalInstantiatePrefab.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Generamos los premios de nivel de ciudad
    /// </summary>
    public RewardsRegistry GenerateCityLevelUpRewards(int _level, bool storeInGiftRewards)
    {
        RewardsRegistry registry = new RewardsRegistry();
        registry.isAGift = storeInGiftRewards;

        CityLevelUpRewardsSO.Level levelRewards = Instance.GetLevelRewards(_level);

        // Fixed Rewards
        RewardCollection[] fixedRewards = levelRewards.fixedRewards.array;

        registry.RegisterFixedRewardsHelper(fixedRewards);

        // Random Rewards (el botín es acumulativo, o sea que nos daría los botines de todos los niveles hasta éste)
        if (levelRewards.randomRewards != null && levelRewards.randomRewards.array != null && levelRewards.randomRewards.array.Length > 0) 
        {
            RandomReward[] randomRewards = levelRewards.randomRewards.array;
            int lootLevel = levelRewards.lootMetaLevel;
            registry.RegisterRandomRewardsHelper(randomRewards, lootLevel);
        }

        // Los guardamos para el usuario
        if(storeInGiftRewards)
        {
            registry.StoreInPendingRewards();
        }
        else
        {
            registry.StoreInPendingRewards();
        }

        return registry;
    }

    /// <summary>
    /// Chequeamos las estatuas para ver si hay que actualizar el 
    /// nivel de cada una con el del héroe recientemente usado
    /// </summary>
    public void RefreshAllStatues()
    {
        // Obtenemos todas las instancias del componente SculptorStatue
        // en la gestión de Entities
        var allStatues = this.GetEntitiesOfType<SculptorStatue>();

        // Chequeamos una por una
        foreach (SculptorStatue statue in allStatues)
        {
            RefreshStatue(statue);
        }
    }

    /// <summary>
    /// Chequeamos para ver si hay que actualizar el 
    /// nivel de la estatua con el del héroe recientemente usado
    /// </summary>
    public void RefreshStatue(SculptorStatue _sculptorStatue)
    {
        _sculptorStatue.RefreshBonus();
    }

    /// <summary>
    /// Return some usable templates
    /// </summary>
    public List<EquipableItemData> GetAvaiableItems()
    {
        return cityData.armory.GetAllItems(false);
    }
}
