/*
 * Holds one carnival's settings (theme, the two chest setups, spin cost, weapon and prefab paths),
 * which both the Unity inspector and Newtonsoft JSON fill. Fields marked JsonProperty go to JSON;
 * the developer notes and the runtime state do not. Configure first runs the chest checks and then
 * the asset loads. Each failure adds its own message to one shared error string instead of
 * stopping at the first problem, and the combined result is stored in IsConfigure. The getters
 * return the stored fields as they are, while SpinConfiguratorSO is only filled once
 * ConfigureAssets has run.
 */
using UnityEngine;
using Newtonsoft.Json;


[System.Serializable]
public class SerializableCarnival : CollectionEntry
{
    /// <summary>
    /// m_theme falls back to None when neither the inspector nor JSON gives a value.
    /// </summary>
    public enum Theme
    {
        None,
        Halloween,
        Christmas,
        ValentinsDay,
        HolyWeek,
        Weekend,
        Summer,
    }

    /// <summary>
    /// Editor-only text: TextArea shows it as a multi-line box, and JsonIgnore keeps it out of
    /// JSON.
    /// </summary>
    [TextArea]
    [SerializeField]
    [JsonIgnore]
    private string m_developerNotes;

    [SerializeField]
    [JsonProperty]
    private string m_windowItemsNameKey;

    [SerializeField]
    [JsonProperty]
    private Theme m_theme = Theme.None;

    [SerializeField]
    [JsonProperty]
    [Header("Chests")]
    private ChestReward.ChestRewardInfo m_smallChestContent;

    [SerializeField]
    [JsonProperty]
    private GFFResourcesCollection[] m_smallChestOpenCost;

    [SerializeField]
    [JsonProperty]
    private GFFResourcesCollection[] m_smallChestResourcesToBuy;

    [SerializeField]
    [JsonProperty]
    private ChestReward.ChestRewardInfo m_specialChestContent;

    [SerializeField]
    [JsonProperty]
    private GFFResourcesCollection[] m_specialChestOpenCost;

    [SerializeField]
    [JsonProperty]
    private GFFResourcesCollection[] m_specialChestResourcesToBuy;

    /// <summary>
    /// A single cost rather than an array, checked by CheckSpinCost to have a positive quantity.
    /// </summary>
    [SerializeField]
    [JsonProperty]
    private GFFResourcesCollection m_carnivalSpinCost;

    [SerializeField]
    [JsonProperty]
    [Header("Special Weapons")]
    private string[] m_themeWeaponsPaths;

    [SerializeField]
    [JsonProperty]
    [Header("Roulette Paths")]
    private string m_themeCityPrefabPath;
    [SerializeField]
    [JsonProperty]
    private string m_smallChestPrefabPath;
    [SerializeField]
    [JsonProperty]
    private string m_specialChestPrefabPath;
    [JsonProperty]
    [SerializeField]
    private string m_spinConfiguratorPath;
    
    /// <summary>
    /// Runtime state: these fields are private without SerializeField and are JsonIgnore'd, so
    /// neither Unity nor JSON saves them. m_spinConfiguratorSO stays null until ConfigureAssets
    /// loads it, and stays null if that load fails.
    /// </summary>
    [JsonIgnore] private SpinConfigurator m_spinConfiguratorSO = null;
    [JsonIgnore] private bool m_isConfigured = false;

    [JsonIgnore] public SpinConfigurator SpinConfiguratorSO { get => m_spinConfiguratorSO; private set => m_spinConfiguratorSO = value; }
    /// <summary>
    /// Every Configure call overwrites this, so a later failing call turns a true value back to
    /// false.
    /// </summary>
    [JsonIgnore] public bool IsConfigure { get => m_isConfigured; private set => m_isConfigured = value; }
    
    
    /// <summary>
    /// tag is not read here. The method sets IsConfigure to whether every check and asset load
    /// succeeded.
    /// </summary>
    public bool Configure(string tag, out string error)
    {
        // The out parameter must be assigned, and starting it empty means only this call's
        // messages end up in it.
        error = string.Empty;
        // Both parts run before they are combined, so the assets are always loaded and every
        // message collected. Writing chestOk && ConfigureAssets(...) would skip the asset loads
        // whenever a chest check failed.
        bool chestOk = ConfigureChest(ref error);
        bool assetsOk = ConfigureAssets(ref error);
        bool allOk = chestOk && assetsOk;
        IsConfigure = allOk;
        return allOk;
    }

    public string GetSmallChestPath() { return m_smallChestPrefabPath; }
    public ChestReward.ChestRewardInfo GetSmallChestContent() { return m_smallChestContent; }
    public GFFResourcesCollection[] GetSmallChestOpenCost() { return m_smallChestOpenCost; }
    public GFFResourcesCollection[] GetSmallChestResourcesToBuy() { return m_smallChestResourcesToBuy; }
    public string GetSpecialChestPath() { return m_specialChestPrefabPath; }
    public ChestReward.ChestRewardInfo GetSpecialChestContent() { return m_specialChestContent; }
    public GFFResourcesCollection[] GetSpecialChestOpenCost() { return m_specialChestOpenCost; }
    public GFFResourcesCollection[] GetSpecialChestResourcesToBuy() { return m_specialChestResourcesToBuy; }

    public GFFResourcesCollection GetCarnivalSpinCost() { return m_carnivalSpinCost; }
    public string[] GetThemeWeaponsPaths() { return m_themeWeaponsPaths; }

    public string GetWindowItemsName() { return m_windowItemsNameKey; }
    public Theme GetTheme() { return m_theme; }
    
