/*
 * Keeps weapon entries keyed by gladiator class and rank, and returns the info prefab paths of the
 * weapons listed for a requested class and rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class NewOffersScrollWeaponsSO : ScriptableObject
{
    [SerializeField]
    private List<WeaponsByClass> m_weapons;
    [Serializable]
    private partial class WeaponsByClass
    {
        public string m_title;
        public FighterTypes m_gladiatorClass;
        public int rank;
    }

    #region Pub Methods
    /// <summary>
    /// Clears the caller's list first, then appends paths from every entry matching both class and
    /// rank. If several entries match, all their paths are added, and no match leaves the list
    /// empty.
    /// </summary>
    public void GetListOfPaths(FighterTypes gladiatorClass, int rank, ref List<string> paths)
    {
        paths.Clear();
        for (int i = 0; i < m_weapons.Count; i++)
        {
            if (m_weapons[i].m_gladiatorClass == gladiatorClass && m_weapons[i].rank == rank)
            {
                for (int j = 0; j < m_weapons[i].m_weaponsToShow.Count; j++)
                {
                    EquipableItemPrefab weapon = m_weapons[i].m_weaponsToShow[j];
                    paths.Add(weapon.infoPrefabPath);
                }
            }
        }
    }
    #endregion
}
