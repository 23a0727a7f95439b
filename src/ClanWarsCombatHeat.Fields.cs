using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWarsCombatHeat
{
    public ParticleSystem[] arenaFightParticlesPool;
}

partial class ClanWarsCombatHeat
{
    public ParticleSystem arenaFightParticlesPrefab;
}
