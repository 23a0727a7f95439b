using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// GFFTabWindow is a can be contain a lot of child subwindows. Only one active window for one time.
/// GFFTabWindow is perfect to use when you have a tabbed UI, where each tab refers to a separate unique window with it's content.
/// This class is already contain all stuff for interact with subwindows, what provide the tabbed logic for your ui window.
/// </summary>
public partial class GFFTabWindow : GFFWindow 
{
    protected override void Awake()
    {
        base.Awake();
        // Contained windows previously should be somwhere inactive in the scene, after that will be allocated in windows variable.
        for (int i = 0; i < windows.Length; i++)
        {
            // Each slot is overwritten with its own clone, so from here on the array holds the
            // instances and not the originals.
            windows[i] = Instantiate(windows[i]);
            windows[i].SetparentWindow(this);

            // Clones start hidden; only ButtonClickedHandler shows one.
            windows[i].gameObject.SetActive(false);
        }
        // We pass click event from all buttons to one handler, because all buttons for tabbed window makes the same. Distribution will depend on the button index.
        for (int i = 0; i < buttons.Length; i++)
        {
            // All buttons share one handler, which looks up the clicked button's position to
            // choose the window with the same index.
            buttons[i].OnClickEvent += ButtonClickedHandler;
            buttons[i].GetComponent<Image>().color = Color.white;
        }
    }

    public override void Open()
    {
        base.Open();
        // For tabbed windows it's standart when opening always click first tab (button with index 0).
        ButtonClickedHandler(GetButton(0).gameObject);
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        // When closing the tabbed window it also must close his active window
        activeWindow.Close(_withAnimation);
    }

    public void ButtonClickedHandler(GameObject _gameObject)
    {
        // If the object is not one of the buttons, the loop runs to the end and the result equals
        // buttons.Length.
        int buttonIndex = GetButtonIndex(_gameObject);
        GFFContainedWindow windowForOpening = GetWindow(buttonIndex);
        // If tab is opens for the first time this expression will be always false
        if (activeWindow != null) activeWindow.Close(false);
        // Reset visual styling of active button, when switching to another button
        if (activeButton != null)
        {
            activeButton.GetComponent<Image>().color = Color.white;
            activeButton.interactable = true;
        }
        // After closing all necessary stuff, allocate new active window/button and show active window, also style active button 
        activeWindow = windowForOpening;
        activeButton = GetButton(buttonIndex);

        // Open runs only after activeWindow and activeButton are reassigned, so the next switch
        // closes this window and resets this button.
        activeWindow.Open();
        activeButton.GetComponent<Image>().color = colorForSelectedButtons;
        // A disabled selected button cannot be clicked again, so the open tab is never reopened on
        // top of itself.
        activeButton.interactable = false;
    }

    public int GetButtonIndex(GameObject _gameObject)
    {
        int index = 0;
        RebornButton rebornButton = _gameObject.GetComponent<RebornButton>();
        RebornButton[] allButtons = buttons;

        for (int i = 0; i < allButtons.Length; i++)
        {
            RebornButton tempButton = allButtons[i];
            if (tempButton == rebornButton) break;
            index++;
        }
        return index;
    }


    public RebornButton GetButton(int _index)
    {
        return buttons[_index];
    }

    public GFFContainedWindow GetWindow(int _index)
    {
        return windows[_index];
    }
}

// The reward for unlocking one HqUpgrade antenna. 
// Light version of the GFFRewardUnlockBuilding / building.RewardUI
public partial class GFFUnlockHqBuilding : MonoBehaviour
{
   public void Initialize(Building _building, int _quantity, bool _isNew)
   {
      icon.sprite = _building.GetIconBuilding();

      if (_isNew)
      {
         infoLabel.text = RebornLocalization.Get("_NEW");
         // ArabicFix runs after the text is assigned, because it works on the current label text.
         infoLabel.ArabicFix();
      }else
      {
         // A quantity of 3 shows "+3"; zero shows "+0".
         infoLabel.text = "+" + _quantity.ToString();
      }
         
   }
}
