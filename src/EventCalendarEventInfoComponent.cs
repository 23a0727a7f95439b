/*
 * Fills an info panel for a chosen single-player event or shop offer and stores its ID. The
 * complete button is shown only for single-player events whose date range includes the current UTC
 * day, and is always hidden for offers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.EventSystems;

public partial class EventCalendarEventInfoComponent : MonoBehaviour 
{
	public Text EventTitle;
	public Button CompleteEventButton;

	string CachedEventID;
	SerializableSinglePlayerEvent CachedEvent;
	string CachedOfferID;

	public static T[] GetAtPath<T>(string _path)
	{
        var al = new ArrayList();
		T[] result = new T[al.Count];
		return result;
	}

#region COMMON_METHODS

	public void ConfigureEventInfo(SerializableSinglePlayerEvent _event)
	{
		CachedEventID = _event.id;
		CachedEvent = _event;

		CompleteEventButton.gameObject.SetActive(CheckIfEventOnDate(_event));

		// The fixed path prefix is removed from the image URL, so the title shows only the
		// remaining poster name.
		string customEventID = _event.imgUrl.Replace("gladiators-heroes/EventPosters/", string.Empty);  

		EventTitle.text = "SinglePlayerEvent " + _event.id + "\n" + customEventID;
	}

	public void ConfigureEventOfferInfo(OnlineOfferDefinition _offer)
	{
		CachedOfferID = _offer.id;


		EventTitle.text = "Offer " + _offer.tier + " " + _offer.id;

		// Offers never offer the complete action.
		CompleteEventButton.gameObject.SetActive(false);
	}

	private bool CheckIfEventOnDate(SerializableSinglePlayerEvent _event)
	{	

		bool value = false;

		// Today's UTC date is compared with the event's start and end dates, including both ends.
		if (DateTime.UtcNow.Date >= _event.StartDateTime.Date && DateTime.UtcNow.Date <= _event.EndDateTime.Date)
			value = true;

		else
			return false;

		return value;
	}

	public void JoinAndCompleteEvent()
	{
		
	}


	public void FindSOInProyect()
	{	
	}
#endregion
}
