/*
 * Keeps a ground marker under a fighter and switches which of its sprites is visible to show the
 * default, selectable, selected, negative and area states. Three side palettes hold the sprites
 * and a base colour. SetScheme makes one of them currentVars, and every display method acts on
 * that palette, so Initialize or SetScheme has to run first. Initialize also creates a life bar
 * under the combat HUD once per marker and subscribes to the combat manager's results event, which
 * hides the marker. Opacity changes go to both the palette and the life bar.
 */
using UnityEngine;

public class FighterWorldMarker : MonoBehaviour {

  [System.Serializable]
  public class VarsForFighterSide {
    public Color color;
    public SpriteRenderer defaultMarker;
    public SpriteRenderer canBeSelectedMarker;
    public SpriteRenderer selectedMarker;
    public SpriteRenderer area;
    public SpriteRenderer negativeMarker;
    public SpriteRenderer aurea;
    public ParticleSystem particles;

    public void SetColor()
    {
      SetColor(color);
    }

    public void SetColor(Color _color)
    { 
      defaultMarker.color = _color;
      selectedMarker.color = _color;
      canBeSelectedMarker.color = _color;
      area.color = _color;
      aurea.material.color = _color;
      negativeMarker.color = _color;

      var mainModule = particles.main;
      mainModule.startColor = _color;
    }

    public void SetOpacity(float _newOpacity)
    {
      // Starts from the stored base colour, so a new alpha replaces the previous one instead of
      // compounding it, and the base colour keeps its own alpha.
      var lColor = this.color;
      lColor.a = _newOpacity;
      SetColor(lColor);
    }
  }

  public FighterWorldMarker.VarsForFighterSide friendlyVars;
  public FighterWorldMarker.VarsForFighterSide enemyVars;
  public FighterWorldMarker.VarsForFighterSide neutralVars;

  public LifeBar lifeBar;
  /// <summary>
  /// After the first Initialize with a fighter, lifeBar points to the clone and this flag stops
  /// later calls from cloning it again.
  /// </summary>
  private bool lifeBarInstantiated = false;

  public enum ColorScheme { Friend, Enemy, Neutral, Disabled, NoChange };

  private FighterWorldMarker.VarsForFighterSide currentVars;
  private AbstractFighter fighter;

  [SerializeField] Color disabledColor = new Color(1, 1, 1, 0.3f);

  [SerializeField] private float yOffset = 0.25f;
  [SerializeField] private float defaultRadius = 0.6f;
  public readonly float minOpacityForlifeBar = 0.2f;

  /// <summary>
  /// Set by CanBeSelectedMarker and cleared by ToggleOff, so repeated CanBeSelectedMarker calls do
  /// nothing and SelectedMarker can add its sprites on top of the selectable ones.
  /// </summary>
  private bool alreadySelected = false;

  [SerializeField] private AudioSource canBeSelectAudio;
  private AudioSource doingSelectAudio = null;

  /// <summary>
  /// Area sprite scale, indexed by the whole-number part of the requested area; the last entry
  /// covers anything larger.
  /// </summary>
  private static float[] AREA_SIZES_TABLE = {0, 2.3f, 3.844498f, 5.398864f, 6.960582f, 8.532038f, 9.97f };
  [SerializeField] private bool m_customManagement = false;
  [SerializeField] private bool m_defaultMarkerDisabled = false;

  public void Initialize(NewCombatHud _newCombatHud, FighterWorldMarker.ColorScheme _scheme, AbstractFighter _fighter = null) {
    fighter = _fighter;

    // A dead fighter gets no subscription and no life bar; the marker is just hidden.
    if (fighter != null && fighter.IsDead())
    {
      gameObject.SetActive(false);
      return;
    }

    // Removing the handler before adding it keeps repeated Initialize calls from subscribing
    // twice.
    CombatManager.Instance.OnShowingResults -= HandleOnGameFinishes;
    CombatManager.Instance.OnShowingResults += HandleOnGameFinishes;

    if (fighter != null && !lifeBarInstantiated)
    {
      lifeBar = Instantiate(lifeBar);
      lifeBar.transform.SetParent(_newCombatHud.transform, false);
      // First sibling puts the bar behind the other HUD children.
      lifeBar.transform.SetAsFirstSibling();
      lifeBar.gameObject.SetActive(true);
      lifeBar.Initialize(_fighter);
      lifeBarInstantiated = true;
    }
    else
    {
      // Reached with no fighter or an existing bar; ToggleLifeBar does nothing without a fighter.
      ToggleLifeBar(true);
    }

    SetScheme(_scheme);
    DefaultMarker(0.5f);
  }

