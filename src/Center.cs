using UnityEngine;

/// <summary>
/// Scene object that keeps the transforms the fighters are grouped under (the player's leader,
/// the allies and the defenders) and the screen-centre helper that frames the battle intro.
/// </summary>
public class Center : MonoBehaviour
{
    public static Center Instance { get; private set; }

    public ScreenCenterController ScreenCenter { get; private set; }

    public Transform LeaderTransform { get; private set; }
    public Transform AllyFightersTransform { get; private set; }
    public Transform DefenderFightersTransform { get; private set; }

    private void Awake()
    {
        Instance = this;
        ScreenCenter = GetComponent<ScreenCenterController>();
        if (ScreenCenter == null)
        {
            ScreenCenter = gameObject.AddComponent<ScreenCenterController>();
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetLeaderTransform(Transform _leader)
    {
        LeaderTransform = _leader;
    }

    public void SetAllyFightersTransform(Transform _allies)
    {
        AllyFightersTransform = _allies;
    }

    public void SetDefenderFightersTransform(Transform _defenders)
    {
        DefenderFightersTransform = _defenders;
    }
}
