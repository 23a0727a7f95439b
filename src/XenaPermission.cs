/*
 * Grants loot permission exactly when the shared game data marks Xena as available, and can be
 * created as an asset.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

[CreateAssetMenu(menuName = "Limiter Behaviours/new Xena Permission", fileName = "new Xena Permission")]
public class XenaPermission : AbstractPermissionLoot
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool HasPermission()
    {
        return GameFSM.gameData.isXenaAvailable;
    }
}
