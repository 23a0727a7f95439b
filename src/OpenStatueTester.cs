/*
 * Draws a debug button that, on each click, rolls statue fighters `rolls` times and logs how often
 * each fighter type and each visual prefab came up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public partial class OpenStatueTester : MonoBehaviour
{

    void OnGUI()
    {
        // The button returns true only on the frame it is clicked, so one click runs one full
        // tally.
        if (GUILayout.Button("STATUES"))
        {
            Dictionary<FighterTypes, int> fighterCounts = new Dictionary<FighterTypes, int>();


            Dictionary<string, int> fighterCounts2 = new Dictionary<string, int>();


            for (int i = 0; i < rolls; i++)
            {



                // Every roll offers the same four allowed fighter types.
                FighterData fighter = FighterManager.Instance.GetRandomStatueFighter(statue, hqLevel, new List<FighterTypes>
                {
                    FighterTypes.TWO_HANDED,FighterTypes.SWORD_SHIELD, FighterTypes.SPEAR, FighterTypes.DUAL_WEAPON
                });



                // Adding a zero entry first keeps the increment below from throwing on a new key.
                if (!fighterCounts.ContainsKey(fighter.type))
                {
                    fighterCounts.Add(fighter.type, 0);

                }
                fighterCounts[fighter.type] = fighterCounts[fighter.type] + 1;


                if (!fighterCounts2.ContainsKey(fighter.visualPrefab))
                {
                    fighterCounts2.Add(fighter.visualPrefab, 0);

                }
                fighterCounts2[fighter.visualPrefab] = fighterCounts2[fighter.visualPrefab] + 1;




            }

            // Each dictionary's counts sum to `rolls`; for example, 100 rolls give type counts
            // that add up to 100.
            foreach (KeyValuePair<FighterTypes, int> pair in fighterCounts)
            {
                Debug.Log(pair.Key + " = " + pair.Value);
            }

            foreach (KeyValuePair<string, int> pair in fighterCounts2)
            {
                Debug.Log(pair.Key + " = " + pair.Value);
            }
        }
    }
}
