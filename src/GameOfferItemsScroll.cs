/*
 * Fills a set of scroll views with the equipable items an offer can contain, and renders an
 * inventory thumbnail for each. Initialize stores the offer and starts a coroutine that builds the
 * list of item paths. It either draws random rewards around the fighters' metalevel, or asks the
 * weapon scroll table for paths of the chosen weapon type. It then turns the paths into item data
 * and activates the scrolls. Thumbnail requests come in through TakeSnaptshot; when every
 * requested model has been rendered, Update refreshes the scrolls once. Close resets the shared
 * lists and flags so that Initialize can run again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameOfferItemsScroll : MonoBehaviour
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Update()
    {
        // refreshContent is set once the last pending thumbnail is taken. allScrollsInitilized
        // makes the refresh run once per Initialize/Close cycle rather than on every frame.
        if (refreshContent == true)
        {
            if (!allScrollsInitilized)
            {
                for (int i = 0; i < scrolls.Count; i++)
                {
                    scrolls[i].GetComponent<UIScrollRect>().RefreshContent();
                }

                allScrollsInitilized = true;
            }
        }
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Initialize(ChestReward.ChestRewardInfo _offer)
    { 

        // The offer must be stored before the coroutine starts, because the random path generation
        // reads its guaranteed equipables to find the maximum rarity.
        offer = _offer;

        // Unity runs a coroutine synchronously up to its first yield, so the paths, item data and
        // active scrolls are already set when this call returns.
        StartCoroutine(GetItemsPathAndInitializeScroll());

    }

    /// <summary>
    /// Close this instance.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Close()
    {
        // Resetting the counter, the flags and alredyCreatedObject lets the next Initialize wait
        // for its own thumbnails and request models for the same paths again.
        allScrollsInitilized = false;
        alredyCreatedObject.Clear();
        numberOfItemsCreatedForThumbnails = 0;
        refreshContent = false;

        for (int i = 0; i < scrolls.Count; i++)
        {
            scrolls[i].SetActive(false);
        }

        itemsPaths.Clear();
        itemsData.Clear();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public IEnumerator GetItemsPathAndInitializeScroll()
    {
        
        // Two sources of paths: random reward draws, or the weapon scroll table filtered by
        // typeOfWeapons.
        if(!useReferencedWeapons)
        {
            itemsPaths = GenerateHighlightedItemsPath(numberOfDiferentsItems);
        }
        else
        {
            //Determine the metalevel
            int _lootMetaLvl = 0;

            // Without a GameFSM instance, such as outside the game flow, the testRewardMetalevel
            // field is used instead.
            if(GameFSM.Instance != null)
            {
                _lootMetaLvl = GameFSM.gameData.GetFightersTweakedMetalevel();
            }
            else
            {
                _lootMetaLvl = testRewardMetalevel;
            }

            // The metalevel is divided by 10. Below 5 it is raised to the next whole number above
            // it, so 0 gives 1, 10 gives 2 and 25 gives 3. From 5.0 upward it is kept, and the int
            // cast drops the fraction, so 73 gives 7.
            float _lootLvl = _lootMetaLvl / 10.0f;

            if(_lootLvl < 1)
            {
                _lootLvl = 1;
            }
            else if(_lootLvl < 2)
            {
                _lootLvl = 2;
            }
            else if(_lootLvl < 3)
            {
                _lootLvl = 3;
            }
            else if(_lootLvl < 4)
            {
                _lootLvl = 4;
            }
            else if(_lootLvl < 5)
            {
                _lootLvl = 5;
            }
            
            // itemsPaths is passed by ref, so the table fills or replaces the list this component
            // keeps.
            GFFEquipableItemManager.Instance.scrollWeaponsSo.GetListOfPaths(typeOfWeapons, (int)_lootLvl, ref itemsPaths);
        }

        // Empty paths are dropped here, so itemsData can be shorter than itemsPaths.
        itemsData = CreateItemsData();
        
        for (int j = 0; j < specialItem.Count; j++)
        {
            specialItem[j].SetManager(this);
        }

        for(int i = 0; i < scrolls.Count; i ++)
        {
            scrolls[i].SetActive(true);
            // Refreshing now lays the scrolls out with the new data; Update refreshes them a
            // second time after the thumbnails exist.
            scrolls[i].GetComponent<UIScrollRect>().RefreshContent();
        }

        //Wait a frame to update scroll

        yield return new WaitForEndOfFrame();
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public EquipableItemData GetItemDataByIndex (int _index)
	{
		// An index past the end is swapped for a random one. Random.Range with int arguments
		// excludes its upper bound, so the substitute lies between 0 and Count-2.
		if (_index > itemsData.Count - 1)
		{
			_index = Random.Range(0, itemsData.Count - 1);
		}
		return itemsData[_index];
	}
 
#region Item Generation
/// <summary>
/// Creates the items data.
/// </summary>
/// <returns>The items data.</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private List<EquipableItemData> CreateItemsData()
{
    List<EquipableItemData> _items = new List<EquipableItemData>();

    for (int i = 0; i < itemsPaths.Count; i++)
    {
        EquipableItemData _item = new EquipableItemData();

        _item.objPath = itemsPaths[i];

        // Only entries with a path become item data.
        if(!string.IsNullOrEmpty(_item.objPath))
        {
            _items.Add(_item);
        }
     }

    return _items;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private List<string> GenerateHighlightedItemsPath(int _numberOfItems)
{
    List<string> _paths = new List<string>();

    int _counter = 0;

		//determine the metalevel
	int _lootMetaLvl = 0;

	if(GameFSM.Instance != null)
	{
		_lootMetaLvl = GameFSM.gameData.GetFightersTweakedMetalevel();
	}
	else
	{
		_lootMetaLvl = testRewardMetalevel;
	}


	// _safeBreak counts only failed draws, which caps the loop at 1000 draws that yield no path.
	int _safeBreak = 0;

    while (_counter < _numberOfItems && _safeBreak < 1000)
    {
        string _itemPath = string.Empty;
		// The options are rebuilt for every draw, capped at the highest rarity among the offer's
		// guaranteed equipables.
		itemForPathOptions = new RandomItemOptions(GetMaximumRarity(), string.Empty, false);
        _itemPath = GenerateEquipableItemPath(_lootMetaLvl);

        if (!string.IsNullOrEmpty(_itemPath))
        {
            // A duplicate path does not count. The metalevel is raised by one to vary the next
            // draw, and generation stops once it passes 60, even if fewer items than requested
            // were found.
            if (!_paths.Contains(_itemPath))
            {
                _paths.Add(_itemPath);
                _counter = _counter + 1;
            }
            else
            {
				if (_lootMetaLvl > 60)
				{
					break;
				}
				_lootMetaLvl ++;
				continue;
            }
        }
        else
        {
            // A draw with no equipable path also raises the metalevel, so the next attempt uses a
            // different level.
            _safeBreak = _safeBreak + 1;
            _lootMetaLvl ++;

            if(_safeBreak > 1000)
            {
                break;
            }

		}
	}
	// Runs once, after all draws for this list are done.
	RandomReward.ClearCache();
	return _paths;
}

/// <summary>
/// Generates the path of a setted gladiator and metalevel.
/// </summary>
/// <returns>The equipable item path.</returns>
/// <param name="_lootMetalvl">Loot metalvl.</param>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private string GenerateEquipableItemPath(int _lootMetalvl )
{
    string _retVal = string.Empty;

	RewardCollectionMonobehavior _rewardres = null;

		// The reward is requested with the current options; a non-equipable reward leaves the
		// result empty.
		_rewardres = randomReward.GetReward(_lootMetalvl, itemForPathOptions, null, null, false);
		if (_rewardres != null)
		{
			EquipableReward _eq = _rewardres.reward.rewardType as EquipableReward;

			if (_eq !=null)
			{

				_retVal = _eq.itemPrefab.infoPrefabPath;
			}

			// The reward object is created only to read its prefab path, so it is destroyed at
			// once, whatever its type.
			DestroyImmediate(_rewardres.gameObject);
		}

		return _retVal;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private Rarity GetMaximumRarity()
{
		// Starting at R1 means an offer with no guaranteed equipables gives R1, and the result is
		// never below R1.
		Rarity _returnRarity = Rarity.R1;


		List<ChestReward.ItemOrLootTable> _itemsToSearch = offer.guaranteeEquipable;

		for(int j = 0; j < _itemsToSearch.Count; j++)
		{
			if(_itemsToSearch[j].rarity > _returnRarity)
			{
				_returnRarity = _itemsToSearch[j].rarity;
			}
		}

		return _returnRarity;
}

#endregion

    /// <summary>
    /// Creates the reward.
    /// </summary>
    /// <returns>The reward.</returns>
    /// <param name="_chestReward">Chest reward.</param>
    /// <param name="_chestModelPath">Chest model path.</param>
    /// <param name="_rewardMetalevel">Reward metalevel.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public RewardsRegistry CreateReward(ChestReward.ChestRewardInfo _chestReward, string _chestModelPath, int _rewardMetalevel)
	{
		RewardsRegistry _reward = new RewardsRegistry();

		// The two false flags are passed straight to the shop's reward generator; this method adds
		// nothing else.
		_reward = ShopOffersManager.Instance.m_rewardGenerator.GenerateReward(_chestReward, _rewardMetalevel, _chestModelPath, false, false);

		return _reward;
	}	

#region Thumbnail
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void TakeSnaptshot(EquipableItemData _item, Thumbnail _thumbail)
    {
        	// Thumbnails are keyed by the item path plus "_Inventory"; the same key is passed to
        	// TakeSnapshot below.
        	string _meshObjPath = _item.objPath + "_Inventory";

        	// A texture already rendered for this key is reused, and no model is loaded.
        	if(ThumbnailManager.Instance.TryGetRenderTextureByID (_meshObjPath, out Texture _renderTexture))
			{
				_thumbail.SetTexture(_renderTexture);
				return;
			}
							
			// A model for this key is already being loaded or was loaded, so a second request
			// would only duplicate it.
			if (alredyCreatedObject.Contains (_meshObjPath))
			{
				return;						
			}
							
			alredyCreatedObject.Add (_meshObjPath);			

        GFFEquipableItemManager.Instance.CreateItemAsync (_item, (obj) => {

			// A failed load returns before the counter is incremented.
			if (obj == null)
			{
				return;
			}

			// The HUD camera is needed to measure the thumbnail rect in pixels.
			if (ThumbnailManager.Instance.hudCamera == null)
			{
				ThumbnailManager.Instance.Initialize ();
			}

			Vector2 size = ObjectRenderer.GetRectTransformSizeInPixels (ThumbnailManager.Instance.hudCamera, _thumbail.GetComponent <RectTransform> ());
			_thumbail.TakeSnapshot (_item.objPath + "_Inventory", obj.gameObject,  "DEFAULT", false, size, false, null);
			numberOfItemsCreatedForThumbnails++;
			// When every requested model has been snapshotted, Update is signalled to refresh the
			// scrolls. For example, with 4 distinct keys the fourth callback sets the flag.
			if(numberOfItemsCreatedForThumbnails == alredyCreatedObject.Count )
			refreshContent = true;

		}, true, string.Empty);

    }
#endregion


 public void ChangeWeaponsTable(GameObject table)
 {
   // Changes the table used by later random draws, so it must be called before Initialize to
   // affect the next list.
   randomReward.table = table;
 }

 public void ChangeWeaponsType(FighterTypes gladiatorClass)
 {
  // typeOfWeapons is read only in the referenced-weapons branch of the coroutine.
  typeOfWeapons = gladiatorClass;
 }

 

}