    /// <summary>
    /// Loads from Resources on every call. The result is null if nothing is at the path or if the
    /// asset is not a GameObject, because of the as cast.
    /// </summary>
    public GameObject GetCityPrefab()
    {
        GameObject cityPrefab = null;
        cityPrefab = Resources.Load(m_themeCityPrefabPath) as GameObject;
        return cityPrefab;
    }
    /// <summary>
    /// Each load is tried even after an earlier one fails. success &amp;= keeps a false result once
    /// set. The city prefab is loaded only to confirm that it exists, and the loaded object is
    /// thrown away.
    /// </summary>
    public bool ConfigureAssets(ref string _error)
    {
        bool success = true;
        bool loaded = false;
        SpinConfiguratorSO = LoadOne<SpinConfigurator>(m_spinConfiguratorPath, out loaded);
        if (!loaded) { _error += "The Spin Configurator can't load"; }
        success &= loaded;
        
        //load the city prefab
        GameObject cityPreb = LoadOne<GameObject>(m_themeCityPrefabPath, out loaded);
        if (!loaded) { _error += "The City Prefab can't load"; }
        success &= loaded;

        return success;
    }

    /// <summary>
    /// The non-short-circuiting &amp;= runs every check, so each one adds its message. For example,
    /// wrong chest content plus a spin cost of 0 gives both messages and a result of false.
    /// </summary>
    public bool ConfigureChest(ref string error)
    {
        bool success = true;

        success &= ConfigureChestPrefabs(ref error);
        success &= CheckChestContent(ref error);
        success &= CheckChestCost(ref error);

        success &= CheckChestResourcesToBuy(ref error);
        success &= CheckSpinCost(ref error);

        return success;
    }

    /// <summary>
    /// Both prefabs are checked separately, so when both are missing both messages are added.
    /// </summary>
    public bool ConfigureChestPrefabs(ref string _error)
    {
        bool success = true;
        GameObject chestPrefab = null;

        chestPrefab = Resources.Load(GetSmallChestPath()) as GameObject;
        if (chestPrefab == null)
        {
            success = false;
            _error += " The small chest prefab can't load ";
        }

        chestPrefab = Resources.Load(GetSpecialChestPath()) as GameObject;
        if (chestPrefab == null)
        {
            success = false;
            _error += " The special chest prefab can't load ";
        }

        return success;
    }

    /// <summary>
    /// Both contents are checked before the results are combined, so a wrong small chest does not
    /// hide a wrong special chest.
    /// </summary>
    public bool CheckChestContent(ref string error)
    {
        bool success = true;
        bool special = true;

        success = m_smallChestContent.AreValid();
        if (!success)
        {
            error += " The small chest content is wrong ";
        }

        special = m_specialChestContent.AreValid();
        if (!special)
        {
            error += " The special chest content is wrong ";
        }

        success &= special;
        return success;
    }

    /// <summary>
    /// Each cost array must be non-empty and every quantity must be positive. The loop stops at the
    /// first bad entry; for quantities {5, 0, 3} it stops at index 1 and fails. An empty array
    /// fails without looping, and a null array throws on .Length.
    /// </summary>
    public bool CheckChestCost(ref string error)
    {
        bool success = m_smallChestOpenCost.Length > 0;
        bool special = true;

        int i = 0;
        for (i = 0; i < m_smallChestOpenCost.Length; i++)
        {
            if (m_smallChestOpenCost[i].quantity <= 0)
            {
                success = false;
                break;
            }
        }

        special = m_specialChestOpenCost.Length > 0;
        
        for (i = 0; i < m_specialChestOpenCost.Length; i++)
        {
            if (m_specialChestOpenCost[i].quantity <= 0)
            {
                special = false;
                break;
            }
        }

        if (!success)
        {
            error += " The small chest Cost to Open are wrong ";
        }

        if (!special)
        {
            error += " The special chest Cost to Open are wrong ";
        }

        return success && special;
    }

    /// <summary>
    /// Same rule as CheckChestCost, applied to the arrays of resources offered for purchase.
    /// </summary>
    public bool CheckChestResourcesToBuy(ref string error)
    {
        bool success = m_smallChestResourcesToBuy.Length > 0;
        bool special = true;

        int i = 0;
        for (i = 0; i < m_smallChestResourcesToBuy.Length; i++)
        {
            if (m_smallChestResourcesToBuy[i].quantity <= 0)
            {
                success = false;
                break;
            }
        }

        special = m_specialChestResourcesToBuy.Length > 0;
        for (i = 0; i < m_specialChestResourcesToBuy.Length; i++)
        {
            if (m_specialChestResourcesToBuy[i].quantity <= 0)
            {
                special = false;
                break;
            }
        }

        if (!success)
        {
            error += " The small chest Resources to buy are wrong ";
        }

        if (!special)
        {
            error += " The special chest Resources to buy are wrong ";
        }

        return success && special;
    }

    public bool CheckSpinCost(ref string error)
    {
        bool success = true;

        // The quantity must be strictly positive, so a quantity of 0 fails.
        success = m_carnivalSpinCost.quantity > 0;

        if (!success)
        {
            error += " The Spin Costs are wrong ";
        }

        return success;
    }

    /// <summary>
    /// Resources.Load&lt;T&gt; gives null when no asset of type T is at the path. Unity's == null
    /// for Object also treats destroyed objects as null, and success mirrors whether a usable asset
    /// came back.
    /// </summary>
    private T LoadOne<T>(string _path, out bool success) where T : Object
    {
        success = true;
        T thing = Resources.Load<T>(_path);

        if (thing == null)
        {
            success = false;
            return null;
        }

        return thing;
    }
}
