/*
 * Holds, for each nested WeaponsByClass group, the list of equipable item prefabs to show.
 */
using System.Collections.Generic;

public partial class NewOffersScrollWeaponsSO
{
    private partial class WeaponsByClass
    {
        public List<EquipableItemPrefab> m_weaponsToShow;
    }
}
