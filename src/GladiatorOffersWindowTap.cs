/*
 * Turns a button click into an OnTapClicked event carrying this tab's configured window state, and
 * switches between the tab's on and off visuals.
 */
using UnityEngine;

public partial class GladiatorOffersWindowTap : MonoBehaviour
{
    public delegate void TapClicked(GladiatorOffersShopWindows.WindowStates _state);
    public event TapClicked OnTapClicked;

    //---------------------------------------------------------------
    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled tab from raising
        // clicks; removing a new delegate works because delegates for the same method and target
        // compare equal.
        m_button.OnClickEvent += new RebornButton.SourceDelegate(OnClick);
    }


    //---------------------------------------------------------------
    private void OnDisable()
    {
        m_button.OnClickEvent -= new RebornButton.SourceDelegate(OnClick);
    }


    //---------------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnClick(GameObject source)
    {
        // With no listeners attached, the click is ignored.
        if (OnTapClicked != null)
        {
            OnTapClicked(m_stateToInvoke);
        }
    }

    //---------------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public GladiatorOffersShopWindows.WindowStates GetStateToInvoke()
    {
        return m_stateToInvoke;
    }

    //---------------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ToggleTap(bool toggle)
    {
        // Exactly one of the two visuals stays active: true shows the on object, false shows the
        // off object.
        m_tapOff.SetActive(!toggle);
        m_tapOn.SetActive(toggle);
    }
}
