/*
 * Runs repeated automated combats and tallies player and enemy wins. Start keeps a single
 * persistent instance, identified by its GameObject name, and Initialize hooks the combat state
 * machine, sets the time scale, spawns the configured fighters and starts combat after a delay
 * once every spawn callback has fired. When the results state is reached, the handler counts the
 * outcome, unsubscribes and requests a retry while the tally allows it. Update re-runs Initialize
 * whenever the cached manager compares null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class CombatEvaluator : MonoBehaviour
{
    private CombatManager combatManager = null;

    /// <summary>
    /// The retry check uses &gt;=, so with 100 a retry follows totals 1 through 100, giving 101
    /// combats in all.
    /// </summary>
    private int numberOfMatches = 100;
    private int playerWins = 0;
    private int enemyWins = 0;

    [Serializable]
    private class FighterInput
    {
        public FighterTypes type;
        public int power;
        public Vector3 position = Vector3.zero;
        public Vector3 lookDirection = Vector3.zero;
        public FighterPresetSO fighterPreset;
        public FighterFsmManager.FSMTypes ai;
    }

    [SerializeField] private FighterInput[] playerPresets = null;

    void Start()
    {
        // Later copies find the name taken and remove themselves; disabling stops Update from
        // calling Initialize before the deferred Destroy completes.
        if(GameObject.Find("CombatEvaluatorInstance"))
        {
            Destroy(gameObject);
            enabled = false;
        }
        else
        {
            gameObject.name = "CombatEvaluatorInstance";
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Initialize()
    {
        combatManager = CombatManager.Instance;
        combatManager.Fsm.OnStateChange += CombatManager_Instance_Fsm_OnStateChange;

        combatManager.defaultTimeScale = 10.0f;

        if(playerPresets!= null && playerPresets.Length>0)
        {
            int counter = 0;
            foreach (FighterInput fighterInput in playerPresets)
            {
                // Generate Fighter Data
                FighterData enemyFigtherData = FighterManager.Instance.GenerateAIFighterData(fighterInput.type, combatManager.MatchSnapshot.lootMetaLevel, fighterInput.power, false, 1.0f, fighterInput.fighterPreset, false, 0);

                // Add fighter to combat area
                CombatManager.Instance.AddPlayerFighterManually(enemyFigtherData, fighterInput.position, Quaternion.LookRotation(fighterInput.lookDirection), true, obj =>
                    {
                        // Start the combat only when all fighters are ready
                        counter++;
                        // The counter is shared by all callbacks, so combat starts once, when the
                        // last callback arrives, e.g. the third for three presets.
                        if(counter==this.playerPresets.Length)
                        {
                            StartCoroutine(DelayedCombatStart());
                        }
                    }
                );
            }
        }
        else
        {
            // With no presets, no fighters are added and the delayed start is queued immediately.
            StartCoroutine(DelayedCombatStart());
        }

        // Prevents the duel fsm from picking up 'BravoShop(Clone)' object and count it as an enemy
        Destroy(GameObject.Find("BravoShop(Clone)"));
    }

    // Update is called once per frame
    void Update()
    {
        // No combat manager initialize it
        if (combatManager == null)
        {
            Initialize();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator DelayedCombatStart()
    {
        // The two fighters should be ready to act
        yield return new WaitForSeconds(3.0f);

        // Actually start the combat
        combatManager.StartCombat();

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CombatManager_Instance_Fsm_OnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        if (_newState == combatManager.shwoingResultsState)
        {
            bool hasPlayerWon = combatManager.shwoingResultsState.HasWon();

            if(hasPlayerWon)
            {
                playerWins++;
            }
            else
            {
                enemyWins++;
            }

            // Detaching here stops a repeated results state from counting the same match twice;
            // the handler stays off until Initialize runs again.
            combatManager.Fsm.OnStateChange -= CombatManager_Instance_Fsm_OnStateChange;

            // Keep retrying until the number of combat runs is exceeded
            if(numberOfMatches >= playerWins+enemyWins)
            {
                GameFSM.Instance.RetryCombatOnlyForDevelopment();
            }
        }
        

    }
}
