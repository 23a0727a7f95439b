/*
 * Marks one calendar day cell with the single-player events or shop offers whose date ranges cover
 * that day. A day with a match is coloured and labelled; a day with none has its Image disabled.
 * Each match is added to a selection list, which OpenEventInfo and OpenEventOfferInfo pass to
 * subscribers of the static events. Only the date parts are compared, and both ends of each range
 * count as inside it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class EventCalendarEventComponent : MonoBehaviour 
{
	/// <summary>
	/// These events are static, so one subscriber hears presses from every cell.
	/// </summary>
	public static event Action<List<SerializableSinglePlayerEvent>> OnEventPressed;
	public static event Action<List<OnlineOfferDefinition>> OnEventOfferPressed;
	
	#region SPECIFIC_METHODS
	public void ConfigureSingleEventDay(DateTime _day)
	{
		if (CheckEventAtDay(_day))
		{	
			GetComponent<Image>().color = SinglePlayerEventColor;
			EventText.gameObject.SetActive(true);
		}
		else
			GetComponent<Image>().enabled = false;
	}

	public void ConfigureEventOfferDay(DateTime _day)
	{
		// The label is set first, and CheckEventOfferAtDay appends tier tags to it, giving for
		// example "EventOffer - TIER1".
		EventText.text = "EventOffer";

		if (CheckEventOfferAtDay(_day))
		{	
			GetComponent<Image>().color = EventOfferColor;
			EventText.gameObject.SetActive(true);
		}
		else
		{
			EventText.gameObject.SetActive(false);
			GetComponent<Image>().enabled = false;	
		}
	}

	public void ConfigureSeasonEventDay(DateTime _day)
	{
		if (CheckSeasonEventAtDay(_day))
		{	
			GetComponent<Image>().color = SeasonEventColor;
		}
		else
			GetComponent<Image>().enabled = false;
	}

	#endregion
	
	#region COMMON_METHODS

	public bool CheckEventAtDay(DateTime _day) 
	{	
		bool value = false;
		
		string debugString = string.Empty;
		bool hasSPEevent = false;

		// The list is refreshed from the manager when one exists; otherwise the current contents
		// of events are used.
		if (SinglePlayerEventsManager.Instance != null)
			events = SinglePlayerEventsManager.Instance.GetAllServerEvents();

		foreach (SerializableSinglePlayerEvent _event in events)
		{	
			
			// Inclusive on both ends: an event running from the 3rd to the 5th matches the 3rd,
			// 4th and 5th at any time of day.
			if (_day.Date >= _event.StartDateTime.Date && _day.Date <= _event.EndDateTime.Date)
			{
				SelectedSinglePlayerEvents.Add(_event);
				value = true;
				// Each further event on the same day appends an error note after "SPE".
				if (hasSPEevent)
					debugString += "[ERROR] Events in the same day";
				else
				{
					debugString += "SPE";  
					hasSPEevent = true;
				}
			}
		}
		// The label is overwritten here, whereas the offer check appends to it.
		EventText.text = debugString;

		return value; 
	}

	public bool CheckEventOfferAtDay(DateTime _day) 
	{	
		bool value = false, hasTier1 = false, hasTier2 = false, hasTier3 = false;
		string debugString = string.Empty;

		eventsOffer = ShopOffersManager.Instance.m_totalOffers;
		
		foreach (OnlineOfferDefinition _eventOffer in eventsOffer)
		{	
			
			if (_day.Date >= _eventOffer.StartDateTime.Date && _day.Date <= _eventOffer.EndDateTime.Date)
			{
				SelectedEventsOffers.Add(_eventOffer);
				value = true;
				// Each tier is tracked on its own, and a repeat of the same tier on one day gets
				// an error tag; two Tier2 offers give " - TIER2 - [ERROR]TIER2".
				if (_eventOffer.tier == OnlineOfferDefinition.TierCategory.Tier1)
				{
					if (!hasTier1)
						debugString += " - TIER1";
					else
						debugString += " - [ERROR]TIER1";	
					
					hasTier1 = true;
				}

				if (_eventOffer.tier == OnlineOfferDefinition.TierCategory.Tier2)
				{
					if (!hasTier2)
					{
						debugString += " - TIER2";
						hasTier2 = true;
					}
					else
					{
						debugString += " - [ERROR]TIER2";
					}
				}

				if (_eventOffer.tier == OnlineOfferDefinition.TierCategory.Tier3)
				{
					if (!hasTier3)
					{
						debugString += " - TIER3";
						hasTier3 = true;
					}
					else
					{
						debugString += " - [ERROR]TIER3";
					}
				}  
			}
		}
		EventText.text += debugString;
		return value; 
	}

	public bool CheckSeasonEventAtDay(DateTime _day) 
	{	
		bool value = false;
		

		return value; 
	}

	public void OpenEventInfo()
	{
		// When nothing is subscribed, the press does nothing.
		if (OnEventPressed != null)
		{
			OnEventPressed.Invoke(SelectedSinglePlayerEvents);
		}
	}

	public void OpenEventOfferInfo()
	{
		if (OnEventOfferPressed != null)
		{
			OnEventOfferPressed.Invoke(SelectedEventsOffers);
		}
	}
	
	#endregion
}
