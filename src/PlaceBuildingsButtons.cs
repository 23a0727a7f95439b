/*
 * Confirm and cancel buttons floating under a building while it is being placed. Setup binds the
 * callbacks and opens the panel once until Close runs. OK runs its action and then any one-shot
 * secondary action. Cancel runs its action and discards the secondary one. Both then close, which
 * unbinds the handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PlaceBuildingsButtons : GFFUIFloat
{
	protected override void Awake()
	{
		base.Awake();
		
		myRectTransform = GetComponent<RectTransform>();
		gameObject.SetActive(false);
	}
	
	public void Setup(Building _target, global::System.Action _okAction, global::System.Action _noAction)
    {
        // While open, further Setup calls are ignored, so handlers are never bound twice.
        if(opened)
            return;
        
        opened = true;
        myBuilding = _target;
		
		// The building's own offset positions the panel below it.
		offset3D = _target.selectedButtonsBottomOffset;
		
        Open(_target.transform);
        
		okAction = _okAction;
        noAction = _noAction;
		
		noButton.OnClickEvent += NoButton;
        
		// Without an OK action, only cancel is shown and OKButton is never bound.
		if(okAction != null)
        {
            okButton.gameObject.SetActive(true);
            okButton.OnClickEvent += OKButton;
        }
        else
        {
            okButton.gameObject.SetActive(false);
        }
    }
    
    public void SetupSecondaryAction(System.Action action)
    {
        // The secondary action lasts only until the next OK or cancel, which clears it.
        m_secondaryAction = action;
    }
	
	public override void Open(Transform _target)
	{
		base.Open(_target);
		
		GFFUIFloat.NextClick = Time.unscaledTime + 0.25f;
	}
	
	public override void Close()
	{
		GFFUIFloat.NextClick = Time.unscaledTime + 0.25f;
		
		// The shared click delay is applied on every Close, but unbinding happens only for an open
		// panel.
		if(opened)
		{
			opened = false;
			gameObject.SetActive(false);
			
			okButton.OnClickEvent -= OKButton;
			noButton.OnClickEvent -= NoButton;
		}
	}
	
	public void OKButton(GameObject _source)
	{
        okAction();
        
        if(m_secondaryAction != null)
        {
            m_secondaryAction();
            m_secondaryAction = null;
        }
        
        Close();
    }
    
    public void NoButton(GameObject _source)
    {
        noAction();
        
        m_secondaryAction = null;
        
        Close();
    }
}
