/*
 * Keeps a per-resource integer amount for each member of the enum T, keyed by the member's name,
 * in a stored dictionary and also in a parallel map of ScrambledInt values. When
 * GameFSM.useScrambledData is set, reads go to the scrambled map instead of the dictionary.
 * Initialize must run first to load amounts and capacities and to add zero entries for enum names
 * missing from the loaded data. Additions are clipped to per-resource capacities. Subtractions
 * that would go below zero change nothing and raise NoResourcesEvent. Successful changes write the
 * dictionary, fire OnResourcesModified and keep the scrambled copy in step, and subclasses supply
 * the options used to convert costs to hard coins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract partial class ResourcesManager<T> : MonoBehaviour where T : struct, IConvertible
{
    /// <summary>
    /// Fired with the amount before and after a change and the transform that caused it;
    /// ModifyMaxCapacities fires it with equal before and after values to signal a capacity change.
    /// </summary>
    public delegate void ResourceModifyHandler(T _type, int _previousValue, int _currentValue, Transform _source);
    public event ResourceModifyHandler OnResourcesModified;

    /// <summary>
    /// _diff is the negative shortfall: holding 3 and asking for 5 reports -2.
    /// </summary>
    public delegate void NoResourcesHandler(T _type, int _diff);
    public event NoResourcesHandler NoResourcesEvent;

    /// <summary>
    /// Set to whichever instance ran Awake last and cleared again in OnDestroy.
    /// </summary>
    public static ResourcesManager<T> Instance { get; private set; }
    public bool Initialized { get; private set; }

    protected virtual void Awake()
    {
        Instance = this;

        // The subtraction overloads call LastPayment.Clear(), so they depend on Awake having
        // created this list.
        LastPayment = new List<ResourcesCollection<T>>();

        DontDestroyOnLoad(this.gameObject);
    }
    protected virtual void OnDestroy()
    {
        Instance = null;
    }

    public List<ResourcesCollection<T>> LastPayment { get; private set; }

    #region Setters & Getters........................................................................
    public virtual void Initialize(Dictionary<string, int> _resources, Dictionary<string, int> _capacities)
    {
        // Later calls are ignored until ResetAll clears Initialized.
        if (Initialized)
            return;

        // Resources
        quantities.StoredValue = _resources;

        // Capacities
        capacities = _capacities;

        // A null resource dictionary is replaced with an empty one so the padding loop below has
        // something to fill.
        if (GetQuantities() == null){
            quantities.StoredValue = new Dictionary<string, int>();
        }

        // En caso de que existan nuevos resources o capacities añadidos en el enum se añaden al diccionario con valor 0
        string[] resourcesEnum = Enum.GetNames(typeof(T));
        Dictionary<string, int> resourceDic = GetQuantities();
        // Example: loaded {"GOLD":5} with enum members GOLD and WOOD becomes {"GOLD":5,"WOOD":0};
        // capacities get no such padding, and a missing capacity key reads as unlimited in
        // GetMaxCapacity.
        foreach (string s in resourcesEnum)
        {
            if (!resourceDic.ContainsKey(s))
                resourceDic.Add(s, 0);
        }

        SetQuantities(resourceDic);

        Initialized = true;
    }

    public void OverwriteResources(Dictionary<string, int> _resources)
    {
        quantities.StoredValue = _resources;
    }
    /// <summary>
    /// Every key in _fallback that _data lacks gets a new ScrambledInt from the fallback amount,
    /// while existing entries keep their values; _data is filled in place and then becomes the live
    /// scrambled map.
    /// </summary>
    public void OverwriteScrambledData(Dictionary<string, ScrambledInt> _data, Dictionary<string, int> _fallback)
    {
        foreach (var s in _fallback.Keys)
        {
            if (!_data.ContainsKey(s))
            {
                _data[s] = new ScrambledInt(_fallback[s]);
            }
        }
        scrambledData = _data;
    }
    public void OverwriteCapacities(Dictionary<string, int> _capacities)
    {
        capacities = _capacities;
    }
    /// <summary>
    /// _safe picks StoredValue when true and CachedValue when false.
    /// </summary>
    public Dictionary<string, int> GetQuantities(bool _safe = true)
    {
        if (_safe){
            return quantities.StoredValue;
        } else {
            return quantities.CachedValue;
        }
    }
    public void SetQuantities(Dictionary<string, int> _quantities)
    {
        quantities.StoredValue = _quantities;
    }

    /// <summary>
    /// Empties the resource dictionary in place and clears capacities, which makes every resource
    /// unlimited. It then zeroes the scrambled values and clears Initialized so Initialize can load
    /// again.
    /// </summary>
    public void ResetAll()
    {
        Dictionary<string, int> resources = GetQuantities();
        resources.Clear();

        SetQuantities(resources);
        capacities.Clear();

        ResetAllScrambledInts();

        Initialized = false;
    }

    /// <summary>
    /// Sets the dictionary amount to 0 with no source transform, and zeroes the scrambled copy only
    /// if one already exists.
    /// </summary>
    public void Reset(T _resource)
    {
        SetResource(_resource, 0, null);

        if (HasScrambledInt(_resource))
        {
            GetScrambledInt(_resource).Assign(0);
        }
    }

    private void AddSkippingCapacity(T _resource, int _quantity, Transform _source = null)
    {
        SetResource(_resource, _quantity, _source);
    }

    /// <summary>
    /// Returns the amount actually added; zero or negative requests return 0 and change nothing.
    /// Safe mode clips to capacity: holding 90 with capacity 100 and adding 25 gives a sum of 115,
    /// so 25 - 15 = 10 is added and 100 is stored. If the amount already exceeds capacity, the
    /// difference comes out negative, nothing is stored and that negative value is returned.
    /// </summary>
    public virtual int TryAdd(T _resource, int _quantityToAdd, Transform _source = null, bool _isPayment = false, bool _safeMode = true)
    {
        if (_quantityToAdd < 0)
            return 0;

        if (_quantityToAdd == 0)
            return 0;

        int current = GetResource(_resource);
        // The sum is taken as long so that a current amount near int.MaxValue doesn't wrap before
        // the capacity comparison.
        long mtrAdd = (long)current + _quantityToAdd;
        int _resourceDifference = _quantityToAdd;

        if (_safeMode)
        {
            var mtrEmptyCapacity = GetMaxCapacity(_resource);
            _resourceDifference = (mtrAdd) <= mtrEmptyCapacity ? _quantityToAdd : (int)(_quantityToAdd - (mtrAdd - mtrEmptyCapacity));
            if (_resourceDifference > 0)
            {
                AddSkippingCapacity(_resource, _resourceDifference + current, _source);
            }
        }
        else
        {
            AddSkippingCapacity(_resource, _resourceDifference + current, _source);
        }

        // The scrambled copy is increased by the same clipped amount, or created as current plus
        // that amount when it has no entry yet.
        if (_resourceDifference > 0)
        {
            if (HasScrambledInt(_resource))
            {
                GetScrambledInt(_resource).Add(_resourceDifference);
            }
            else
            {
                SetScrambledInt(_resource, current + _resourceDifference);
            }
        }

        //Se guarda el total de monedas
        if (HardCoinsSavingsController.Instance.AddSavingsWhenEarn() && _resource.ToString().Contains("HARD_COIN") && !_isPayment)
            HardCoinsSavingsController.Instance.AddHardCoins(_quantityToAdd);

        return _resourceDifference;
    }

    /// <summary>
    /// The sign of _quantity is dropped, so -5 and 5 both take 5. The result is the amount left:
    /// holding 10 and paying 4 stores 6 and returns 6, while holding 3 and paying 5 changes
    /// nothing, raises NoResourcesEvent with -2 and returns -2.
    /// </summary>
    private int TrySubstract(T _resource, int _quantity, Transform _source = null)
    {
        _quantity = Mathf.Abs(_quantity);
        int result = GetResourceDiff(_resource, _quantity);
        if (result < 0)
        {
            if (NoResourcesEvent != null)
                NoResourcesEvent(_resource, result);
        }
        else
        {
            SetResource(_resource, result, _source);
            if(HasScrambledInt(_resource)){
                GetScrambledInt(_resource).Subtract(_quantity);
            } else {
                SetScrambledInt(_resource, result);
            }

            // Both public overloads set this flag around their calls, so each successful
            // subtraction is logged with the positive amount taken.
            if (registerPaymentFlag)
                LastPayment.Add(new ResourcesCollection<T>(_resource, _quantity));
        }
        // Spending counts toward hard-coin savings only when the subtraction succeeded, that is
        // when result is 0 or more.
        if (HardCoinsSavingsController.Instance.AddSavingsWhenSpend() && _resource.ToString().Contains("HARD_COIN") && result >= 0)
            HardCoinsSavingsController.Instance.AddHardCoins(_quantity);

        return result;
    }

    /// <summary>
    /// Each entry is subtracted on its own: a shortfall in one neither stops nor undoes the others.
    /// The returned array holds what remains of each resource, negative where it failed, and
    /// LastPayment is cleared first so it lists only this call's successful payments.
    /// </summary>
    public ResourcesCollection<T>[] TrySubstract(ResourcesCollection<T>[] _resources, Transform _source = null)
    {
        ResourcesCollection<T>[] result = new ResourcesCollection<T>[_resources.Length];
        int i = 0;

        registerPaymentFlag = true;
        LastPayment.Clear();
        foreach (var resource in _resources)
        {
            int quantity = TrySubstract(resource.type, resource.quantity, _source);
            result[i] = new ResourcesCollection<T>(resource.type, quantity);
            i++;
        }
        registerPaymentFlag = false;

        return result;
    }
    public ResourcesCollection<T> TrySubstract(ResourcesCollection<T> _resource, Transform _source = null)
    {
        // A null request returns null before LastPayment is cleared, so the previous payment list
        // survives.
        if (_resource == null)
            return null;

        ResourcesCollection<T> result = new ResourcesCollection<T>();

        registerPaymentFlag = true;
        LastPayment.Clear();

        int quantity = TrySubstract(_resource.type, _resource.quantity, _source);
        result = new ResourcesCollection<T>(_resource.type, quantity);

        registerPaymentFlag = false;

        return result;
    }

    /// <summary>
    /// In scrambled mode the scrambled value is returned and _safe is ignored; a resource without a
    /// scrambled entry reads as 0. Otherwise the chosen dictionary is read, and a missing key also
    /// gives 0.
    /// </summary>
    public int GetResource(T _resource, bool _safe = true)
    {
        if( GameFSM.useScrambledData ){
            if(HasScrambledInt(_resource)){
                return GetScrambledInt(_resource).GetUnsafeValue();
            } else {
                return 0;
            }
        }
        string key = _resource.ToString();
        Dictionary<string, int> quantities = GetQuantities(_safe);

        if (quantities != null && quantities.ContainsKey(key))
            return quantities[key];

        return 0;
    }

    public Dictionary<string, int> GetAllResources(bool _safe = true)
    {
        return GetQuantities(_safe);
    }

    public Dictionary<string, ScrambledInt> GetScrambledData(){
        return scrambledData;
    }

    /// <summary>
    /// A missing key or a stored 0 both mean unlimited: {"GOLD":0} gives int.MaxValue and
    /// {"GOLD":100} gives 100.
    /// </summary>
    public int GetMaxCapacity(T _resource)
    {
        int result = 0;

        string key = _resource.ToString();
        if (capacities != null && capacities.ContainsKey(key))
        {
            result = capacities[key];

            if (result == 0)
                result = int.MaxValue;
        }
        else {
            result = int.MaxValue;
        }

        return result;
    }

    /// <summary>
    /// Capacities change by new minus previous, matched by index, so _previousCapacities must be at
    /// least as long as _newCapacities; previous 50 and new 80 add 30. Entries whose new quantity
    /// is 0 are skipped even when the previous one was not. Each type's key must already exist in
    /// capacities, because += on a missing dictionary key throws.
    /// </summary>
    public void ModifyMaxCapacities(ResourcesCollection<T>[] _newCapacities, ResourcesCollection<T>[] _previousCapacities = null)
    {
        for (int i = 0; i < _newCapacities.Length; i++)
        {
            var current = _newCapacities[i];
            var prev = (_previousCapacities == null) ? null : _previousCapacities[i];

            if (current.quantity == 0)
                continue;

            if (prev != null)
                capacities[current.type.ToString()] += (current.quantity - prev.quantity);
            else
                capacities[current.type.ToString()] += current.quantity;

            if (OnResourcesModified != null)
                OnResourcesModified(current.type, GetResource(current.type), GetResource(current.type), transform);
        }
    }

    public bool HasEnoughResource(T _resource, int _quantity)
    {
        // A negative _quantity makes GetResourceDiff return int.MaxValue, so it always counts as
        // enough.
        return GetResourceDiff(_resource, _quantity) >= 0;
    }
    public bool HasEnoughResource(string _resource, int _quantity)
    {
        return GetResourceDiff(_resource, _quantity) >= 0;
    }
    /// <summary>
    /// False as soon as any entry is short; an empty array gives true.
    /// </summary>
    public bool HasEnoughResources(ResourcesCollection<T>[] _resources)
    {
        bool result = true;

        ResourcesCollection<T>[] resultOperation = GetResourcesDiff(_resources);
        foreach (ResourcesCollection<T> resource in resultOperation)
        {
            if (resource.quantity < 0)
            {
                result = false;
                break;
            }
        }

        return result;
    }
    /// <summary>
    /// Every key must be a name of T, because GetResourcesDiff parses it with Enum.Parse, which
    /// throws otherwise.
    /// </summary>
    public bool HasEnoughResources(Dictionary<string, int> _resources)
    {
        bool result = true;

        ResourcesCollection<T>[] resultOperation = GetResourcesDiff(_resources);
        foreach (ResourcesCollection<T> resource in resultOperation)
        {
            if (resource.quantity < 0)
            {
                result = false;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Devuelve la diferencia entre la capacidad máxima y la prevista
    /// </summary>
    public float GetCapacityDiff(T _resource, int _quantityToAdd)
    {
        int quantity = GetResource(_resource);
        // Capacity 100, holding 70 and adding 20 gives 10; a negative result means the addition
        // would pass capacity.
        return GetMaxCapacity(_resource) - (quantity + _quantityToAdd);
    }

    public int GetResourceDiff(T _resource, int _quantity)
    {
        return GetResourceDiff(_resource.ToString(), _quantity);
    }
    /// <summary>
    /// A negative _quantity returns int.MaxValue so it always counts as affordable. Scrambled mode
    /// is used only when a scrambled entry exists; otherwise the dictionary is read, and a missing
    /// key counts as holding 0.
    /// </summary>
    public int GetResourceDiff(string _resource, int _quantity)
    {

        if (_quantity < 0){
          return int.MaxValue;
        }

        if( GameFSM.useScrambledData && HasScrambledInt(_resource) ) {
            return GetScrambledInt(_resource).GetUnsafeValue() - _quantity;
        } else {
            // A resource with no entry counts as holding 0, so the difference is minus the
            // quantity asked.
            int result = -_quantity;
            if (GetQuantities() != null && GetQuantities().ContainsKey(_resource))
            {
                result = GetQuantities()[_resource] - _quantity;
            }
            return result;
        }
    }
    /// <summary>
    /// Returns an array parallel to the input, holding what would remain of each resource after
    /// paying.
    /// </summary>
    public ResourcesCollection<T>[] GetResourcesDiff(ResourcesCollection<T>[] _resources)
    {
        ResourcesCollection<T>[] costs = new ResourcesCollection<T>[_resources.Length];
        for (int i = 0; i < _resources.Length; i++)
        {
            ResourcesCollection<T> _resource = _resources[i];
            int diff = GetResourceDiff(_resource.type, _resource.quantity);
            ResourcesCollection<T> coin = new ResourcesCollection<T>(_resource.type, diff);
            costs[i] = coin;
        }

        return costs;
    }
    public ResourcesCollection<T> GetResourcesDiff(ResourcesCollection<T> _resources)
    {
        int diff = GetResourceDiff(_resources.type, _resources.quantity);
        ResourcesCollection<T> coins = new ResourcesCollection<T>(_resources.type, diff);

        return coins;
    }
    /// <summary>
    /// Output order follows the dictionary's enumeration order.
    /// </summary>
    public ResourcesCollection<T>[] GetResourcesDiff(Dictionary<string, int> _resources)
    {
        ResourcesCollection<T>[] coins = new ResourcesCollection<T>[_resources.Count];

        int i = 0;
        foreach (KeyValuePair<string, int> entry in _resources)
        {
            int diff = GetResourceDiff(entry.Key, entry.Value);
            T key = (T)Enum.Parse(typeof(T), entry.Key);
            ResourcesCollection<T> _resource = new ResourcesCollection<T>(key, diff);
            coins[i] = _resource;

            i++;
        }

        return coins;
    }

    private void SetResource(T _resource, int _quantity, Transform _source)
    {
        // With no stored dictionary, nothing is written and no event fires.
        if (GetQuantities() == null)
            return;

        Dictionary<string, int> _resources = GetQuantities();
        string key = _resource.ToString();
        // A new key starts at 0, so the event reports 0 as the previous amount for a resource seen
        // for the first time.
        if (!_resources.ContainsKey(key))
            _resources.Add(key, 0);

        int previous = _resources[key];
        _resources[key] = _quantity;

        SetQuantities(_resources);


        if (OnResourcesModified != null)
            OnResourcesModified(_resource, previous, _quantity, _source);
    }

    /// <summary>
    /// Names come from ResourceTypes rather than T, so only scrambled entries whose keys match
    /// those names are zeroed. The HasScrambledInt check keeps GetScrambledInt from creating
    /// entries here.
    /// </summary>
    public void ResetAllScrambledInts(){
        string[] names = Enum.GetNames(typeof(ResourceTypes));
        if (names != null && names.Length > 0){
            for(int i=0; i<names.Length; i++){
                if(HasScrambledInt(names[i])){
                    GetScrambledInt(names[i]).Assign(0);
                }
            }
        }
    }

    public bool HasScrambledInt(string _resourceStr)
    {
        return scrambledData.ContainsKey(_resourceStr);
    }

    public bool HasScrambledInt(T _resource)
    {
        return scrambledData.ContainsKey(_resource.ToString());
    }

    public ScrambledInt GetScrambledInt(T _resource)
    {
        return GetScrambledInt(_resource.ToString());
    }

    /// <summary>
    /// Never returns null: a missing or null entry is created from the stored dictionary amount, or
    /// from 0 when that has no key either, and is then saved in the map. Reading through this
    /// method can therefore add entries.
    /// </summary>
    public ScrambledInt GetScrambledInt(string _resourceStr)
    {
        ScrambledInt scrambledInt;
        if(scrambledData.ContainsKey(_resourceStr)){
            scrambledInt = scrambledData[_resourceStr];
        } else {
            scrambledInt = null;
        }
        if (scrambledInt == null && quantities.StoredValue.ContainsKey(_resourceStr))
        {
            scrambledInt = new ScrambledInt(quantities.StoredValue[_resourceStr]);
            scrambledData[_resourceStr] = scrambledInt;
        }
        if (scrambledInt == null)
        {
            scrambledInt = new ScrambledInt(0);
            scrambledData[_resourceStr] = scrambledInt;
        }

        return scrambledInt;
    }
    public void SetScrambledInt(T _keyResource, int _value)
    {
        SetScrambledInt(_keyResource.ToString(), _value);
    }

    /// <summary>
    /// An existing entry is reassigned in place, so callers holding that ScrambledInt see the new
    /// value.
    /// </summary>
    public void SetScrambledInt(string _key, int _value)
    {
        if (scrambledData.ContainsKey(_key))
        {
            scrambledData[_key].Assign(_value);
        }
        else
        {
            scrambledData.Add(_key, new ScrambledInt(_value));
        }
    }
    /// <summary>
    /// Supplied by the subclass; GetResourceOption searches these options by type.
    /// </summary>
    protected abstract ResourcesOptions<T>[] GetResourceOptions();

    /// <summary>
    /// Returns the first option whose type equals _type, or null when none matches.
    /// </summary>
    public ResourcesOptions<T> GetResourceOption(T _type)
    {
        ResourcesOptions<T> result = null;

        var options = GetResourceOptions();
        foreach (ResourcesOptions<T> option in options)
        {
            if (option.type.Equals(_type))
            {
                result = option;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Zero costs are skipped, and the per-type conversions are summed.
    /// </summary>
    public int ConvertToHardCoin(ResourcesCollection<T>[] _costs)
    {
        int quantity = 0;

        foreach (ResourcesCollection<T> cost in _costs)
        {
            if (cost.quantity == 0)
                continue;

            quantity += ConvertToHardCoin(cost.type, cost.quantity);
        }

        return quantity;
    }

    /// <summary>
    /// The sign is dropped before converting. An option for _type must exist, because a null result
    /// from GetResourceOption fails at the hardCoinConversion access.
    /// </summary>
    public int ConvertToHardCoin(T _type, int _quantity)
    {
        _quantity = Mathf.Abs(_quantity);
        ResourcesOptions<T> option = GetResourceOption(_type);
        int result = option.hardCoinConversion.GetValue(_quantity);

        return result;
    }

    public int ConvertToHardCoin(float _timeInSeconds)
    {
        int result = skipTimeCost.GetValue(_timeInSeconds);

        return result;
    }

    /// <summary>
    /// Same kind of time-to-coin conversion as above, but it reads the skipTimeCostForChests table
    /// instead of skipTimeCost.
    /// </summary>
    public int ConvertToHardCoinForChests(float _timeInSeconds)
    {
        int result = skipTimeCostForChests.GetValue(_timeInSeconds);

        return result;
    }
    #endregion
}
