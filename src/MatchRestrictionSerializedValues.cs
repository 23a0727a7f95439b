/*
 * Base for serializable match restrictions: subclasses set up and check the rule, and Refresh
 * raises OnRefresh for any subscribers.
 */
using System;
using UnityEngine;


[Serializable]
public abstract class MatchRestrictionSerializedValues
{
    public abstract void Initialize();
	public abstract bool IsMeetingRestriction();

    public delegate void RefreshHandler();
    public event RefreshHandler OnRefresh;

    public virtual void Refresh()
    {
        if (OnRefresh != null)
        {
            OnRefresh();
        }
    }
}
