/*
 * Shows fight particles over up to four of the hottest contested arenas. Awake fills a fixed pool
 * of four stopped particle systems. When the war is on, Refresh collects arenas whose two heats
 * are both at least 4 and sorts them by combined heat, highest first. It then plays and places one
 * pooled particle per top arena and stops the rest. Outside a war, all four are stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ClanWarsCombatHeat : MonoBehaviour
{
    /// <summary>
    /// Added to the visual's world position so the effect sits at a fixed spot relative to it.
    /// </summary>
    static Vector3 particleEffectOffset = new Vector3(0.019f, 0.876f, -0.288f);

    void Awake ()
    {
        arenaFightParticlesPool = new ParticleSystem[4];
        // The pool size of 4 also appears in Min(4, …) and in both ToggleOffParticles ranges, so
        // all of them must change together.
        for(int i=0; i<4; i++)
        {
            ParticleSystem particle = Instantiate(arenaFightParticlesPrefab);
            particle.Stop();
            arenaFightParticlesPool[i] = particle;
        }
    }

	public void Refresh(ClanWarsMap _clanWarMap)
    {
        if (ClanWarsManager.Instance.ClanWarState != ClanWarState.InWar)
        {
            ToggleOffParticles(0, 4);
            return;
        }

        ClanWarsGraph graph = ClanWarsManager.Instance.ClanWarGraph;
        ClanWarsData data = ClanWarsManager.Instance.GetClanWarData();

        List<Vector2> attackingTeamsHeatDifference = new List<Vector2>();

        for (int i=0; i < graph.CapturePointsCount(); i++)
        {
            ClanWarsCapturePoint cp = graph.GetCapturePoint(i);
            int arenaIndex = cp.MyTeamOptions.combatIndex;

            // The arena data is fetched by loop index i, but the entry is keyed by combatIndex.
            ClanWarDetails.WarArenaData arena = data.GetArenaData(i);
            if (arena != null)
            {
                if (arena.heat1 >= 4 && arena.heat2 >= 4)
                {
                    // This is a sum despite the name. For example, heats 5 and 7 give 12.
                    float heatDifference = arena.heat1 + arena.heat2;
                    Vector2 cp_index_data = new Vector2(arenaIndex, heatDifference);
                    attackingTeamsHeatDifference.Add(cp_index_data);
                }
            }
        }

        // Sorts from highest to lowest heat. The difference is cast to int, so 12.5 against 12.0
        // gives 0, and the two count as equal.
        attackingTeamsHeatDifference.Sort(delegate(Vector2 _capturePoint1, Vector2 _capturePoint2) { return (int)(_capturePoint2.y - _capturePoint1.y); });

        //Populating Particles
        int length = Mathf.Min(4, attackingTeamsHeatDifference.Count);
        for(int i=0; i < length; i++)
        {
            Vector2 index_data = attackingTeamsHeatDifference[i];
            int combat_index = (int)index_data.x;
            float heatDifference = index_data.y;

            // visualCapturePoints is indexed by combat index, which is the x stored above.
            ClanWarsCapturePointVisualBase cp = _clanWarMap.visualCapturePoints[combat_index];

            ParticleSystem particle = arenaFightParticlesPool[i];
            particle.Play();
            particle.transform.position = cp.transform.position + particleEffectOffset;
        }
        // For example, with 3 hot arenas this stops 1 particle, at pool index 3.
        int boundariesOffset = 4 - length;
        ToggleOffParticles(length, boundariesOffset);
    }

    void ToggleOffParticles(int _offset, int _count)
    {
        for (int i=0; i < _count; i++)
        {
            int index = _offset + i;
            ParticleSystem particle = arenaFightParticlesPool[index];
            particle.Stop();
        }
    }
}
