using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FighterManager : MonoBehaviour
{
    private partial class FighterCoroutine
    {
        public GameObject fighter;
        public EquipableItem helmet;
        public EquipableItem leftWeapon;
        public EquipableItem rightWeapon;
    }

    private Dictionary<string, FighterCoroutine> coroutineDict = new Dictionary<string, FighterCoroutine>();

    /// <summary>
    /// Loads the requested prefabs of a fighter over several frames and hands the merged fighter to
    /// _callback. A request still running under the same id is cancelled first.
    /// </summary>
    public void InstantiateAsyncFighter(string _asyncId, FighterData _fighterData, bool _showDefaultItems, bool _mergeMeshes, Action<GameObject, FighterData> _callback, Dictionary<StatType, float> _statBonus, params FIGHTER_PREFABS[] _prefabTypes)
    {
        RemoveAsyncRequest(_asyncId);
        // The coroutine waits one frame before its first step, so the entry and the end handler
        // are in place before SetupVisualFighter reads them.
        FighterCoroutine coroutine = new FighterCoroutine(SetupVisualFighter(_asyncId, _prefabTypes, _fighterData, _showDefaultItems, _mergeMeshes));
        coroutineDict[_asyncId] = coroutine;
        coroutine.onEnded += FinishVisualFighter(coroutine, _asyncId, _fighterData, _statBonus, _prefabTypes, _callback).Invoke;
    }
}
