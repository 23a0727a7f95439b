/*
 * A training building type that adds no members of its own.
 */
using UnityEngine;

public class HeroResidence : TrainingBuilding
{
}
