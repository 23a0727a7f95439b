/*
 * Adds no members; only gives CombatModeSO a distinct multiplayer subtype.
 */
using System.Runtime.CompilerServices;

public class MultiplayerCombatMode: CombatModeSO
{

}
