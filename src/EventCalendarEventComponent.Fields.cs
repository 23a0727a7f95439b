/*
 * Declares the fields of the MonoBehaviour EventCalendarEventComponent: a label, three colors and
 * private lists of single-player events and offers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class EventCalendarEventComponent : MonoBehaviour
{
	public Text EventText;
	/// <summary>
	/// Green, yellow and cyan are only initial values, and values serialized on the component
	/// replace them.
	/// </summary>
	public Color SinglePlayerEventColor = Color.green;
	public Color EventOfferColor = Color.yellow;
	public Color SeasonEventColor = Color.cyan;

	/// <summary>
	/// These lists are private and start empty, not null.
	/// </summary>
	List<SerializableSinglePlayerEvent> events = new List<SerializableSinglePlayerEvent>();
	List<OnlineOfferDefinition> eventsOffer = new List<OnlineOfferDefinition>();

	// What this day holds, handed on when the day is pressed.
	List<SerializableSinglePlayerEvent> SelectedSinglePlayerEvents = new List<SerializableSinglePlayerEvent>();
	List<OnlineOfferDefinition> SelectedEventsOffers = new List<OnlineOfferDefinition>();
}