  private void OnDisable()
  {
    if (CombatManager.Instance != null)
      CombatManager.Instance.OnShowingResults -= HandleOnGameFinishes;

    if (fighter != null && lifeBar != null)
      lifeBar.gameObject.SetActive(false);
  }

  private void HandleOnGameFinishes(MatchResult _matchResult, float _animationTime)
  {
    // Deactivating runs OnDisable, which removes the handler again; removing one that is absent
    // has no effect.
    CombatManager.Instance.OnShowingResults -= HandleOnGameFinishes;
    gameObject.SetActive(false);
  }

  public void SetScheme(FighterWorldMarker.ColorScheme _scheme)
  {
    // Disabled keeps the current palette and only recolours it, so a side scheme must have been
    // set before.
    if (_scheme == FighterWorldMarker.ColorScheme.Disabled)
    {
      currentVars.SetColor(disabledColor);
    }
    else
    {
      currentVars = GetVarsForScheme(_scheme);
      currentVars.SetColor();
    }
  }

  private FighterWorldMarker.VarsForFighterSide GetVarsForScheme(FighterWorldMarker.ColorScheme _scheme)
  {
    FighterWorldMarker.VarsForFighterSide lVars;
    switch (_scheme)
    {
      case FighterWorldMarker.ColorScheme.Friend:
        lVars = friendlyVars;
        break;

      case FighterWorldMarker.ColorScheme.Enemy:
        lVars = enemyVars;
        break;

      case FighterWorldMarker.ColorScheme.Neutral:
        lVars = neutralVars;
        break;

      case FighterWorldMarker.ColorScheme.NoChange:
        lVars = currentVars;
        break;

      // Disabled and unknown values give no palette.
      default:
      case FighterWorldMarker.ColorScheme.Disabled:
        lVars = null;
        break;
    }

    return lVars;
  }

  public void DefaultMarker(float _opacity = 1)
  {
    SetOpacity(_opacity);

    // Hides every sprite of the palette before showing the default one.
    ToggleOff();

    if (m_defaultMarkerDisabled)
      return;

    currentVars.defaultMarker.gameObject.SetActive(true);
  }

  public void ToggleDefaultMarker(bool toggle)
  {
    // The flag persists, so later DefaultMarker calls keep the sprite hidden and GetRadius returns
    // 0.
    m_defaultMarkerDisabled = !toggle;
    currentVars.defaultMarker.gameObject.SetActive(toggle);
  }

  public void CanBeSelectedMarker(float _area)
  {
    CanBeSelectedMarker();

    // Example: an area of 2.7 shows the area sprite at scale 3.844498 (index 2).
    if (_area > 0)
    {
      currentVars.area.gameObject.SetActive(true);
      ChangeScale(_area);
    }
  }

  public void CanBeSelectedMarker()
  {
    if (!alreadySelected)
    {
      DefaultMarker();

      currentVars.canBeSelectedMarker.gameObject.SetActive(true);
      currentVars.particles.gameObject.SetActive(true);
      alreadySelected = true;
    }
  }

  public void SelectedMarker(int _area = 0)
  {
    SetOpacity(1);

    // Only hides the others when not already selectable, so the selectable marker and particles
    // stay under the selected one.
    if (!alreadySelected)
      ToggleOff();

    currentVars.selectedMarker.gameObject.SetActive(true);
    currentVars.aurea.gameObject.SetActive(true);

    if (_area > 0)
    {
      currentVars.area.gameObject.SetActive(true);
      ChangeScale(_area);
    }
  }

