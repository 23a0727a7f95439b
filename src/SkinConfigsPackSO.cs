/*
 * Holds a serialized table from visual prefab id to skin config assets and returns a random skin
 * for a given id, or null when none is available.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class SkinConfigsPackSO : ScriptableObject
{
  [Serializable]
  public class FighterTypeAndAvailableSkins
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public FighterTypeAndAvailableSkins()
    {
    }

    public string visualPrefabId;
    public SkinConfigScriptableObject[] availableSkins;
  }

  public FighterTypeAndAvailableSkins[] skinsForVisualFighters;
  
  // =================================================
  // Constructor
  // =================================================
  [MethodImpl(MethodImplOptions.NoInlining)]
  public SkinConfigsPackSO()
  {
  }

  // =================================================
  // Get
  // =================================================
  [MethodImpl(MethodImplOptions.NoInlining)]
  public SkinConfigScriptableObject PickRandomSkinConfigForFighter(string _visualPrefabId)
  {
    SkinConfigScriptableObject[] _skins = null;
    // Linear scan in which the first entry with a matching id wins, so any later duplicate ids are
    // ignored.
    for (int i = 0; i < this.skinsForVisualFighters.Length; i++)
    {
      FighterTypeAndAvailableSkins _skinsForVisualFighter = this.skinsForVisualFighters[i];
      if (_skinsForVisualFighter.visualPrefabId == _visualPrefabId)
      {
        _skins = _skinsForVisualFighter.availableSkins;
        break;
      }
    }
    // A missing entry and an empty skin list both return null.
    if (_skins == null) { return null; }
    if (_skins.Length == 0) { return null; }
    SkinConfigScriptableObject _randomSkin = null;
    // The integer overload of Random.Range excludes its maximum, so three skins give index 0, 1 or
    // 2.
    _randomSkin = _skins[UnityEngine.Random.Range(0, _skins.Length)];
    return _randomSkin;
  }
}
