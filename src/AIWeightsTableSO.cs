/*
 * Holds designer-tuned float weights for AI cell and target scoring in a ScriptableObject asset
 * that several units can share. It has no logic of its own: it only exposes public fields, grouped
 * in the Unity inspector by Header, Space and Tooltip attributes.
 */
using UnityEngine;

/// <summary>
/// Nothing here clamps or normalises the values, so readers of these fields get whatever sign and
/// size the asset holds. The stunned and ground tooltips rely on that sign to switch between
/// preferring and avoiding such enemies.
/// </summary>
public class AIWeightsTableSO : ScriptableObject
{
    [Header("Positive Weights")]
    [Tooltip("Weight added based on distance to enemies, nearest is better")]
    public float distanceToEnemy;

    [Tooltip("We add this weight foreach enemy i can attack")]
    public float canAttack;

    [Tooltip("We add this weight foreach enemy i can attack in this back")]
    public float canBackstab;

    [Tooltip("We add this weight to each cell based on how near is from a backstap cell")]
    public float nearBackstap;

    [Header("Enemy Weights")]
    [Space(10)]
    [Tooltip("Add this weight based on enemies life. Less is better")]
    public float enemyLife;

    [Tooltip("Add this weight if enemy is stuned. Use positive values to attack stunne denemies or negative ones in other case")]
    public float stunned;

    [Tooltip("Add this weight if enemy is in the ground. Use positive values to attack enemies in the ground or negative ones in other case")]
    public float ground;

    [Header("Negative Weights")]
    [Tooltip("Add this weight foreach enemy that can attack me in the evaluated position")]
    [Space(10)]
    public float canBeAttacked;

    [Tooltip("Add this weight foreach enemy that can backstab me")]
    public float canBeBackstabed;

    [Tooltip("Add this weight if the evaluated cell is below my attack range. Only applied for units with attack range > 1")]
    public float notInPerfectRange;

    [Tooltip("Cells near center are better")]
    public float distanceToCenter;

    [Tooltip("Cells near walls are worse. Added foreach neighbour cell which is a wall.")]
    public float nearAWall;

    [Tooltip("Cells near traps are worse. Added foreach neighbour cell which is a trap.")]
    public float nearATrap;
}
