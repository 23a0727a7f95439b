/*
 * Drives the clan wars map view. Initialize starts the map music, refreshes the visual for each
 * capture point in the given graph, and queues a delayed particle-and-sound cue for points that
 * report a positive score. It then refreshes every path and the combat heat component. Awake must
 * run first, because it caches the particles and fetches the combat heat component that Initialize
 * uses. While enabled, manager state and capture point events only refresh the combat heat.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ClanWarsMap : MonoBehaviour
{
    [SerializeField] ParticleSystem[] lastUserScoreParticles;
    [SerializeField] SoundManager.SoundAsset lastUserScoreSound;
    [SerializeField] SoundManager.SoundAsset clanWarsMusic;
    public ClanWarsCapturePointVisualBase[] visualCapturePoints;
    public ClanWarsCapturePointPath[] paths;
    ClanWarsGraph graph;
    /// <summary>
    /// Fetched from the same GameObject in Awake; Initialize and both event handlers call Refresh
    /// on it.
    /// </summary>
    ClanWarsCombatHeat clanWarCombatHeat;
    void Awake()
    {
        ParticleSystemManager.Instance.CacheParticleSystem(lastUserScoreParticles);
        clanWarCombatHeat = GetComponent<ClanWarsCombatHeat>();
    }

    void OnEnable()
    {
        ClanWarsManager.OnStateChange += ClanWarsManager_Instance_OnStateChange;
        ClanWarsManager.OnCapturePointChanged += ClanWarsManager_OnCapturePointChanged;
    }

    void OnDisable()
    {
        ClanWarsManager.OnStateChange -= ClanWarsManager_Instance_OnStateChange;
        ClanWarsManager.OnCapturePointChanged -= ClanWarsManager_OnCapturePointChanged;
    }

    public void Initialize(ClanWarsGraph _graph)
    {
        SoundManager.Instance.PlayMusic(clanWarsMusic);
        graph = _graph;

        for (int i = 0; i < graph.clanWarsCapturePoints.Length; i++)
        {
            ClanWarsCapturePoint capturePoint = graph.clanWarsCapturePoints[i];
            // Visuals are looked up by combat index, not by loop position, so every point's combat
            // index must fall inside visualCapturePoints.
            int targetIndex = capturePoint.MyTeamOptions.combatIndex;
            ClanWarsCapturePointVisualBase capturePointVisual = visualCapturePoints[targetIndex];
            capturePointVisual.RefreshVisual(capturePoint, this);
            // Only a result above zero triggers the score feedback; zero or a negative result
            // gives none.
            int diffScore = capturePoint.GetLatestScoreAndConsume(600f, true, false);
            if (diffScore > 0)
            {
                // Each scoring point starts its own coroutine, so several points play their cues
                // together one second later, each at its own visual's position.
                StartCoroutine(DelayedCapturePointScoreFeedback(capturePointVisual.transform.position));
            }
        }

        InitializePaths(paths);

        clanWarCombatHeat.Refresh(this);
    }

    void InitializePaths(ClanWarsCapturePointPath[] _paths)
    {
        for (int i = 0; i < _paths.Length; i++)
        {
            _paths[i].Refresh();
        }
    }

    IEnumerator DelayedCapturePointScoreFeedback(Vector3 _position)
    {
        yield return new WaitForSeconds(1f);
        ParticleSystemManager.Instance.Play(lastUserScoreParticles, _position);
        SoundManager.Instance.Play2DSound(lastUserScoreSound, SoundManager.SoundMangerAudiomixers.Effects);
    }

    void ClanWarsManager_Instance_OnStateChange(ClanWarState _oldState, ClanWarState _newState)
    {
        clanWarCombatHeat.Refresh(this);
    }

    void ClanWarsManager_OnCapturePointChanged(ClanWarsCapturePoint _capturePoint)
    {
        clanWarCombatHeat.Refresh(this);
    }
}
