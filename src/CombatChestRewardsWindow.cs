/*
 * Shows end-of-match chest rewards by sliding an upper and a lower panel into place and filling a
 * reward list from the match result as the lower panel starts to move. The reward list is created
 * once from a prefab and kept hidden until then. The claim button claims the rewards and closes
 * the window, and every close exits combat with MATCH_ENDED.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class CombatChestRewardsWindow : GFFWindow
{
    public ChestRewardsWindow chestRewardsWindowInstance;
    public ChestRewardsWindow chestRewardsWindowPrefab;
    public RebornButton claimBtn;
    public RectTransform lowerTr;
    public Transform rewardsWindowAnchor;
    public RectTransform upperTr;

    protected override void Awake()
    {
        base.Awake();

        // Passing false to SetParent keeps the instance's own local layout under the anchor. Its
        // claim buttons are turned off because claimBtn in this window does the claiming.
        chestRewardsWindowInstance = Instantiate(chestRewardsWindowPrefab);
        chestRewardsWindowInstance.transform.SetParent(rewardsWindowAnchor, false);
        chestRewardsWindowInstance.gameObject.SetActive(false);
        chestRewardsWindowInstance.showClaimButtons = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // The handler is added here and removed in OnDisable, so a window that is re-enabled holds
        // only one handler.
        claimBtn.OnClickEvent += OnClaimTouch;
    }



protected override void OnDisable()
    {
        base.OnDisable();

        claimBtn.OnClickEvent -= OnClaimTouch;
    }

    public void Open(MatchResult _result)
    {
        base.Open();

        Vector3 rewardTargetPos = upperTr.localPosition;
        Vector3 remoteRewardTargetPos = lowerTr.localPosition;

        // Each panel is moved off by its own height, the lower one down and the upper one up, and
        // then tweened back to its saved position over 0.5 seconds. For example, a lower panel 300
        // units high starts 300 units below its target.
        lowerTr.localPosition -= new Vector3(0.0f, lowerTr.rect.height, 0.0f);
        lowerTr.gameObject.SetActive(false);

        upperTr.localPosition += new Vector3(0.0f, upperTr.rect.height, 0.0f);

        float delay= 0.5f;
        upperTr.DOLocalMove(rewardTargetPos, delay)
            .SetEase(Ease.InOutQuad);
        lowerTr.DOLocalMove(remoteRewardTargetPos, delay)
            .SetEase(Ease.InOutQuad)
            .OnStart(delegate
        {
                RewardsRegistry rewardsRegistry = _result.GetLoadedRandomRewards();
                chestRewardsWindowInstance.OpenAndShowAll(rewardsRegistry, GetType().ToString());

            lowerTr.gameObject.SetActive(true);
        });
        
    }

    public override void Close(bool _withAnimation)
    {
        base.Close(_withAnimation);
        CombatManager.Instance.Exit(CombatManager.EXIT_REASON.MATCH_ENDED);
    }

    private void OnClaimTouch(GameObject _source)
    {
        chestRewardsWindowInstance.TryToClaim(false);

        Close(false);
    }
}
