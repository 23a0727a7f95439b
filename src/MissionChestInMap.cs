/*
 * Links a map chest to its mission: once the mission has been played on normal difficulty,
 * clicking the chest opens it, records the claim for the path, grants fixed and random rewards,
 * and after a short delay raises a static event and hides itself. The click subscription follows
 * the enabled state, so Initialize or OnEnable adds the handler and OnDisable removes it.
 * CanInstantiateChest reports whether the chest is still unclaimed for a path.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class MissionChestInMap : MonoBehaviour
{
    public static event Action<MissionChestInMap, RewardsRegistry> OnMissionChestOpened;
    /// <summary>
    /// Subscribes to the chest click here when active; otherwise OnEnable subscribes once the
    /// object is enabled with chest set.
    /// </summary>
    public void Initialize(ChestController _chest, string _pathId)
    {
        chest = _chest;
        pathId = _pathId;
        if (isActiveAndEnabled)
            chest.OnChestCkicled += HandleOnChestCkicled;

        // Unplayed missions show the chest closed, with its animator off and its open-state
        // objects hidden.
        if (!mapMission.mission.IsAlreadyPlayed(MatchDifficulties.NORMAL))
        {
            chest.Animator.enabled = false;
            foreach (var go in _chest.disableWhenOpen)
            {
                go.gameObject.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        if (chest != null)
            chest.OnChestCkicled += HandleOnChestCkicled;

    }

    void OnDisable()
    {
        if (chest != null)
            chest.OnChestCkicled -= HandleOnChestCkicled;
    }

    void HandleOnChestCkicled(ChestController _chest)
    {
        string error;
        // Clicks are ignored silently during camera transitions, tutorials or any map state other
        // than idle; only an unplayed mission shows the error.
        if (CameraBehaviour.Instance.RtsCamera.IsTransitionActive)
        {
            return;
        }
        else if (Tutorial.Instance.IsSomeTutorialActive()) return;
        else if (MapManager.Instance.Fsm.GetCurrentState() != MapManager.Instance.idleState) return;
        else if (mapMission.mission.IsAlreadyPlayed(MatchDifficulties.NORMAL))
        {

            _chest.Open();
            GameFSM.gameData.CampaignProgressClaimChest("Default", pathId, mapMission.mission.GetName());
            // Rewards are stored as pending right away, before the open animation finishes.
            rewardsRegistry = new RewardsRegistry();
            rewardsRegistry.RegisterFixedRewardsHelper(fixedRewards);
            rewardsRegistry.RegisterRandomRewardsHelper(randomRewards, lootMetaLevel);
            rewardsRegistry.StoreInPendingRewards();
            EventTracker.Instance.FillRewards("mapChestOpened", "MissionChest", rewardsRegistry);
            // This handler is added each time a click gets this far; the coroutine starts when the
            // chest reports that it finished opening.
            _chest.OnChestOpened += (_chest1) =>
            {
                StartCoroutine(DelayedTriggerEvent(0.4f));
            };
            return;
        }
        else error = RebornLocalization.Get("OPEN_MISSION_CHEST_ERROR");

        
        ErrorMessageManager.Instance.ShowError(error);
    }

    private IEnumerator DelayedTriggerEvent(float _delay)
    {
        var waitFor = new WaitForSeconds(_delay);
        yield return waitFor;
        OnMissionChestOpened?.Invoke(this, rewardsRegistry);
        // Hiding the object also runs OnDisable, which unsubscribes from clicks.
        gameObject.SetActive(false);
    }

    public bool CanInstantiateChest(string _pathId)
    {
        var progress = GameFSM.gameData.progress.GetCampaignProgress("Default").GetPathProgress(_pathId);
        // Missing path progress counts as unclaimed, so the chest may still appear.
        var alreadyClaimed = progress != null && progress.IsChestClaimed(mapMission.mission.GetName());

        return !alreadyClaimed;
    }

    public void AppearAnimation()
    {
        gameObject.SetActive(true);
        var sequence = DOTween.Sequence();
        float animDuration = 0.5f;
        // Spins the chest one full turn while it scales up from zero, both over half a second.
        var rotationAnim = chest.transform.DORotate(chest.transform.rotation.eulerAngles + Vector3.up * 360, animDuration, RotateMode.FastBeyond360).SetEase(Ease.InExpo);

        var scaleAnim = chest.transform.DOScale(Vector3.zero, animDuration).From().SetEase(Ease.OutBounce);

        sequence.Append(rotationAnim);
        sequence.Join(scaleAnim);

        sequence.Play();
    }


    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;

        if (mapMission != null)
        {
            Gizmos.DrawLine(transform.position, mapMission.transform.position);
        }

    }


}
