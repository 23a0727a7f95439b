/*
 * Puts a sprite highlight under a fighter, tinted by side, and can spin it while selected.
 * RefreshIfNeeded retargets it only when the fighter changes, moving its LifeModule.OnKill
 * subscription so the highlight hides when its current fighter dies. Every refresh shows it again.
 * ToggleAnimation swaps to the selected colors and enables rotation in LateUpdate.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class FighterWorldHighlight : MonoBehaviour {
    public float animationSpeed;
    public bool animationToggle;
    public Color enemyColor;
    public Color enemyColorSelected;
    public AbstractFighter fighter;
    public Color playerColor;
    public Color playerColorSelected;
    public SpriteRenderer spriteRenderer;


	#region Public Functions
	[MethodImpl(MethodImplOptions.NoInlining)]
    public void RefreshIfNeeded(AbstractFighter _fighter)
	{
        Color color = (_fighter.IsPlayer) ? playerColor : enemyColor;
		RefreshIfNeeded (_fighter, color);
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RefreshIfNeeded(AbstractFighter _fighter, Color _color)
	{
        // Color and placement change only for a new fighter; the same fighter keeps its current
        // color even when a different _color is passed.
        if (SetFighterIfDifferent (_fighter))
        {
            ChangeColor(_color);
            Place(_fighter);
        }

        // Reactivates even a highlight that a kill hid earlier.
        Toggle(true);
	}
	#endregion Public Functions

	#region Private Functions
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool SetFighterIfDifferent (AbstractFighter _newFighter)
	{
		if (fighter == _newFighter) return false;
		// Unity's bool check is false for a destroyed fighter; unsubscribing stops the old
		// fighter's death from hiding the highlight for the new one.
		if (fighter) fighter.GetComponent<LifeModule> ().OnKill -= HandleOnKill;
		fighter = _newFighter;
		// _newFighter must be non-null and carry a LifeModule.
		fighter.GetComponent<LifeModule> ().OnKill += HandleOnKill;
		return true;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HandleOnKill (GameObject _who)
	{
		gameObject.SetActive (false);
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
	void OnDestroy ()
	{
		if (fighter)
			fighter.GetComponent<LifeModule>().OnKill -= HandleOnKill;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DestroyHighligh()
	{
        Object.Destroy(gameObject);
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ChangeColor (Color _newColor)
	{
		spriteRenderer.color = _newColor;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Color GetColor ()
	{
		return spriteRenderer.color;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Place (AbstractFighter _fighter)
	{
		// Reparenting keeps the world position, so the local position is zeroed to center it on
		// the fighter and make it follow.
		transform.parent = _fighter.MyTransform;
		transform.localPosition = new Vector3 (0f, 0f, 0f);
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ToggleAnimation (bool _toggle)
	{
		animationToggle = _toggle;

		Color col = Color.clear;

		if (_toggle) {
            // Reads fighter, so a fighter must already be set through RefreshIfNeeded.
            col = (fighter.IsPlayer) ? playerColorSelected : enemyColorSelected;
		} else {
            col = (fighter.IsPlayer) ? playerColor : enemyColor;

		}

		ChangeColor (col);
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Toggle (bool _toggle)
    {
        gameObject.SetActive (_toggle);
	}
	#endregion Private Functions

	#region Update Functions
    [MethodImpl(MethodImplOptions.NoInlining)]
    void LateUpdate ()
	{
		//Animate
		if (animationToggle) {
			// Rotate uses degrees about local z; animationSpeed 90 turns it a quarter turn per
			// second.
			transform.Rotate (Vector3.forward * Time.deltaTime * animationSpeed);
		}
	}
	#endregion Update Functions

}
