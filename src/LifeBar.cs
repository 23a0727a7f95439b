using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Life bar that follows a fighter and shows its remaining life.
/// </summary>
public class LifeBar:MonoBehaviour {

	[SerializeField] private Color playerBackgroundColor;
	[SerializeField] private Color playerFillColor;
	[SerializeField] private Color enemyBackgroundColor;
	[SerializeField] private Color enemyFillColor;
	[SerializeField] private Slider background;
	[SerializeField] private Image fill;
	[SerializeField] private Image exampleCondition;
	[SerializeField] private Slider slider;
    [SerializeField] private Slider maxLifeClampedBackground;
    [SerializeField] private Transform maxLifeSeparator;
	private CanvasGroup canvasGroup;
	private Vector3 anchorOffset;
    
	public AbstractFighter Fighter { get; private set; }

	/// <summary>
	/// Unity callback.
	/// </summary>
	private void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		// The example condition is hidden at start and never shown again by this class.
		exampleCondition.gameObject.SetActive(false);
	}

	/// <summary>
	/// Initializes the specified values linked to a fighter.
	/// </summary>
	/// <param name="_fighter">Fighter.</param>
	public void Initialize(AbstractFighter _fighter)
	{
		this.Fighter = _fighter;

		// The life subscription is never removed by this class, so the handler stays attached
		// after the bar is disabled.
		Fighter.MyLifeModule.OnLifeChange += HandleOnLifeChange;
		FighterFloatingWidget tmpFighterFloatingWidget = gameObject.AddComponent<FighterFloatingWidget>();
		// anchorOffset is never assigned here, so the widget gets a zero offset.
		tmpFighterFloatingWidget.Init(_fighter, anchorOffset);
		UpdateLife (Fighter.MyLifeModule.GetPercentage());

        SetupMaxLife();
        
        CombatManager.Instance.OnShowingResults += HandleOnGameFinishes;
        if (_fighter.IsPlayer)
		{
			fill.color = playerFillColor;
			background.image.color = playerBackgroundColor;
		}
		else
		{
			fill.color = enemyFillColor;
			background.image.color = enemyBackgroundColor;
		}
	}

	/// <summary>
	/// Unity callback
	/// Clears any subscription
	/// </summary>
	private void OnDisable()
	{
		// The manager may already be destroyed when the scene unloads, so it is checked before
		// unsubscribing.
		if (CombatManager.Instance != null)
		{
			CombatManager.Instance.OnShowingResults -= HandleOnGameFinishes;
		}
	}

	/// <summary>
	/// Handles the on life change.
	/// </summary>
	/// <param name="_who">Who.</param>
	/// <param name="_currentLife">Current life.</param>
	/// <param name="_previous">Previous.</param>
	/// <param name="_percentage">Percentage.</param>
	private void HandleOnLifeChange(LifeModule _who, float _currentLife, float _previous, float _percentage)
	{
		UpdateLife(_percentage);
		// Zero or negative life hides the bar.
		if (_currentLife <= 0)
		{
			// Unsubscribed here because the object is deactivated next; OnDisable also
			// unsubscribes, so the removal runs twice and the second has no effect.
			CombatManager.Instance.OnShowingResults -= HandleOnGameFinishes;
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Handles the match completion so that anyone but the winning fighter dissapears.
	/// </summary>
	/// <param name="_matchResult">Match result.</param>
	/// <param name="_time">Time.</param>
	private void HandleOnGameFinishes(MatchResult _matchResult, float _time)
	{
		if (!_matchResult.IAmTheWinner())
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Updates the life.
	/// </summary>
	/// <param name="_progress">Progress.</param>
	private void UpdateLife(float _progress)
	{
		slider.value = _progress;
	}

	/// <summary>
	/// Set the alpha of the group to the specified _opacity.
	/// </summary>
	/// <param name="_opacity">Opacity.</param>
	public void SetOpacity(float _opacity)
	{
		canvasGroup.alpha = _opacity;
	}
    
    /// <summary>
    /// Shows the clamped part of the bar when the fighter's max life is clamped.
    /// </summary>
    private void SetupMaxLife()
    {
        // Background slider spans only the reachable share of max life; any value below 1 means
        // part of the bar is unreachable.
        background.value = Fighter.MyLifeModule.GetMaxLifeClamp();

        if (background.value < 1f)
        {
            maxLifeSeparator.gameObject.SetActive(true);
            // Reparented to this bar's own transform so the separator is positioned relative to
            // the bar rather than its original parent.
            maxLifeSeparator.transform.SetParent(transform);
            maxLifeClampedBackground.gameObject.SetActive(true);

            // The clamped segment fills the remainder of the bar, e.g. a clamp of 0.75 leaves 0.25
            // shown as clamped.
            maxLifeClampedBackground.value = 1f - background.value;
        }
        else
        {
            maxLifeSeparator.gameObject.SetActive(false);
            maxLifeClampedBackground.gameObject.SetActive(false);
        }
    }
}
