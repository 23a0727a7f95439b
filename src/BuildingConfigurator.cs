/*
 * Builds a building's per-level configuration from tables stored as dictionaries that map a column
 * name to an array of per-level strings. ApplyConfig reads the Building component and whichever
 * specialised component the GameObject carries. It sizes that component's per-level arrays from
 * the number of entries in the LVL column, then walks each level to fill in costs, XP, time and
 * component-specific values. GetInt and GetFloat both read through GetString, so a missing column
 * or a level past a column's end yields 0 rather than an exception.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class BuildingConfigurator : MonoBehaviour {
	
    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public BuildingTaskProperty ApplyConfig(SegmentTypes segmentType)
	{
		Building _building = GetComponent<Building>();
		
		// Each lookup gives null when the GameObject lacks that component. The chains below test
		// these in a fixed order, so only the first one present is configured.
		Armory _armory = GetComponent<Armory>();
		Storehouse _storehouse = GetComponent<Storehouse>();
		Caravan _caravan = GetComponent<Caravan>();
		Forge _forge = GetComponent<Forge>();
		GladiatorResidence _gladiatorResidence = GetComponent<GladiatorResidence>();
		Warehouse _warehouse = GetComponent<Warehouse>();
		Infirmary _infirmary = GetComponent<Infirmary>();
		ProductionBuilding _productionBuilding = GetComponent<ProductionBuilding>();
		CityResidence _cityResidence = GetComponent<CityResidence>();
		Sculptor _sculptor = GetComponent<Sculptor>();
		TrainingBuilding _trainingBuilding = GetComponent<TrainingBuilding>();
		ClanBuilding _clanBuilding = GetComponent<ClanBuilding>();
		Alchemist _alchemist = GetComponent<Alchemist>();
		
		//Task properties for upgrade/buils
		HeadquaterTaskProperty _headquarterTaskProperty = _building.buildTaskProperty as HeadquaterTaskProperty;

		// The allowed-count table is optional, and its length comes from its HQ LVL column. Each
		// entry is read from the column named by the upper-cased prefab name. GetString ignores
		// the second argument, so a building without its own column gets 0 at every HQ level.
		if (csvDictionaryAllowed != null) {
			int AmountOfLevels = csvDictionaryAllowed["HQ LVL"].Length;
			_building.buildTaskProperty.maxAllowedForHQLevel = new int[AmountOfLevels];
			for( int p = 0 ; p < _building.buildTaskProperty.maxAllowedForHQLevel.Length ; p ++ ) {
				_building.buildTaskProperty.maxAllowedForHQLevel[p] = GetInt(csvDictionaryAllowed, "MaxAllowed", _building.GetOriginalPrefabName().ToUpper(), p, false);
			}
		}

		// The LVL column fixes the level count for every array below, and the dictionary indexer
		// throws KeyNotFoundException if the table has no such column. Other columns may be
		// shorter, and their missing levels read as 0.
		int csvLevels = csvDictionary[ "LVL" ].Length;
		// The property returned for this segment type gets its levels array replaced, not merged
		// with earlier values.
		BuildingTaskProperty configureThis = _building.GetBuildTaskProperty( segmentType );
		configureThis.levels = new BuildingTaskProperty.BuildingTaskPropertyLevels[ csvLevels ];
		
		//Building properties
		{
			// This chain and the per-level chain below must test components in matching order,
			// because each fill step writes into the array allocated here. A GameObject with two
			// of these components only has the first one configured.
			if( _productionBuilding != null )
				_productionBuilding.productionLevels = new ProductionBuilding.ProductionBuildingLevel[ csvLevels ];
			else if( _warehouse != null )
				_warehouse.storageLevels = new Warehouse.WarehouseLevels[ csvLevels ];
			else if( _armory != null )
				_armory.maxItemsAllowed = new int[ csvLevels ];
			else if( _storehouse != null )
				_storehouse.maxItemsAllowed = new int[ csvLevels ];
			else if( _infirmary != null )
			{
				_infirmary.maxGladiatorsHealing = new int[ csvLevels ];
				_infirmary.timeFactor = new float[ csvLevels ];
			}
			else if( _gladiatorResidence != null ) 
				_gladiatorResidence.maxGladiatorsAllowed = new int[ csvLevels ];
			else if( _cityResidence != null )
				_cityResidence.buildTimeModLevels = new float[ csvLevels ];
			else if( _caravan != null )
				_caravan.travelDistanceLevels = new int[ csvLevels ];
			else if( _forge != null )
			{
                _forge.maxWeaponForgeMetalevel = new int[csvLevels];
                _forge.legendaryForgeAvailable = new bool[csvLevels];
			}
			else if( _sculptor != null )
			{
                _sculptor.maxStatuesAllowed = new int[csvLevels];
                _sculptor.maxColorStatuesAtLevel = new int[csvLevels];
			}
			else if( _trainingBuilding != null )
			{
                _trainingBuilding.maxGladiators = new int[csvLevels];
                _trainingBuilding.maxGladiatorLevelLevels = new int[csvLevels];

                // Training time factors are not read from the table; every level gets 1.
                _trainingBuilding.timeFactor = new float[csvLevels];
                for( int i = 0 ; i < _trainingBuilding.timeFactor.Length ; i ++ )
				{
                    _trainingBuilding.timeFactor[i] = 1;
				}	
			}
            else if (_clanBuilding != null)
            {
                _clanBuilding.maxCapacityForLevel = new int[csvLevels];
            }
			else if( _alchemist != null )
			{
				// Alchemist rates use one entry per resource, with index 0 for wood, 1 for stone
				// and 2 for iron. Each entry holds one rate per level.
				_alchemist.resourcesConvertionRates = new Alchemist.ConversionRateAndResource[3];
				Alchemist.ConversionRateAndResource _wood = new Alchemist.ConversionRateAndResource();
				Alchemist.ConversionRateAndResource _stone = new Alchemist.ConversionRateAndResource();
				Alchemist.ConversionRateAndResource _iron = new Alchemist.ConversionRateAndResource();
				_wood.convertionRate = new float[csvLevels];
				_stone.convertionRate = new float[csvLevels];
				_iron.convertionRate = new float[csvLevels];
				_alchemist.resourcesConvertionRates[0] = _wood;
				_alchemist.resourcesConvertionRates[1] = _stone;
				_alchemist.resourcesConvertionRates[2] = _iron;
			}
			else if( _headquarterTaskProperty != null )
			{
				// Headquarters is reached only when none of the component checks above matched.
				_headquarterTaskProperty.neededCityLevels = new int[csvLevels];
			}
		}
		
		//Fill in in a per level basis
		for( int i = 0 ; i < csvLevels ; i ++ )
		{	
			//Cost properties
			BuildingTaskProperty.BuildingTaskPropertyLevels _buildingTaskPropertyLevels = new BuildingTaskProperty.BuildingTaskPropertyLevels();		
			
			//Time and experience gain
			_buildingTaskPropertyLevels.hqLevel = GetInt(csvDictionary, name, "HQ_LVL", i, false);
			// name is passed through, but GetString ignores it, so only the column key and level
			// index select the value. XP and time pass showError as true while the costs pass
			// false, but the flag does not change what is returned.
			_buildingTaskPropertyLevels.xpGain = GetInt(csvDictionary, name, "XP_GAIN", i);
			_buildingTaskPropertyLevels.time = GetInt(csvDictionary, name, "UPGRADE_TIME", i);
			
			//Cost resources
			GFFResourcesCollection wood = new GFFResourcesCollection();
			GFFResourcesCollection stone = new GFFResourcesCollection();
			GFFResourcesCollection iron = new GFFResourcesCollection();
			GFFResourcesCollection gold = new GFFResourcesCollection();
			
			wood.type = ResourceTypes.WOOD;
			wood.quantity = GetInt(csvDictionary, name, "COST_WOOD", i, false);
			
			stone.type = ResourceTypes.STONE;
			stone.quantity = GetInt(csvDictionary, name, "COST_STONE", i, false);
			
			iron.type = ResourceTypes.IRON;
			iron.quantity = GetInt(csvDictionary, name, "COST_IRON", i, false);
			
			gold.type = ResourceTypes.GOLD;
			gold.quantity = GetInt(csvDictionary, name, "COST_GOLD", i, false);
			
			_buildingTaskPropertyLevels.resources = new GFFResourcesCollection[4]; //wood, stone, iron, gold
			_buildingTaskPropertyLevels.resources[0] = wood;
			_buildingTaskPropertyLevels.resources[1] = stone;
			_buildingTaskPropertyLevels.resources[2] = iron;
			_buildingTaskPropertyLevels.resources[3] = gold;
			
			// The level is stored before the component block, so costs and times are in place even
			// when no specialised component exists.
			configureThis.levels[i] = _buildingTaskPropertyLevels;
			
			//Building properties: will be added to the building components
			{
				if( _productionBuilding != null )
				{
					// The first CAPACITY_ column found picks the produced resource, tested in the
					// order wood, iron, stone, gold, and this repeats with the same result each
					// level. If none exists, resource stays empty, the keys become CAPACITY_ and
					// PRODUCTION_, and both values read as 0.
					string resource = String.Empty;
					
					//Detect dictionary type. It will change the kind of productionBuilding than will be added, and the kind of capacity will be displayed
					if( csvDictionary.ContainsKey( "CAPACITY_WOOD" ) )
					{
						_productionBuilding.resource = ResourceTypes.WOOD;
						resource = "WOOD";
					}
					else if( csvDictionary.ContainsKey( "CAPACITY_IRON" ) )
					{
						_productionBuilding.resource = ResourceTypes.IRON;
						resource = "IRON";
					}
					else if( csvDictionary.ContainsKey( "CAPACITY_STONE" ) )
					{
						_productionBuilding.resource = ResourceTypes.STONE;
						resource = "STONE";
					}
					else if( csvDictionary.ContainsKey( "CAPACITY_GOLD" ) )
					{
						_productionBuilding.resource = ResourceTypes.GOLD;
						resource = "GOLD";
					}
					
					_productionBuilding.productionLevels[i] = new ProductionBuilding.ProductionBuildingLevel();
					_productionBuilding.productionLevels[i].maxCapacity = GetInt( csvDictionary, name, "CAPACITY_" + resource, i );
					// The table gives production per hour, and dividing by 3600 gives the
					// per-second rate, so 720 becomes 0.2.
					_productionBuilding.productionLevels[i].ratioPerSecond = ( GetFloat( csvDictionary, name, "PRODUCTION_" + resource, i ) / 3600f );
				}
				else if( _warehouse != null )
				{
					// Capacities keep the same wood, stone, iron, gold order as the cost array. A
					// missing column gives that resource a capacity of 0.
					_warehouse.storageLevels[i] = new Warehouse.WarehouseLevels();
                    
					GFFResourcesCollection _warehouseResourcesWood = null;
                    GFFResourcesCollection _warehouseResourcesStone = null;
                    GFFResourcesCollection _warehouseResourcesIron = null;
                    GFFResourcesCollection _warehouseResourcesGold = null;

                    _warehouseResourcesWood = new GFFResourcesCollection();
                    _warehouseResourcesWood.type = ResourceTypes.WOOD;
                    _warehouseResourcesWood.quantity = GetInt(csvDictionary, name, "CAPACITY_WOOD", i, false);
                    _warehouseResourcesStone = new GFFResourcesCollection();
                    _warehouseResourcesStone.type = ResourceTypes.STONE;
                    _warehouseResourcesStone.quantity = GetInt(csvDictionary, name, "CAPACITY_STONE", i, false);
                    _warehouseResourcesIron = new GFFResourcesCollection();
                    _warehouseResourcesIron.type = ResourceTypes.IRON;
                    _warehouseResourcesIron.quantity = GetInt(csvDictionary, name, "CAPACITY_IRON", i, false);
                    _warehouseResourcesGold = new GFFResourcesCollection();
                    _warehouseResourcesGold.type = ResourceTypes.GOLD;
                    _warehouseResourcesGold.quantity = GetInt(csvDictionary, name, "CAPACITY_GOLD", i, false);

                    _warehouse.storageLevels[i].resources = new GFFResourcesCollection[4];
                    _warehouse.storageLevels[i].resources[0] = _warehouseResourcesWood;
                    _warehouse.storageLevels[i].resources[1] = _warehouseResourcesStone;
                    _warehouse.storageLevels[i].resources[2] = _warehouseResourcesIron;
                    _warehouse.storageLevels[i].resources[3] = _warehouseResourcesGold;
                }
				else if( _armory != null )
					_armory.maxItemsAllowed[i] = GetInt( csvDictionary, name, "MAX_ITEMS", i );
				else if( _storehouse != null )
					_storehouse.maxItemsAllowed[i] = GetInt( csvDictionary, name, "MAX_ITEMS", i );
				else if( _infirmary != null )
				{
					_infirmary.maxGladiatorsHealing[i] = GetInt( csvDictionary, name, "MAX_HEALING_FIGHTERS", i );
					_infirmary.timeFactor[i] = GetFloat( csvDictionary, name, "HEALING_TIME_MULTIPLIER", i );
				}
				else if( _gladiatorResidence != null )
					_gladiatorResidence.maxGladiatorsAllowed[i] = GetInt( csvDictionary, name, "MAX_GLADIATORS", i );
				else if( _cityResidence != null )
					_cityResidence.buildTimeModLevels[i] = GetFloat( csvDictionary, name, "MOD_BUILD_TIME_GLOBAL", i );
				else if( _caravan != null )
					_caravan.travelDistanceLevels[i] = GetInt( csvDictionary, name, "TRAVEL_DISTANCE", i );
				else if( _forge != null ) 
				{
					_forge.maxWeaponForgeMetalevel[i] = GetInt( csvDictionary, name, "MAX_WEAPON_METALEVEL", i );
					string _canLegendaryForge = GetString(csvDictionary, name, "CAN_LEGENDARY_FORGE", i );

					bool _canLegen = false;
					// Only the exact, case-sensitive text YES enables legendary forging; a missing
					// column or any other text leaves it false.
					if (_canLegendaryForge == "YES")
						_canLegen = true;
					
					_forge.legendaryForgeAvailable[i] = _canLegen;
				}
				else if( _sculptor != null )
				{
					_sculptor.maxStatuesAllowed[i] = GetInt( csvDictionary, name, "MAX_ORNAMENTS", i );
					_sculptor.maxColorStatuesAtLevel[i] = GetInt( csvDictionary, name, "MAX_COLOR_ORNAMENTS", i );

                }
                else if (_trainingBuilding != null)
                {
                    //Default set to 1 and this highes LVL
                    _trainingBuilding.maxGladiators[i] = 1;
                    _trainingBuilding.maxGladiatorLevelLevels[i] = GetInt(csvDictionary, name, "MAX_GLADIATOR_LVL", i);
                }
				else if( _headquarterTaskProperty != null && _clanBuilding == null && _alchemist == null )
                    _headquarterTaskProperty.neededCityLevels[i] = GetInt(csvDictionary, name, "LVL_NEEDED", i);               
                else if (_clanBuilding != null)
                {
                    _clanBuilding.maxCapacityForLevel[i] = GetInt(csvDictionary, name, "MAX_CAPACITY", i);
                }
                else if( _alchemist != null )
				{
					// The length test matches the three entries allocated earlier. The resource
					// tag is rewritten each level with the same value.
					if (_alchemist.resourcesConvertionRates.Length == 3)
					{
						_alchemist.resourcesConvertionRates[0].m_resource = ResourceTypes.WOOD;
						_alchemist.resourcesConvertionRates[0].convertionRate[i] = GetFloat(csvDictionary, name, "WOOD", i);
						_alchemist.resourcesConvertionRates[1].m_resource = ResourceTypes.STONE;
						_alchemist.resourcesConvertionRates[1].convertionRate[i] = GetFloat(csvDictionary, name, "STONE", i);
						_alchemist.resourcesConvertionRates[2].m_resource = ResourceTypes.IRON;
						_alchemist.resourcesConvertionRates[2].convertionRate[i] = GetFloat(csvDictionary, name, "IRON", i);
					}
				}
			}
		}
		
		return configureThis;
	}
	
	/// <summary>
	/// Parses one column's cell at one level as an integer. An empty or missing cell, or text that
	/// int.TryParse rejects, returns 0, because a failed TryParse also sets its out value to 0.
	/// _showError is only passed on and does not alter the result.
	/// </summary>
	int GetInt( Dictionary<string, string[]> _csv, string _name, string _key, int _index, bool _showError = true )
	{
		int _return = 0;
		
		string _tempStr = GetString( _csv, _name, _key, _index, _showError );
		if( !string.IsNullOrEmpty( _tempStr ) )
			if( int.TryParse( _tempStr, out _return ) == false )
			{
				if( _showError )
				{
				}
			}
		
		return _return;
	}
	
	float GetFloat( Dictionary<string, string[]> _csv, string _name, string _key, int _index, bool _showError = true )
	{
		float _return = 0f;
		
		string _tempStr = GetString( _csv, _name, _key, _index, _showError );
		if( !string.IsNullOrEmpty( _tempStr ) )
		{
			//Replace all commas for dot
			_tempStr = _tempStr.Replace( ',', '.' ); 
			
			// Commas become dots first, so both decimal styles parse under the invariant culture:
			// "1,5" gives 1.5, and "1,000" gives 1.0 rather than a thousand, because no comma is
			// left for AllowThousands to accept. Text that still fails to parse yields 0.
			if( float.TryParse( _tempStr, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out _return ) == false )
			{
				if( _showError )
				{
				}
			}
		}
		
		return _return;
	}
	
	/// <summary>
	/// Returns the raw cell for a column at a zero-based level. It returns an empty string when the
	/// column is missing or shorter than the index, and _name plays no part in the lookup.
	/// </summary>
	string GetString( Dictionary<string, string[]> _csv, string _name, string _key, int _index, bool _showError = true )
	{
		//Default case: no value for this index
		if( _csv.ContainsKey( _key ) == false )
		{
			if( _showError )
			{
			}
			
			return string.Empty;
		}
		
		else if( _index >= _csv[ _key ].Length )
			return string.Empty;
		
		string _return = _csv[ _key ][ _index ];
		return _return;
	}
}
