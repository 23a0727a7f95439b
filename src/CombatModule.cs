/*
 * Base component that stores the CombatManager handed to it through Initialize.
 */
using UnityEngine;

public partial class CombatModule : MonoBehaviour {
	public CombatManager combatManager;

	
    public virtual void Initialize(CombatManager _combatManager)
    {
        combatManager = _combatManager;
    }
    

}
