/*
 * Reads and refreshes parts of the current clan war that the manager holds: one capture point's
 * server details, the local team's orders, a war id and a token prize cap.
 * GetCapturePointDetailInfo writes the fetched arena into clanWarsData before it re-initializes
 * the capture point and calls UpdateGraph, so the graph recomputation reads the new values. The
 * order helpers work on MyTeam.orders, which SetupTeams assigns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public partial class ClanWarsManager
{
	public void GetCapturePointDetailInfo(int _index, Action<bool> _callback)
	{
		// With no arena at this index nothing happens and the callback is not invoked.
		ClanWarDetails.WarArenaData arenaData = clanWarsData.GetArenaData(_index);
		if (arenaData != null)
		{
			// Without a clan there is no team id to query, so the caller gets false at once.
			if (!Clan.HasClan)
			{
				if (_callback != null)
				{
					_callback(false);
				}
				return;
			}
			// The callback receives the server's success flag even when the data was null and
			// nothing was updated.
			GFFOnlineManager.Instance.ClanWarsGetArenaDetails(Clan.Current.teamId, _index, arenaData.lastEventSeen, (_data, _succes) => {
				if (_succes && _data != null)
				{
					if (ClanWarGraph == null)
					{
						// Looked up lazily because finishing or cancelling a war sets ClanWarGraph
						// to null.
						ClanWarGraph = SearchGraph("DEFAULT_GRAPH");
					}

					bool teamOneIsMilitar = Team1.teamId == MyTeam.teamId;
					int currentTier = clanWarsData.GetCurrentWarTier();
					int score = _data.score;
					DateTime lastStateChange = _data.lastStateChange;
					DateTime nextAttack = _data.nextAttack;
					List<ClanWarDetails.WarAttackerEntry> attackers = _data.attackers;
					// Must be stored before UpdateGraph, which reads every arena back from
					// clanWarsData.
					clanWarsData.serverDetails.extraData.arenas[_index] = _data;
					ClanWarsCapturePoint cp = ClanWarGraph.clanWarsCapturePoints[_index];
					cp.Initialize(ClanWarGraph, teamOneIsMilitar, currentTier, score, lastStateChange, nextAttack, attackers);
					cp.ForceRefresh();
					UpdateGraph(clanWarsData);
					
					if (OnCapturePointChanged != null)
					{
						OnCapturePointChanged(cp);
					}
				}

				if (_callback != null)
				{
					_callback(_succes);
				}
			});
		}
	}

	public bool HasOrdersInThisCapturePoint(int _index)
	{
		bool hasOrders = false;
		if (MyTeam != null)
		{
			if (MyTeam.orders != null)
			{
				for (int i = 0; i < MyTeam.orders.Count; i++)
				{
					// Stops at the first order aimed at this index; a null MyTeam or orders list
					// yields false.
					if (MyTeam.orders[i].targetIndex == _index)
					{
						hasOrders = true;
						break;
					}
				}
			}
		}
		else
		{
			hasOrders = false;
		}
		return hasOrders;
	}

	public void RemoveOrder(ClanWarDetails.WarOrder _order)
	{
		MyTeam.orders.Remove(_order);
	}

	public ClanWarDetails.WarOrder GetUserGivenOrder()
	{
		ClanWarDetails.WarOrder localPlayerOrder = null;
		
		// There is no break, so if several orders share the player id the last one wins; null when
		// none match.
		for(int i = 0; i < MyTeam.orders.Count; i++)
		{	
			if(MyTeam.orders[i].playerId == Clan.CurrentMember.id)
			{
				localPlayerOrder = MyTeam.orders[i];
			}	
		}

		return localPlayerOrder;
	}


	public string GetClanWarsId()
	{
		string clanWarId = string.Empty;
		if (ClanWarState != ClanWarState.None)
		{
			if (clanWarsData != null)
			{
				string ownerTeamId = clanWarsData.GetClanWarOwnerTeamId();
				string startDateString = clanWarsData.GetClanWarStartDateString();
				// Both parts must be non-empty, e.g. owner "A" and start "B" give "A_B"; otherwise
				// the result is empty, as it is with no data or state None.
				if(!string.IsNullOrEmpty(ownerTeamId) && !string.IsNullOrEmpty(startDateString))
				{
					clanWarId = string.Format("{0}_{1}", ownerTeamId, startDateString);
				}
			}
		}
		return clanWarId;
	}

	public int GetMaxWinningResources(ResourceTypes _type)
	{
		int maxResources = 0;
		int index = 0;
		// CANT_PLAY leaves index at 0.
		switch(GetCurrentClanTier())
		{
		case ClanTier.TIER1:
			index = 0;
			break;
		case ClanTier.TIER2:
			index = 1;
			break;
		case ClanTier.TIER3:
			index = 2;
			break;
		}
		
		if (GetClanWarData() != null)
		{
			// When war data exists, its war tier replaces the member-count tier as the row index.
			index = GetClanWarData().GetCurrentWarTier();
		}
		
		// Any other resource type returns 0.
		switch(_type)
		{
		case ResourceTypes.TOKEN_MULTIPLAYER_WOOD:
			maxResources = MAX_WINNNING_PRIZES[index][INDEX_FOR_BRONZE_TOKEN];
			break;
		case ResourceTypes.TOKEN_MULTIPLAYER_SILVER:
			maxResources = MAX_WINNNING_PRIZES[index][INDEX_FOR_SILVER_TOKEN];
			break;
		case ResourceTypes.TOKEN_MULTIPLAYER_GOLD:
			maxResources = MAX_WINNNING_PRIZES[index][INDEX_FOR_GOLD_TOKEN];
			break;
		}
		
		return maxResources;
	}
}
