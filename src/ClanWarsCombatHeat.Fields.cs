/*
 * Holds a particle prefab for arena fights and a pool array of particle systems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCombatHeat
{
    public ParticleSystem[] arenaFightParticlesPool;
}

public partial class ClanWarsCombatHeat
{
    public ParticleSystem arenaFightParticlesPrefab;
}
