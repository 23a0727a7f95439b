/*
 * A combat module that adds nothing to the base CombatModule behaviour.
 */
using UnityEngine;

public class DefaultCombatModule : CombatModule {

    public DefaultCombatModule() : base() { }

}
