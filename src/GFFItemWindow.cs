/*
 * Shows a detail view for an equipable or a consumable item: its localized name and description,
 * rarity stars, and either a 2D texture or a 3D model that is created asynchronously and captured
 * to a texture by ObjectRenderer. Each Open overload chooses the visible canvas group through
 * ShowWindow, stores the item and its prefab data in shared fields, and then fills the view
 * through SetBasicInformation, SetStats and the forge and experience bars. The upgrade overload
 * builds stat rows at the old level and then animates the gains up to the current forge level with
 * floating "+n" texts, disabling every button until each tween ends. Close reverses this work: it
 * unsubscribes the lock handler, destroys the stat rows, stops or destroys the rendered model,
 * deactivates the window and raises OnCloseItemWindow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class GFFItemWindow : GFFWindow
{
    // EVENTS
    public delegate void OnCloseDelegate(GameObject _source);
    /// <summary>
    /// Raised as the last step of Close and passed this window's GameObject, so handlers run after
    /// cleanup and deactivation have finished.
    /// </summary>
    public event OnCloseDelegate OnCloseItemWindow;

    // PROPERTIES
    public GameObject ItemGO { get; private set; }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);

        // Both equipable Open overloads subscribe again on every open, so without this removal a
        // single click would run OnLockedClick once per earlier open; with two subscriptions the
        // lock would toggle twice and end up unchanged.
        locked.OnClickEvent -= OnLockedClick;

        // statsList holds only the clones made by SetStats and SetMaxStats, so the inactive
        // templates survive and can be cloned again on the next open.
        foreach (StatDetail _statDetail in statsList)
        {
            Destroy(_statDetail.gameObject);
        }

        // A fresh list lets the next Open start with no rows, because SetNewStatsWitAnimation
        // scans every entry in statsList.
        statsList = new List<StatDetail>();

        // Stops a model creation that is still pending and destroys a model that already exists,
        // so a late callback cannot show a model for an item that is no longer displayed.
        RemoveItem();

        forgeBar.Clean();
        ObjectRenderer.Instance.Close(true);

        base.gameObject.SetActive(false);

        // Only OnCloseItemWindow is invoked here, and only when at least one handler is attached.
        if (OnCloseItemWindow != null)
        {
            OnCloseItemWindow(this.gameObject);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ToggleMaxStats (bool _option)
    {
        // maxLevelGroup holds the column of max-forge-level stat rows. It is hidden for scrap and
        // wildcard items and for items already at max forge level.
        maxLevelGroup.SetActive(_option);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void RemoveItem ()
    {
        // The creation callback sets itemCoroutine to null once the model exists, so Kill is only
        // reached while creation is still in progress.
        if (itemCoroutine != null)
        {
            itemCoroutine.Kill();
        }

        // ItemGO is not cleared after Destroy. Unity's overloaded null check treats a destroyed
        // object as null, so a second call skips this branch.
        if (ItemGO != null)
        {
            Destroy(ItemGO);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void StatAnimation(Text _text, int _diff)
    {
        _diff = Mathf.RoundToInt(_diff);

        // Only positive gains are animated. The method returns before BlockAllButtons, so a zero
        // or negative gain never leaves buttons disabled with no restore scheduled.
        if (_diff <= 0)
        {
            return;
        }

        // Buttons stay disabled until the move tween completes. RestoreButtons empties the shared
        // cache, so when several animations run at once, the first one to finish re-enables every
        // cached button.
        BlockAllButtons();

        Color _color = Color.clear;
        Vector3 _direction = Vector3.zero;
        string _sufix = string.Empty;

        if (_diff > 0)
        {
            _color = Color.green;
            _direction = Vector3.up;
            _sufix = "+" + _diff.ToString();
        }

        // The clone is parented to the original text with worldPositionStays false and then moved
        // onto the original's world position. For a gain of 3 it shows a green "+3".
        Text newText = Instantiate(_text);
        newText.text = _sufix;
        newText.color = _color;
        newText.transform.SetParent(_text.transform, false);
        newText.transform.position = _text.transform.position;

        // All three tweens share this 2.5 s duration, so the text fades to zero, grows to scale
        // 1.3 and rises 0.55 world units together.
        float _fadeDuration = 2.5f;

        newText.DOFade(0, _fadeDuration).SetEase(Ease.OutCubic);
        newText.transform.DOScale(1.3f, _fadeDuration).SetEase(Ease.OutCubic);
        // Only the move tween carries the completion callback. The clone therefore lives until the
        // rise ends, and buttons come back at that moment.
        newText.transform.DOMove(_direction * 0.55f, _fadeDuration, false).SetRelative().SetEase(Ease.OutQuint).OnComplete(() =>
        {
            Destroy(newText.gameObject);
            RestoreButtons();
        });
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void BlockAllButtons()
    {
        // Unity's FindObjectsOfType returns only active objects, so buttons that are inactive at
        // this moment are neither disabled nor cached.
        RebornButton[] btns = FindObjectsOfType<RebornButton>();

        if (cachedBtns == null)
        {
            cachedBtns = new List<RebornButton>();
        }

        for (int i = 0; i < btns.Length; i++)
        {
            RebornButton item = btns[i];
            item.interactable = false;

            // Buttons are appended without a duplicate check. Two calls before a restore list the
            // same button twice, which RestoreButtons handles by enabling it twice and then
            // clearing the list.
            cachedBtns.Add(item);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void RestoreButtons()
    {
        if (cachedBtns == null)
        {
            return;
        }

        if (cachedBtns.Count <= 0)
        {
            return;
        }

        foreach (RebornButton _rebornButton in cachedBtns)
        {
            // A cached button may have been destroyed while the animation ran. Unity's null check
            // skips it in that case.
            if (_rebornButton != null)
            {
                _rebornButton.interactable = true;
            }
        }

        cachedBtns.Clear();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void OnLockedClick(GameObject _source)
    {
        // Flips the item's lock state and sets the icon to match the new state.
        if (item.locked == false)
        {
            item.LockItem();
            lockedImage.sprite = lockedSprite;
        }
        else
        {
            item.UnlockItem();
            lockedImage.sprite = unlockedSprite;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ShowWindow(bool item)
    {
        // Only alpha is changed, so the hidden group stays in the hierarchy. true shows the
        // equipable layout and false shows the consumable layout.
        itemsCanvasGroup.alpha = (item ? 1 : 0);
        consumablesCanvasGroup.alpha = (item ? 0 : 1);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Open(EquipableItemData _item)
    {
        base.Open();

        ShowWindow(true);

        item = _item;
        locked.OnClickEvent += OnLockedClick;

        if (item.locked)
        {
            lockedImage.sprite = lockedSprite;
        }
        else
        {
            lockedImage.sprite = unlockedSprite;
        }

        // Static item data is resolved from the item's objPath. SetBasicInformation looks it up
        // again and overwrites itemPrefab with the same lookup.
        itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath);

        // Scrap and forge wildcard items show only basic information: no max column, forge info or
        // general info. The hide-or-show choice below tests the isForgeWildCard flag rather than
        // the type.
        if (itemPrefab.equipmentInfo.type == EquipableType.SCRAP || itemPrefab.equipmentInfo.type == EquipableType.FORGEWILDCARD)
        {
            SetBasicInformation(item, false);
            ToggleMaxStats(false);

            forgeInfoGroup.SetActive(false);
            generalInfoGroup.SetActive(false);

            if (itemPrefab.equipmentInfo.isForgeWildCard)
            {
                flagGameObject.SetActive(false);
                levelGameObject.SetActive(false);
                lockedImage.gameObject.SetActive(false);
            }
            else
            {
                lockedImage.gameObject.SetActive(true);
                flagGameObject.SetActive(true);
                levelGameObject.SetActive(true);
            }
        }
        else
        {
            ToggleMaxStats(true);

            forgeInfoGroup.SetActive(true);
            generalInfoGroup.SetActive(true);
            lockedImage.gameObject.SetActive(true);
            flagGameObject.SetActive(true);

            levelGameObject.SetActive(true);

            // At max forge level the max-level layout is used. Otherwise
            // SetBasicInformation(false) builds the max-stat column next to the current-level rows
            // built by SetStats.
            if (item.GetForgeLevel(false) != itemPrefab.equipmentInfo.maxForgeLevel)
            {
                SetBasicInformation(item, false);
                SetStats(item, item.GetForgeLevel(false), defaultStatDetail);

                expBar.Initialize(item, scriptableWeaponsData);
                forgeBar.Initialize(item, itemPrefab);
            }
            else
            {
                SetWindowForMaxLevel(item);
            }
        }

        // Spectators see the item but cannot reach the lock toggle.
        if (GameFSM.Instance.isSpectator)
        {
            locked.gameObject.SetActive(false);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Open (EquipableItemData _item, int _oldLevel, List<EquipableItemData> _secondary)
    {
        // Called after an upgrade: rows are built at _oldLevel and then raised to the current
        // forge level. This overload has no scrap or wildcard branch and no spectator check.
        base.Open();

        ShowWindow(true);

        item = _item;
        locked.OnClickEvent += OnLockedClick;

        if (item.locked)
        {
            lockedImage.sprite = lockedSprite;
        }
        else
        {
            lockedImage.sprite = unlockedSprite;
        }

        itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath);

        if (item.GetForgeLevel(false) != itemPrefab.equipmentInfo.maxForgeLevel)
        {
            SetBasicInformation(item, false);
            // Rows must exist at the old values before SetNewStatsWitAnimation runs, because it
            // reads their text to compute each gain.
            SetStats(item, _oldLevel, defaultStatDetail);
            SetNewStatsWitAnimation(item);

            expBar.Initialize(item, _oldLevel, _secondary, scriptableWeaponsData);
            forgeBar.Initialize(item, itemPrefab);
        }
        else
        {
            SetWindowForMaxLevelWithAnim(item, _oldLevel);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetWindowForMaxLevel(EquipableItemData _item)
    {
        // Passing true skips SetMaxStats, so no max column is built when the item is already at
        // max forge level.
        SetBasicInformation(_item, true);
        SetStats(_item, _item.GetForgeLevel(false), defaultStatDetail);

        expBar.InitializeAtMaxLevel(_item, scriptableWeaponsData);

        forgeBar.Initialize(_item, itemPrefab);

        ToggleMaxStats(false);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetWindowForMaxLevelWithAnim (EquipableItemData _item, int _oldLevel)
    {
        SetBasicInformation(_item, true);
        SetStats(_item, _oldLevel, defaultStatDetail);
        SetNewStatsWitAnimation(_item);

        expBar.InitializeAtMaxLevel(_item, scriptableWeaponsData);

        forgeBar.Initialize(_item, itemPrefab);

        ToggleMaxStats(false);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetBasicInformation(EquipableItemData _item, bool _isMaxLevel)
    {
        // The window is activated before its content is filled.
        gameObject.SetActive(true);

        itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);

        itemNameTxt.text = RebornLocalization.Get(itemPrefab.equipmentInfo.itemKey);
        itemNameTxt.ArabicFix();

        fighterClassImg.sprite = FighterManager.Instance.GetClassSprite(itemPrefab.equipmentInfo.canBeUsedBy);
        // Shows the item's relative level rather than its forge level.
        levelTxt.text = "LVL " + itemPrefab.equipmentInfo.GetRelativeLevel().ToString();

        descriptionTxt.text = RebornLocalization.Get(itemPrefab.equipmentInfo.itemDescriptionKey);
        descriptionTxt.ArabicFix();

        // The description group is hidden when the localized description is null or empty.
        descriptionGrp.SetActive(!string.IsNullOrEmpty(descriptionTxt.text));

        specialItemImg.gameObject.SetActive(_item.IsSpecial());

        SetEquipableRarityStars(rarityStars);

        // The stored rank is shown one higher, so a minimumRankForEquip of 0 displays as "1".
        rank.text = (itemPrefab.equipmentInfo.minimumRankForEquip + 1).ToString();

        if (_isMaxLevel)
        {
            ToggleMaxStats(false);
        }
        else
        {
            SetMaxStats(_item, itemPrefab.equipmentInfo.maxForgeLevel, maxStatDetail);
        }

        // Bounds are refreshed after the text changes so the scroll area fits the new content.
        scrollFitter.UpdateBounds();

        // Clears the previous item's image before the new texture is set.
        itemImg.Remove(true);

        if (itemPrefab.equipmentInfo.is2D)
        {
            // The texture is loaded from Resources using the model path. The as-cast yields null
            // if the asset at that path is not a Texture.
            itemImg.SetTexture(Resources.Load(itemPrefab.equipmentInfo.model.path) as Texture);
            itemImg.transform.localScale = Vector3.one;
        }
        else
        {
            itemImg.transform.localScale = Vector3.one;

            // The 3D path finishes later, in the creation callback. That callback connects the
            // image's DragButton to the model's OrbitalObject and shows the captured texture.
            InstantiateAndRenderItem(_item, delegate(GameObject go, Texture tex)
            {
                go.GetComponent<OrbitalObject>().Btn = itemImg.GetComponent<DragButton>();
                itemImg.SetTexture(tex);
            });
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetStats(EquipableItemData _item, int _level, StatDetail _template)
    {
        // The template is activated so that its clones start active, and it is hidden again at the
        // end. Clones are placed under the template's parent.
        _template.gameObject.SetActive(true);

        foreach (FighterStatModifierSO.SerializableFighterStatModifier _stat in itemPrefab.equipmentInfo.stats)
        {
            // Stats whose modifier equals the default are skipped, so only meaningful stats get a
            // row.
            if (!_stat.IsDifferentFromDefault())
            {
                continue;
            }

            Sprite _statSprite = _stat.statModifier.fighterStat.sprite;
            StatType _statType = _stat.GetStatType();

            StatDetail newStat = Instantiate(_template);

            newStat.gameObject.name = _statType.ToString();
            newStat.transform.SetParent(_template.transform.parent, false);

            float _value = _stat.GetValue(_level);

            // Receives the negation of isAdditive. Each row is recorded in statsList so that Close
            // can destroy it and the upgrade animation can read it.
            newStat.Initialize(_statSprite, _statType, _value, !_stat.isAdditive);
            statsList.Add(newStat);
        }

        _template.gameObject.SetActive(false);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetMaxStats(EquipableItemData _item, int _level, StatDetail _template)
    {
        // Same loop as SetStats, but it shows maxLevelGroup and uses the level passed in, which is
        // maxForgeLevel. Its rows also go into statsList.
        maxLevelGroup.SetActive(true);

        _template.gameObject.SetActive(true);

        foreach (FighterStatModifierSO.SerializableFighterStatModifier _stat in itemPrefab.equipmentInfo.stats)
        {
            if (!_stat.IsDifferentFromDefault())
            {
                continue;
            }

            Sprite _statSprite = _stat.statModifier.fighterStat.sprite;
            StatType _statType = _stat.GetStatType();

            StatDetail newStat = Instantiate(_template);

            newStat.gameObject.name = _statType.ToString();
            newStat.transform.SetParent(_template.transform.parent, false);

            float _value = _stat.GetValue(_level);

            newStat.Initialize(_statSprite, _statType, _value, !_stat.isAdditive);
            statsList.Add(newStat);
        }

        _template.gameObject.SetActive(false);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void InstantiateAndRenderItem(EquipableItemData _item, Action<GameObject, Texture> _callback)
    {
        // ShowPlane is turned on while the model loads and turned off once the model arrives.
        ObjectRenderer.Instance.ShowPlane = true;
        itemCoroutine = GFFEquipableItemManager.Instance.CreateItemAsync(_item, delegate (EquipableItem obj)
        {
            // Unity's null check is true if this window was destroyed before creation finished,
            // and the callback then returns without touching it.
            if (this == null)
            {
                return;
            }

            if (_item == null)
            {
                return;
            }

            if (obj == null)
            {
                return;
            }

            // The model is stored so RemoveItem can destroy it later.
            ItemGO = obj.gameObject;

            OrbitalObject _orbital = obj.gameObject.AddComponent<OrbitalObject>();
            _orbital.autoRotation = true;

            ObjectRenderer.Instance.ShowPlane = false;

            RectTransform _rect = itemImg.GetComponent<RectTransform>();
            // The capture texture is sized to the image's on-screen pixel size, measured through
            // the HUD camera.
            Vector2 _sizeInPixels = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera, _rect);

            Texture _planeCaptureTexture = ObjectRenderer.Instance.OpenInstantiated(obj.gameObject, "DEFAULT_3D", (int)_sizeInPixels.x, (int)_sizeInPixels.y, 15f, 1f, 30f, true, false);
            // Equipable models rotate around their center, while consumable models rotate around
            // their pivot.
            _orbital.ToggleRotateAroundCenter();

            _callback(obj.gameObject, _planeCaptureTexture);
            // Clearing itemCoroutine marks creation as finished, so RemoveItem no longer calls
            // Kill on it.
            itemCoroutine = null;
        }, true, string.Empty);

        // Started only after the assignment, so itemCoroutine always refers to the running
        // creation.
        itemCoroutine.Start();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetNewStatsWitAnimation(EquipableItemData _item)
    {
        stats = itemPrefab.equipmentInfo.stats;

        foreach (FighterStatModifierSO.SerializableFighterStatModifier _stat in stats)
        {
            if (_stat.IsDifferentFromDefault() == false)
            {
                continue;
            }

            // The current-level value is cast to int, so for example 12.7 becomes 12.
            int _valueBefore = (int)_stat.GetValue(_item.GetForgeLevel(false));

            for (int i = 0; i < statsList.Count; i++)
            {
                int result = 0;
                // Each row's text is parsed back into a number, with a trailing % removed, so
                // "12%" gives 12. Text that is not an integer after this step, such as "1.5",
                // makes int.Parse throw.
                if (statsList[i].valueTxt.text.Contains("%"))
                {
                    result = int.Parse(statsList[i].valueTxt.text.Substring(0, statsList[i].valueTxt.text.Length - 1));
                }
                else
                {
                    result = int.Parse(statsList[i].valueTxt.text);
                }

                // A row is updated only when its stat type matches and its shown value is below
                // the current one. Old 10 and current 12 animate "+2" and then set the text to
                // "12", without any % suffix.
                if (_stat.GetStatType() == statsList[i].statType && result < _valueBefore)
                {
                    StatAnimation(statsList[i].valueTxt, _valueBefore - result);
                    statsList[i].valueTxt.text = _valueBefore.ToString();
                }
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetEquipableRarityStars(RarityStars _rarityStars)
    {
        // The stars' width comes from starsBaseWidth, indexed by the rarity's integer value, with
        // a fixed height of 68. A rarity value beyond the array's length throws.
        _rarityStars.SetRarity(itemPrefab.equipmentInfo.rarity);

        int _rarity = (int)itemPrefab.equipmentInfo.rarity;

        int _width = 0;

        _width = starsBaseWidth[_rarity];

        _rarityStars.GetComponent<RectTransform>().sizeDelta = new Vector2(_width, 68);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Open(ConsumableItemData _item)
    {
        base.Open();

        // Shows the consumable layout. This overload does not subscribe the lock handler and does
        // not build stat rows.
        ShowWindow(false);

        itemConsumable = _item;
        itemPrefabConsumable = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(itemConsumable.objPath);

        SetBasicInformation(itemConsumable, false);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetBasicInformation(ConsumableItemData _item, bool _isMaxLevel)
    {
        gameObject.SetActive(true);

        // Overwrites itemPrefabConsumable with the same lookup Open performed, so this method also
        // works when called on its own.
        itemPrefabConsumable = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);

        ConsumableItemDefinition _itemDefinition = itemPrefabConsumable.GetConsumableItemDefinition();

        consumableNameTxt.text = RebornLocalization.Get(_itemDefinition.itemKey);
        consumableNameTxt.ArabicFix();

        // The description comes already localized from the item definition, unlike the name, which
        // is looked up by key.
        consumableDescTxT.text = _itemDefinition.GetLocalizedDescription();
        consumableDescTxT.ArabicFix();

        SetConsumableRarityStars(rarityStarsConsumable);

        scrollFitter.UpdateBounds();

        itemImg.Remove(true);

        // Same 2D and 3D choice as the equipable version, but the flag and model path come from
        // the consumable definition.
        if (_itemDefinition.is2D)
        {
            itemImg.SetTexture(Resources.Load(_itemDefinition.model.path) as Texture);
            itemImg.transform.localScale = Vector3.one;
        }
        else
        {
            itemImg.transform.localScale = Vector3.one;

            InstantiateAndRenderItem(_item, delegate (GameObject go, Texture tex)
            {
                go.GetComponent<OrbitalObject>().Btn = itemImg.GetComponent<DragButton>();
                itemImg.SetTexture(tex);
            });
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetConsumableRarityStars(RarityStars _rarityStars)
    {
        int _rarity = 0;
        int _width = 0;

        ConsumableItemDefinition _itemDefinition = itemPrefabConsumable.GetConsumableItemDefinition();

        _rarityStars.SetRarity(_itemDefinition.rarity);

        _rarity = (int)_itemDefinition.rarity;

        // Uses the same width table and fixed height of 68 as the equipable stars.
        _width = starsBaseWidth[_rarity];

        _rarityStars.GetComponent<RectTransform>().sizeDelta = new Vector2(_width, 68);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void InstantiateAndRenderItem(ConsumableItemData _item, Action<GameObject, Texture> _callback)
    {
        // Mirrors the equipable version: the plane shows while loading, the model is stored in
        // ItemGO for RemoveItem, and itemCoroutine is cleared when creation finishes.
        ObjectRenderer.Instance.ShowPlane = true;
        itemCoroutine = GFFConsumableItemManager.Instance.CreateItemAsync(_item, delegate (ConsumableItem obj)
        {
            if (this == null)
            {
                return;
            }

            if (_item == null)
            {
                return;
            }

            if (obj == null)
            {
                return;
            }

            ItemGO = obj.gameObject;
            OrbitalObject _orbital = obj.gameObject.AddComponent<OrbitalObject>();
            _orbital.autoRotation = true;

            ObjectRenderer.Instance.ShowPlane = false;

            RectTransform _rect = itemImg.GetComponent<RectTransform>();
            Vector2 _sizeInPixels = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera, _rect);

            Texture _planeCaptureTexture = ObjectRenderer.Instance.OpenInstantiated(obj.gameObject, "DEFAULT_3D", (int)_sizeInPixels.x, (int)_sizeInPixels.y, 15f, 1f, 30f, true, false);
            // Consumable models rotate around their pivot, unlike equipable models, which rotate
            // around their center.
            _orbital.ToggleRotateAroundPivot();

            _callback(obj.gameObject, _planeCaptureTexture);
            itemCoroutine = null;
        }, true, string.Empty);

        itemCoroutine.Start();
    }
}
