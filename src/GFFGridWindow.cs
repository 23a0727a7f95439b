/*
 * A base for windows with category tab buttons and a grid that LoadGrid fills and CleanGrid clears
 * for the chosen category. Clicking a tab tints it, makes it non-interactable, and reloads the
 * grid. lastButtonIndex remembers the current tab so ReloadGrid can rebuild the same category.
 * Windows without tabs pass the category straight to LoadGrid.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public abstract partial class GFFGridWindow : GFFWindow
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void Awake()
	{
		base.Awake();
		if (buttons.Length <= 0)
		{
			return;
		}
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].OnClickEvent += ButtonClickedHandler;
			buttons[i].GetComponent<Image>().color = Color.white;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Open()
	{
		base.Open();
		if (buttons.Length > 0)
		{
			// With tabs, opening goes through the click handler, so the highlight and the grid
			// load together.
			ButtonClickedHandler(GetButton(0).gameObject);
			return;
		}
		LoadGrid(0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Open(int _category)
	{
		base.Open();
		if (buttons.Length > 0)
		{
			ButtonClickedHandler(GetButton(_category).gameObject);
			return;
		}
		LoadGrid(_category);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		// The grid is cleared after the base close, so reopening starts from an empty grid.
		CleanGrid();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ButtonClickedHandler(GameObject _gameObject)
	{
		// If the object is not one of the buttons, the index ends up equal to buttons.Length.
		lastButtonIndex = GetButtonIndex(_gameObject);
		if (activeButton != null)
		{
			// The previous tab is restored before the new one is chosen, so only one tab is
			// highlighted at a time.
			activeButton.GetComponent<Image>().color = Color.white;
			activeButton.interactable = true;
		}
		activeButton = GetButton(lastButtonIndex);
		CleanGrid();
		LoadGrid(lastButtonIndex);
		activeButton.GetComponent<Image>().color = colorForSelectedButtons;
		// A selected tab cannot be clicked again, so it won't reload its own grid.
		activeButton.interactable = false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetButtonIndex(GameObject _gameObject)
	{
		int index = 0;
		RebornButton clickedButton = _gameObject.GetComponent<RebornButton>();
		RebornButton[] array = buttons;
		foreach (RebornButton button in array)
		{
			if (button == clickedButton)
			{
				break;
			}
			index++;
		}
		return index;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public RebornButton GetButton(int _index)
	{
		return buttons[_index];
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ReloadGrid()
	{
		CleanGrid();
		LoadGrid(lastButtonIndex);
	}
}