  public void NegativeMarker()
  {
    DefaultMarker(0.5f);

    currentVars.negativeMarker.gameObject.SetActive(true);
  }

  public void SetArea(float _meters, FighterWorldMarker.ColorScheme _color = FighterWorldMarker.ColorScheme.NoChange)
  {
    // Shows the default marker at full opacity before adding the area sprite; the palette ends at
    // half opacity.
    DefaultMarker(1);
    currentVars.area.gameObject.SetActive(true);
    ChangeScale(_meters);

    Color lColor = GetVarsForScheme(_color).color;
    currentVars.area.color = lColor;
    SetOpacity(0.5f);
  }

  public void ToggleOff()
  {
    // Cleared before the palette check so the flag resets even when no scheme was ever set.
    alreadySelected = false;

    if (currentVars == null)
      return;

    currentVars.defaultMarker.gameObject.SetActive(false);
    currentVars.selectedMarker.gameObject.SetActive(false);
    currentVars.canBeSelectedMarker.gameObject.SetActive(false);
    currentVars.area.gameObject.SetActive(false);
    currentVars.aurea.gameObject.SetActive(false);
    currentVars.negativeMarker.gameObject.SetActive(false);

    // Particles are optional here, unlike the sprites.
    if (currentVars.particles != null)
      currentVars.particles.gameObject.SetActive(false);
  }

  public void ToggleLifeBar(bool _toggle)
  {
    if (lifeBarInstantiated && fighter != null)
    {
      lifeBar.gameObject.SetActive(_toggle);
    }
  }

  public void ForceUpdate()
  {
    if (fighter != null)
    {
      UpdatePosition(fighter.MyTransform.position);
    }
  }

  void LateUpdate()
  {
    // Runs after every Update, so the marker uses the fighter's position after that frame's
    // movement.
    ForceUpdate();
  }

  public void UpdatePosition(Vector3 _newPosition)
  {
    // With the default offset, a fighter at y 0 gives a marker at y 0.25.
    _newPosition.y += yOffset;
    transform.position = _newPosition;
  }

  public Color GetCurrentColor()
  {
    // Reads the default sprite, so the result carries the current alpha or the disabled tint.
    return currentVars.defaultMarker.color;
  }

  public float GetRadius()
  {
    if (m_defaultMarkerDisabled)
    {
      return 0;
    }

    float lRadius = 0;

    // Default marker first, then selected; with neither visible the radius is 0. Example: scale
    // 1.5 gives 1.5 × 0.6 = 0.9.
    if (currentVars.defaultMarker.gameObject.activeSelf)
    {
      lRadius = currentVars.defaultMarker.transform.localScale.x * defaultRadius;
    }
    else if (currentVars.selectedMarker.gameObject.activeSelf)
    {
      lRadius = currentVars.selectedMarker.transform.localScale.x * defaultRadius;
    }

    return lRadius;
  }

  public void SetOpacity(float _opacity)
  {
    currentVars.SetOpacity(_opacity);

    if (fighter != null)
    {
      // The upper bound is the value itself, so only values below the minimum change: 0.1 becomes
      // 0.2, while 0.5 stays 0.5.
      float lClampOpacity = Mathf.Clamp(_opacity, minOpacityForlifeBar, _opacity);
      lifeBar.SetOpacity(lClampOpacity);
    }
  }

  private void ChangeScale(float _scale)
  {
    // Drops the fraction: 3.9 gives index 3 and scale 5.398864, and 6 or more gives 9.97.
    int lCompleteSquares = (int)_scale;

    if (lCompleteSquares >= AREA_SIZES_TABLE.Length)
    {
      lCompleteSquares = AREA_SIZES_TABLE.Length - 1;
    }

    float lSize = AREA_SIZES_TABLE[lCompleteSquares];

    currentVars.area.transform.localScale = Vector3.one * lSize;
  }

  /// <summary>
  /// Only stored here and returned by HasCustommanagement.
  /// </summary>
  public void SetCustomManagement()
  {
    m_customManagement = true;
  }

  public bool HasCustommanagement()
  {
    return m_customManagement;
  }
}
