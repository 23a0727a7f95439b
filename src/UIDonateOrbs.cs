/*
 * Runs a clan chat panel where the player moves orbs from their own stock into donation slots and
 * sends them to another player's orb request. Initialize resets the counters, asks the online
 * manager how many orbs this player already gave to the request, and wires the orb and slot
 * templates to the add and remove handlers. Each add or remove moves one orb between OrbManager
 * stock and a slot and adjusts currentDonation. RefreshOrbsWithDonationLimit then enables only the
 * orb sizes that still fit under maxDonations, and Update tightens that cap every frame once the
 * earlier-donation count arrives.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Messages;

public partial class UIDonateOrbs : MonoBehaviour, IRefreshContent
{
	/// <summary>
	/// Runs every frame and does nothing until the async count of earlier donations has arrived. If
	/// the request's remaining amount still exceeds the cap, the panel is only redrawn. Otherwise
	/// the cap shrinks to the remaining amount plus what this player already gave: requested 20,
	/// donated 15 and donatedSoFar 2 give 7, so a cap of 10 drops to 7. A cap of zero skips the
	/// redraw.
	/// </summary>
	public void Update()
	{
		if (uiOrbRequest == null) return;

		int totalDonated = uiOrbRequest.RequestData.totalDonated;
		int totalRequested = uiOrbRequest.RequestData.totalRequested;
		if (donatedSoFarIsSet)
		{
			if ((totalRequested - totalDonated) > maxDonations)
			{
				RefreshOrbsWithDonationLimit();
			}
			else
			{
				int tentativeMaxDonation = totalRequested - totalDonated + donatedSoFar;
				if (tentativeMaxDonation < maxDonations)
				{
					maxDonations = tentativeMaxDonation;
				}
				if (maxDonations != 0)
				{
					RefreshOrbsWithDonationLimit();
				}
			}
		}
	}

	public void Initialize(object payload)
	{
		// A payload of any other type throws an InvalidCastException here.
		uiOrbRequest = (UIOrbRequest)payload;
		// Reopening for the same message leaves the panel as it is. A different message first
		// hands the slotted orbs back to the player, and then the state below is reset.
		if (isOpen)
		{
			if (currentOrbsDonationId == uiOrbRequest.MessageId)
				return;
			else
				CleanDonationsAndAddOrbsToTheUser(true);
		}
		currentOrbsDonationId = uiOrbRequest.MessageId;
		isOpen = true;
		this.gameObject.SetActive(true);

		maxDonations = OrbRequest.GetCalculatedMaxDonation();

		// Cleared so that Update ignores the new request until the callback below reports the
		// player's earlier donations. If that call fails, the flag stays unset and the cap is
		// never tightened.
		donatedSoFarIsSet = false;
		donatedSoFar = 0;
		currentDonation = 0;

		if (uiOrbRequest != null && uiOrbRequest.RequestData != null && Clan.Current!=null)
		{
			GFFOnlineManager.Instance.GetMyOrbDonations(Clan.Current.teamId, uiOrbRequest.RequestData.playerId, (orbsDonated, success) =>
			{
				if (success)
				{
					donatedSoFar = orbsDonated;
					donatedSoFarIsSet = true;
				}
			});
		}

		// Removing the handler before adding it keeps each template at a single handler, because
		// Initialize can run many times while the panel stays enabled.
		for (int i = 0; i < orbsTemplate.Count; i++)
		{
			orbsTemplate[i].OnAddedOrbs -= new ClanChatOrbsTemplate.OnAddedOrbsToDonate(this.OnAddOrbsClicked);
			orbsTemplate[i].OnAddedOrbs += new ClanChatOrbsTemplate.OnAddedOrbsToDonate(this.OnAddOrbsClicked);
			orbsTemplate[i].Initialize(orbsTemplate[i].type, orbsTemplate[i].size);
		}

		for (int i = 0; i < donationTemplate.Count; i++)
		{
			donationTemplate[i].OnRemoveOrbs -= new ClanChatOrbsTemplate.OnRemoveOrbsToDonate(this.OnRemoveOrbsClicked);
			donationTemplate[i].OnRemoveOrbs += new ClanChatOrbsTemplate.OnRemoveOrbsToDonate(this.OnRemoveOrbsClicked);
			donationTemplate[i].Initialize(donationTemplate[i].type, donationTemplate[i].size);

		}

		RefreshOrbsWithDonationLimit();
	}

	/// <summary>
	/// SetActive(true) in Initialize triggers this method, and SetActive(false) in Close triggers
	/// OnDisable, so the button handlers exist only while the panel is shown.
	/// </summary>
	public void OnEnable()
	{
		donateButton.OnClickEvent += OnDonateButtonClicked;
		closeButton.OnClickEvent += OnCloseButtonClicked;
	}

	public void OnDisable()
	{
		// The template handlers dropped here are added again by the next Initialize.
		for (int i = 0; i < orbsTemplate.Count; i++)
		{
			orbsTemplate[i].OnAddedOrbs -= new ClanChatOrbsTemplate.OnAddedOrbsToDonate(this.OnAddOrbsClicked);
		}

		for (int i = 0; i < donationTemplate.Count; i++)
		{
			donationTemplate[i].OnRemoveOrbs -= new ClanChatOrbsTemplate.OnRemoveOrbsToDonate(this.OnRemoveOrbsClicked);
		}

		donateButton.OnClickEvent -= OnDonateButtonClicked;
		closeButton.OnClickEvent -= OnCloseButtonClicked;
	}

	/// <summary>
	/// Returns the last entry matching both colour and size, or null when no entry matches.
	/// </summary>
	private ClanChatOrbsTemplate SearchInTableTheDonation(List<ClanChatOrbsTemplate> _list, OrbManager.OrbColor _type, OrbManager.OrbSize _size)
	{
		ClanChatOrbsTemplate _template = null;

		for (int i = 0; i < _list.Count; i++)
		{
			if (_list[i].type == _type && _list[i].size == _size)
			{
				_template = _list[i];
			}
		}

		return _template;
	}

	/// <summary>
	/// Example: with a cap of 10, donatedSoFar 4 and currentDonation 3, three orbs are left. Small
	/// (1) and medium (3) stay active, big (5) is deactivated, and the text reads 7/10.
	/// </summary>
	public void RefreshOrbsWithDonationLimit()
	{
		int availableNumberToDonate = maxDonations - donatedSoFar - currentDonation;

		orbsDonatedText.text = string.Format("{0}/{1}", (donatedSoFar + currentDonation).ToString(), maxDonations.ToString());

		for (int i = 0; i < orbsTemplate.Count; i++)
		{
			int requiredOrbs = 0;
			switch (orbsTemplate[i].size)
			{
				case OrbManager.OrbSize.SMALL:
					requiredOrbs = 1;
					break;
				case OrbManager.OrbSize.MEDIUM:
					requiredOrbs = 3;
					break;
				case OrbManager.OrbSize.BIG:
					requiredOrbs = 5;
					break;
			}

			// Sizes outside the three cases cost zero, so they always stay active.
			if (requiredOrbs > availableNumberToDonate)
			{
				orbsTemplate[i].DeActivate(false, true);
			}
			else
			{
				orbsTemplate[i].Activate();
			}

		}

		// Reaching the cap exactly still allows donating; only going past it disables the button.
		if ((donatedSoFar + currentDonation) > maxDonations)
		{
			donateButton.interactable = false;
		}
		else
		{
			donateButton.interactable = true;
		}
	}

	/// <summary>
	/// Makes a single forward pass. A full slot directly after an empty one is copied into it and
	/// then expired, which moves filled slots up past gaps.
	/// </summary>
	private void RefreshDonationListWithEmptySlots()
	{
		// put not full slots to the bottom of the list
		for (int i = 1; i < donationTemplate.Count; i++)
		{
			if ((donationTemplate[i - 1].isFull == false) && (donationTemplate[i].isFull == true))
			{
				donationTemplate[i - 1].type = donationTemplate[i].type;
				donationTemplate[i - 1].size = donationTemplate[i].size;
				donationTemplate[i - 1].quantity = donationTemplate[i].quantity;

				donationTemplate[i - 1].Initialize(donationTemplate[i - 1].type, donationTemplate[i - 1].size);

				donationTemplate[i].Expired();
			}
		}
	}

	private void OnAddOrbsClicked(OrbManager.OrbColor _type, OrbManager.OrbSize _size)
	{
		if (!donationTemplate.Exists(t => t.isFull == false || (t.type == _type && t.size == _size)))
			return;

		// Each orb is worth 1, 3 or 5 by size, the same table that RefreshOrbsWithDonationLimit
		// and the donate handler use.
		int requiredOrbs = 0;

		switch (_size)
		{
			case OrbManager.OrbSize.SMALL:
				requiredOrbs = 1;
				break;
			case OrbManager.OrbSize.MEDIUM:
				requiredOrbs = 3;
				break;
			case OrbManager.OrbSize.BIG:
				requiredOrbs = 5;
				break;
		}

		switch (_type)
		{
			case OrbManager.OrbColor.BLUE:
				blueOrbsDonated += requiredOrbs;
				break;
			case OrbManager.OrbColor.ORANGE:
				orangeOrbsDonated += requiredOrbs;
				break;
			case OrbManager.OrbColor.GREEN:
				greenOrbsDonated += requiredOrbs;
				break;
			case OrbManager.OrbColor.PINK:
				pinkOrbsDonated += requiredOrbs;
				break;
		}
		// currentDonation counts orb value while slot quantity counts orbs. For example, two
		// medium orbs add 6 here but 2 to the slot.
		currentDonation += requiredOrbs;

		
		// The orb leaves the player's stock at once. It comes back through AddOrbs on removal or
		// when the panel closes with _addOrbs true.
		SubstractOrbs(_type, _size);


		ClanChatOrbsTemplate orbTemplate = SearchInTableTheDonation(orbsTemplate, _type, _size);
		if (orbTemplate != null)
		{
			// Redraws the matching orb template after the stock change.
			orbTemplate.Initialize(_type, _size);
		}

		ClanChatOrbsTemplate donation = SearchInTableTheDonation(donationTemplate, _type, _size);

		// A full slot of the same colour and size is stacked first; otherwise the first empty slot
		// is used. When every slot is taken by other kinds, the method returned earlier without
		// changing stock or counters.
		if (donation != null && donation.isFull)
		{
			donation.quantity += 1;
			donation.Initialize(_type, _size);
		}
		else
		{
			for (int i = 0; i < donationTemplate.Count; i++)
			{
				if (donationTemplate[i].isFull == false)
				{
					donationTemplate[i].quantity += 1;
					donationTemplate[i].Initialize(_type, _size);


					break;
				}
			}
		}

		RefreshOrbsWithDonationLimit();
	}

	/// <summary>
	/// Undoes one add: the value leaves currentDonation, one orb returns to stock, and the slot and
	/// orb template counts each move by one. Both searches below must find a match, because their
	/// results are used without a null check.
	/// </summary>
	private void OnRemoveOrbsClicked(OrbManager.OrbColor _type, OrbManager.OrbSize _size)
	{
		int requiredOrbs = 0;

		switch (_size)
		{
			case OrbManager.OrbSize.SMALL:
				requiredOrbs = 1;
				break;
			case OrbManager.OrbSize.MEDIUM:
				requiredOrbs = 3;
				break;
			case OrbManager.OrbSize.BIG:
				requiredOrbs = 5;
				break;
		}

		switch (_type)
		{
			case OrbManager.OrbColor.BLUE:
				blueOrbsDonated += requiredOrbs;
				break;
			case OrbManager.OrbColor.ORANGE:
				orangeOrbsDonated += requiredOrbs;
				break;
			case OrbManager.OrbColor.GREEN:
				greenOrbsDonated += requiredOrbs;
				break;
			case OrbManager.OrbColor.PINK:
				pinkOrbsDonated += requiredOrbs;
				break;
		}
		
		currentDonation -= requiredOrbs;
		AddOrbs(_type, _size);

		ClanChatOrbsTemplate donation = SearchInTableTheDonation(donationTemplate, _type, _size);
		donation.quantity -= 1;
		donation.Initialize(_type, _size);

		ClanChatOrbsTemplate orbTemplate = SearchInTableTheDonation(orbsTemplate, _type, _size);
		orbTemplate.quantity += 1;
		orbTemplate.Initialize(_type, _size);

		RefreshOrbsWithDonationLimit();
		// Runs after the slot count drops, so that any slot left empty can be moved below the full
		// ones.
		RefreshDonationListWithEmptySlots();

	}


	private void AddOrbs(OrbManager.OrbColor _type, OrbManager.OrbSize _size)
	{
		OrbCollection newOrbs = new OrbCollection(_type, _size, 1);
		OrbManager.Instance.Add(newOrbs);
	}

	private void SubstractOrbs(OrbManager.OrbColor _type, OrbManager.OrbSize _size)
	{
		// Substract takes an array, so the single one-orb collection is wrapped in one.
		OrbCollection[] newOrbs = new OrbCollection[1];
		OrbCollection orb = new OrbCollection(_type, _size, 1);
		newOrbs[0] = orb;

		OrbManager.Instance.Substract(newOrbs);
	}

	/// <summary>
	/// Only full slots are touched. When _addOrbs is true, each slot returns its quantity one orb
	/// at a time; then it is reset to NONE and marked empty. The slots are not re-initialized here.
	/// </summary>
	private void CleanDonationsAndAddOrbsToTheUser(bool _addOrbs)
	{
		//clean donations slots and remove orbs from the panel
		for (int j = 0; j < donationTemplate.Count; j++)
		{
			if (donationTemplate[j].isFull == true)
			{
				if (_addOrbs == true)
				{
					//return the orbs to the user
					for (int i = 0; i < donationTemplate[j].quantity; i++)
					{
						AddOrbs(donationTemplate[j].type, donationTemplate[j].size);
					}
				}

				donationTemplate[j].quantity = 0;
				donationTemplate[j].type = OrbManager.OrbColor.NONE;
				donationTemplate[j].size = OrbManager.OrbSize.NONE;
				donationTemplate[j].isFull = false;
			}
		}
	}

	private void OnCloseButtonClicked(GameObject _source)
	{
		Close(true);
	}

	/// <summary>
	/// Called with _addOrbs false after a successful donation, because those orbs have left for the
	/// clan. Called with true from the close button, so the slotted orbs go back. Deactivating the
	/// object also runs OnDisable.
	/// </summary>
	public void Close(bool _addOrbs)
	{
		isOpen = false;
		CleanDonationsAndAddOrbsToTheUser(_addOrbs);
		currentDonation = 0;

		this.gameObject.SetActive(false);

	}

	/// <summary>
	/// Sends one DonateOrbs request per full slot, with a value of quantity times the size cost
	/// (two big orbs send 10) and maxDonations as the limit. A successful callback closes the panel
	/// without returning orbs and saves the game.
	/// </summary>
	private void OnDonateButtonClicked(GameObject _source)
	{
		for (int i = 0; i < donationTemplate.Count; i++)
		{

			if (donationTemplate[i].isFull == false)
				continue;

			{
				int orbsDonated = 0;
				switch (donationTemplate[i].size)
				{
					case OrbManager.OrbSize.SMALL:
						orbsDonated = 1;
						break;
					case OrbManager.OrbSize.MEDIUM:
						orbsDonated = 3;
						break;
					case OrbManager.OrbSize.BIG:
						orbsDonated = 5;
						break;
				}

				orbsDonated = donationTemplate[i].quantity * orbsDonated;
				int availableNumberOfOrbs = maxDonations;

				GFFOnlineManager.Instance.DonateOrbs(Clan.Current.teamId, uiOrbRequest.RequestData.playerId, uiOrbRequest.RequestData.messageId, donationTemplate[i].type, orbsDonated, availableNumberOfOrbs,
					(successfullyDonated, success) =>
					{
						if (success)
						{
							Close(false);
							SaveGameManager.Instance.SaveGame();
						}
					});
				
				// Logged for each slot as soon as its request is sent, whether or not the request
				// later succeeds.
				EventTracker.Instance.DonateOrbs(donationTemplate[i].quantity, donationTemplate[i].type, donationTemplate[i].size);
			}
		}
	}

	/// <summary>
	/// Intentionally empty; it exists to satisfy IRefreshContent.
	/// </summary>
	public void RefreshContent(object payload) { }

	/// <summary>
	/// Disabling keeps the text's colour but drops its alpha to 0.15; enabling restores full alpha.
	/// </summary>
	private void EnableDonateButton(bool state)
	{
		donateButton.interactable = state;
		donateButtonText.color = new Color(donateButtonText.color.r, donateButtonText.color.g, donateButtonText.color.b, state ? 1.0f : 0.15f);
	}
}
