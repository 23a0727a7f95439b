/*
 * Holds the reward row templates for the scroll module.
 */
using UnityEngine;

public partial class SinglePlayerEventRewardsScrollModule
{
    public SinglePlayerEventRewardsByCombat[] templates;
}
