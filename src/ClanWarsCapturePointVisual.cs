/*
 * Keeps one capture point's map visual in step with its data. RefreshVisual stores the point and
 * map, subscribes to the point's state changes and to the manager's order events, caches the
 * owner, and then sets colour, flags, target marker and attack marker. A state change runs
 * RefreshVisual again and refreshes every path. An order for the matching combat index turns on
 * the target marker. While the point is on cooldown, Update polls server time and re-checks attack
 * status once. Clicks on an attached RebornButton are passed on to a static event.
 */
using UnityEngine;
using System;

[Serializable]
public partial class ClanWarsCapturePointVisual : ClanWarsCapturePointVisualBase
{
    public delegate void OnClanWarsCapturePointClicked(ClanWarsCapturePoint _capturePoint);
    /// <summary>
    /// Static, so a single subscription hears clicks from every capture point visual, and each call
    /// carries the clicked point.
    /// </summary>
    public static event OnClanWarsCapturePointClicked OnVisualCapturePointClicked;

    public void Update()
    {
        // checkCooldown is set only by RefreshVisual when the next attack is still in the future.
        // The comparison is strict, so a cooldown ending exactly now waits one more frame.
        if (checkCooldown == true && capturePoint.PlayerNextAttack < TimeManager.Instance.GetServerTime())
        {
            SetCanAttackStatus();
            checkCooldown = false;
        }
    }

    public void Awake()
    {
        btn = GetComponent<RebornButton>();
        if (btn != null)
        {
            btn.OnClickEvent += HandleOnClickEvent;
        }
    }
    public void OnDestroy()
    {
        // Awake may find no RebornButton and RefreshVisual may never run, so btn or capturePoint
        // can be null here.
        if (btn != null)
        {
            btn.OnClickEvent -= HandleOnClickEvent;
        }
        if (capturePoint != null)
        {
            capturePoint.OnStateChange -= OnCapturePointStateChanged;
        }
        if (ClanWarsManager.Instance != null)
        {
            ClanWarsManager.Instance.OnOrderReceive -= OnClanWarsOrderReceive;
        }
    }

    public override void RefreshVisual(ClanWarsCapturePoint _capturePoint, ClanWarsMap _map)
    {
        map = _map;

        capturePoint = _capturePoint;
        // Removing before adding keeps the handler from stacking, because RefreshVisual runs again
        // on every state change. Removing a handler that is not attached does nothing.
        capturePoint.OnStateChange -= OnCapturePointStateChanged;
        capturePoint.OnStateChange += OnCapturePointStateChanged;

        // Unlike OnDestroy, this assumes ClanWarsManager.Instance exists.
        ClanWarsManager.Instance.OnOrderReceive -= OnClanWarsOrderReceive;
        ClanWarsManager.Instance.OnOrderReceive += OnClanWarsOrderReceive;

        // Cached before SetAppereance because its colour switch reads the field and not the point.
        owner = capturePoint.MyTeamOptions.owner;

        SetAppereance();

        if (capturePoint.PlayerNextAttack > TimeManager.Instance.GetServerTime())
        {
            checkCooldown = true;
        }
    }

    void SetAppereance()
    {
        //Setting Visual defaults
        bool toggle = ClanWarsManager.Instance.HasOrdersInThisCapturePoint(capturePoint.MyTeamOptions.combatIndex);
        activeModel.SetAsTeamTarget(toggle);

        // An owner value outside these three cases leaves the previous colour in place.
        switch (owner)
        {
            case CapturePointOwner.MYTEAM:
                activeModel.SetVisualColors(myClanColor);
                break;
            case CapturePointOwner.ENEMY:
                activeModel.SetVisualColors(enemyColor);
                break;
            case CapturePointOwner.NONE:
                activeModel.SetVisualColors(neutralColor);
                break;
        }

        SetOwner(owner);
        SetCanAttackStatus();
    }

    void SetOwner(CapturePointOwner _owner)
    {
        owner = _owner;

        switch (owner)
        {
            case CapturePointOwner.MYTEAM:
                myFlag.enabled = true;
                enemyFlag.enabled = false;
                break;
            case CapturePointOwner.ENEMY:
                myFlag.enabled = false;
                enemyFlag.enabled = true;
                break;
            case CapturePointOwner.NONE:
                myFlag.enabled = false;
                enemyFlag.enabled = false;
                break;
        }
    }
    void SetCanAttackStatus()
    {
        if (capturePoint.CanCombat())
        {
            activeModel.CanBeAttacked(true);
        }
        else
        {
            activeModel.CanBeAttacked(false);
        }
    }
    public void OnCapturePointStateChanged(ClanWarsCapturePoint _capturePoint)
    {
        // The event supplies only the point, so the stored map is reused.
        RefreshVisual(_capturePoint, map);

        for (int i = 0; i < paths.Length; i++)
        {
            paths[i].Refresh();
        }
    }

    void HandleOnClickEvent(GameObject _source)
    {
        if (OnVisualCapturePointClicked != null)
        {
            OnVisualCapturePointClicked(capturePoint);
        }
    }

    void OnClanWarsOrderReceive(int _index)
    {
        // This only ever turns the marker on. It is turned off only when SetAppereance runs again
        // and the manager reports no orders.
        if (_index == capturePoint.MyTeamOptions.combatIndex && activeModel != null)
        {
            activeModel.SetAsTeamTarget(true);
        }
    }
}
