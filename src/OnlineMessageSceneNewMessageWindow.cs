/*
 * Builds a new online message from an admin form and adds it to the admin menu's message list.
 * Open stores the menu; the create button opens a name prompt, and that prompt calls back into
 * CreateAndSaveMessage. CreateAndSaveMessage gathers the shared fields into a base object, then
 * uses the type dropdown to pick a builder that creates a matching ScriptableObject, copies those
 * fields, adds any gift or URL data, and appends it to the menu's messages. Each builder ends in
 * Close, which calls the menu's GetAllMessages and hides the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OnlineMessageSceneNewMessageWindow : MonoBehaviour
{
    /// <summary>
    /// The handlers added here are removed in OnDisable, so reopening the window never registers
    /// them twice.
    /// </summary>
    private void OnEnable()
    {
        createMessageButton.OnClickEvent += OnCreateMessageClicked;
        resetBtn.OnClickEvent += OnResetMessageClicked;
        returnBtn.OnClickEvent += OnReturnBtnClicked;

        type.onValueChanged.AddListener(OnMessageTypeChange);
    }

    private void OnDisable()
    {
        createMessageButton.OnClickEvent -= OnCreateMessageClicked;
        resetBtn.OnClickEvent -= OnResetMessageClicked;
        returnBtn.OnClickEvent -= OnReturnBtnClicked;

        type.onValueChanged.RemoveListener(OnMessageTypeChange);
    }

    /// <summary>
    /// This must run before Close or any create path, because both use the stored scene.
    /// </summary>
    public void Open(OnlineMessagesAdminMenu _scene)
    {
        gameObject.SetActive(true);
        scene = _scene;
    }

    /// <summary>
    /// This needs a prior Open, since it calls GetAllMessages on the scene that Open stored.
    /// </summary>
    public void Close()
    {
        scene.GetAllMessages();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Every input goes back to empty, off or the first option. If type was not 0, Unity's Dropdown
    /// fires onValueChanged when type.value is set, so OnMessageTypeChange(0) hides both the gift
    /// and URL panels.
    /// </summary>
    private void RestartMessage()
    {
        itemsR1.text = string.Empty;
        itemsR2.text = string.Empty;
        itemsR3.text = string.Empty;
        itemsR4.text = string.Empty;
        itemsR5.text = string.Empty;
        orichalchus.text = string.Empty;
        statueWood.text = string.Empty;
        statueMarble.text = string.Empty;
        statueSilver.text = string.Empty;
        statueGold.text = string.Empty;
        statueEquipable.text = string.Empty;

        for (int i = 0; i < resources.Count; ++i)
        {
            resources[i].Restart();
        }

        boosters.ClearTemplates();
        consumables.ClearTemplates();

        url.text = string.Empty;
        type.value = 0;
        target.value = 0;

        titleKey.text = string.Empty;
        sourceKey.text = string.Empty;
        messageKey.text = string.Empty;
        autoShow.isOn = false;
        pushNotification.isOn = false;
    }

    /// <summary>
    /// Each quantity field adds one entry only when it parses to a positive number. For example,
    /// itemsR3 = "4" adds ITEMS_PATH with quantity 4 and rarity R3, and an empty itemsR1 adds
    /// nothing. Orichalchus is assigned directly, so bad text there gives 0.
    /// </summary>
    private ChestReward.ChestRewardInfo GetGiftReward()
    {
        ChestReward.ChestRewardInfo _temp = new ChestReward.ChestRewardInfo();

        AddReward(ref _temp.guaranteeEquipable, ITEMS_PATH, GetQuantity(itemsR1), Rarity.R1);
        AddReward(ref _temp.guaranteeEquipable, ITEMS_PATH, GetQuantity(itemsR2), Rarity.R2);
        AddReward(ref _temp.guaranteeEquipable, ITEMS_PATH, GetQuantity(itemsR3), Rarity.R3);
        AddReward(ref _temp.guaranteeEquipable, ITEMS_PATH, GetQuantity(itemsR4), Rarity.R4);
        AddReward(ref _temp.guaranteeEquipable, ITEMS_PATH, GetQuantity(itemsR5), Rarity.R5);

        _temp.guaranteeForgeWildCards = GetQuantity(orichalchus);

        AddReward(ref _temp.guaranteeStatues, WOOD_STATUE, GetQuantity(statueWood), Rarity.R2);
        AddReward(ref _temp.guaranteeStatues, MARBLE_STATUE, GetQuantity(statueMarble), Rarity.R3);
        AddReward(ref _temp.guaranteeStatues, SILVER_STATUE, GetQuantity(statueSilver), Rarity.R4);
        AddReward(ref _temp.guaranteeStatues, GOLD_STATUE, GetQuantity(statueGold), Rarity.R5);
        AddReward(ref _temp.guaranteeStatues, EQUIPPED_STATUE, GetQuantity(statueEquipable), Rarity.R5);

        AddResources(ref _temp);

        _temp.guaranteeBoosters = boosters.GetItems();
        _temp.guaranteeConsumables = consumables.GetItems();

        return _temp;
    }

    /// <summary>
    /// The resource rows are visited in list order. Each row adds hard coins, then customization
    /// wild cards, then its resource entry to the same reward.
    /// </summary>
    public void AddResources(ref ChestReward.ChestRewardInfo reward)
    {
        for (int i = 0; i < resources.Count; ++i)
        {
            resources[i].AddHardCoins(ref reward);
            resources[i].AddCustomizationWildCards(ref reward);
            resources[i].AddResource(ref reward.guaranteeResources);
        }
    }

    private void AddReward(ref List<ChestReward.ItemOrLootTable> _temp, string _path, int _quantity, Rarity _rarity)
    {
        // Zero, negative or unparsable quantities (which GetQuantity turns into 0) add no entry.
        if (_quantity <= 0)
        {
            return;
        }

        ChestReward.ItemOrLootTable goldTemp = new ChestReward.ItemOrLootTable();

        goldTemp.itemOrPath = _path;
        goldTemp.quantityOrRolls = _quantity;
        goldTemp.rarity = _rarity;

        _temp.Add(goldTemp);
    }

    /// <summary>
    /// When parsing fails, int.TryParse sets the out value to 0. So "", "12a" and out-of-range
    /// numbers all give 0, and "7" gives 7.
    /// </summary>
    private int GetQuantity(InputField _temp)
    {
        int _result = 0;

        int.TryParse(_temp.text, out _result);

        return _result;
    }

    /// <summary>
    /// The name prompt calls this with the name the user typed. Target index 0 means individual and
    /// 1 means broadcast; any other index leaves the default. A type index other than 0–2 creates
    /// nothing and the window stays open.
    /// </summary>
    public void CreateAndSaveMessage(string _name)
    {
        OnlineInfoMessageSO _temp = new OnlineInfoMessageSO();

        switch (target.value)
        {
            case 0:
                _temp.messageTarget = OnlineMessageTarget.TARGET_INDIVIDUAL;
                break;

            case 1:
                _temp.messageTarget = OnlineMessageTarget.TARGET_BROADCAST;
                break;
        }

        _temp.titleKey = titleKey.text;
        _temp.sourceKey = sourceKey.text;
        _temp.messageKey = messageKey.text;
        _temp.hasToPushNotifications = pushNotification.isOn;
        _temp.hasToShowAuto = autoShow.isOn;

        switch (type.value)
        {
            case 0:
                _temp.messageType = OnlineMessageType.TYPE_INFO;
                CreateInfoMessage(_temp, _name);
                break;

            case 1:
                _temp.messageType = OnlineMessageType.TYPE_GIFT;
                CreateGiftMessage(_temp, _name);
                break;

            case 2:
                _temp.messageType = OnlineMessageType.TYPE_URL;
                CreateURLMessage(_temp, _name);
                break;
        }
    }

    private void CreateInfoMessage(OnlineMessagesSO _base, string _name)
    {
        // The message is created with CreateInstance, and the shared fields are copied from the
        // base object one by one.
        OnlineInfoMessageSO _temp = ScriptableObject.CreateInstance<OnlineInfoMessageSO>();

        _temp.titleKey = _base.titleKey;
        _temp.sourceKey = _base.sourceKey;
        _temp.messageKey = _base.messageKey;
        _temp.messageTarget = _base.messageTarget;
        _temp.messageType = _base.messageType;
        _temp.hasToPushNotifications = _base.hasToPushNotifications;
        _temp.hasToShowAuto = _base.hasToShowAuto;

        scene.messages.Add(_temp);
        Close();
    }

    private void CreateGiftMessage(OnlineMessagesSO _base, string _name)
    {
        OnlineGiftMessageSO _temp = ScriptableObject.CreateInstance<OnlineGiftMessageSO>();

        _temp.titleKey = _base.titleKey;
        _temp.sourceKey = _base.sourceKey;
        _temp.messageKey = _base.messageKey;
        _temp.messageTarget = _base.messageTarget;
        _temp.messageType = _base.messageType;
        _temp.hasToPushNotifications = _base.hasToPushNotifications;
        _temp.hasToShowAuto = _base.hasToShowAuto;

        // The chest reward is read from the form fields at the moment the message is created.
        _temp.chestReward = GetGiftReward();
        _temp.chestModelPath = "Gift_Chest";
        // gifts is set to an empty array, not left unassigned.
        _temp.gifts = new OnlineGiftMessageSO.OnlineGiftMessageBase[0];

        scene.messages.Add(_temp);
        Close();
    }

    private void CreateURLMessage(OnlineMessagesSO _base, string _name)
    {
        OnlineUrlMessageSO _temp = ScriptableObject.CreateInstance<OnlineUrlMessageSO>();

        _temp.titleKey = _base.titleKey;
        _temp.sourceKey = _base.sourceKey;
        _temp.messageKey = _base.messageKey;
        _temp.messageTarget = _base.messageTarget;
        _temp.messageType = _base.messageType;

        _temp.hasToPushNotifications = _base.hasToPushNotifications;
        _temp.hasToShowAuto = _base.hasToShowAuto;
        _temp.url = url.text;

        scene.messages.Add(_temp);
        Close();
    }

    /// <summary>
    /// Nothing is built here. The message is built only when the name prompt is accepted.
    /// </summary>
    private void OnCreateMessageClicked(GameObject _source)
    {
        messageNameWindow.Open(this);
    }

    private void OnResetMessageClicked(GameObject _source)
    {
        RestartMessage();
    }

    /// <summary>
    /// Clearing before Close means the next Open starts with an empty form.
    /// </summary>
    private void OnReturnBtnClicked(GameObject _source)
    {
        RestartMessage();
        Close();
    }

    /// <summary>
    /// Index 0 (info) shows neither extra panel, 1 shows only the gift panel, and 2 shows only the
    /// URL panel.
    /// </summary>
    private void OnMessageTypeChange(int _value)
    {
        switch (_value)
        {
            case 0:
                giftOptions.gameObject.SetActive(false);
                urlOptions.gameObject.SetActive(false);
                break;

            case 1:
                giftOptions.gameObject.SetActive(true);
                urlOptions.gameObject.SetActive(false);
                break;

            case 2:
                giftOptions.gameObject.SetActive(false);
                urlOptions.gameObject.SetActive(true);
                break;
        }
    }
}
