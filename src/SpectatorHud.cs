/*
 * Heads-up display whose back button leaves the visited city through VisitCityManager and whose
 * gladiators button opens the fighters window for the gladiator residence. Both buttons hide
 * whenever a GFFWindow opens and reappear when one closes.
 */
using UnityEngine;

public partial class SpectatorHud : AbstractHud
{
  private static SpectatorHud instance;

  #region getters and setters
  public static SpectatorHud Instance
  {
      get
      {
          return instance;
      }
      private set
      {
          instance = value;
      }
  }
  #endregion
    


  protected override void Awake()
  {
    base.Awake();

    // Set after base.Awake, so Instance returns the SpectatorHud that awoke most recently.
    Instance = this;
  }

  void OnEnable()
  {
    goBackButton.OnClickEvent += OnGoBack;
    GFFWindow.OnWindowsOpen += GFFWindow_OnWindowsOpen;
    GFFWindow.OnWindowsClose += GFFWindow_OnWindowsClose;

    viewGladiatorsButton.OnClickEvent += ViewGladiatorsButton_OnClickEvent;
  }


  private void OnDisable()
  {
    viewGladiatorsButton.OnClickEvent -= ViewGladiatorsButton_OnClickEvent;
    GFFWindow.OnWindowsOpen -= GFFWindow_OnWindowsOpen;
    goBackButton.OnClickEvent -= OnGoBack;

    GFFWindow.OnWindowsClose -= GFFWindow_OnWindowsClose;
  }

  private void ViewGladiatorsButton_OnClickEvent(GameObject _source)
  {
    Building building = null;

    building = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);

    // If the residence is missing or at level zero, the click does nothing.
    if (building != null && building.GetLevel() > 0)
    {
      CityHud.Instance.userFightersWindow.Open(building, null, "Spectator hud");
    }
  }

  private void OnGoBack(GameObject _source)
  {
    VisitCityManager.instance.LeaveCity();
  }

  private void GFFWindow_OnWindowsClose()
  {
    goBackButton.gameObject.SetActive(true);
    viewGladiatorsButton.gameObject.SetActive(true);
  }

  private void GFFWindow_OnWindowsOpen()
  {
    goBackButton.gameObject.SetActive(false);
    viewGladiatorsButton.gameObject.SetActive(false);
  }
}
