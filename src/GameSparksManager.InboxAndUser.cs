/*
 * Wraps backend requests for the player's inbox, account linking, server-stored timestamps and
 * maintenance status. Each public method sends one request and reports through a caller-supplied
 * callback run from the response handler, so results arrive after the method has returned.
 * GetAllMessages turns the "ReadInbox" script result into typed items: OnlineMessage objects,
 * OrbDonation objects, or dictionaries of admin resource changes. Each item is cast to T, so an
 * item of another type becomes null and is dropped. The timestamp methods read server values as
 * milliseconds since the Unix epoch in UTC, and none of the methods here read shared fields.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.RT;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using DG.Tweening;

public partial class GameSparksManager : MonoBehaviour
{

#region Messages & Inbox
  /// <summary>
  /// The callback receives the filtered list and a success flag; only items whose runtime type
  /// matches T survive the `as T` casts below.
  /// </summary>
  public void GetAllMessages<T>(Action<List<T>, bool> callback) where T : class
  {
    List<T> toRet = null;
    try
    {
      // When the player is not authenticated or the service is unavailable, no request is sent and
      // the callback gets a null list with false.
      if (!GS.Authenticated || GS.Available == false)
      {
        callback(toRet, false);
        return;
      }

      new LogEventRequest().SetEventKey("ReadInbox").Send((response) =>
      {
        List<T> messages = new List<T>();
        if (!response.HasErrors)
        {
          GSData data = response.ScriptData;
          // A missing ScriptData or "result" list counts as success and yields an empty list, not
          // null.
          if (data == null)
          {
            if (callback != null)
              callback(messages, true);
            return;
          }
          List<GSData> msgList = data.GetGSDataList("result");
          if (msgList == null)
          {
            if (callback != null)
              callback(messages, true);
            return;
          }

          // Tracks whether a recovery-data message has already been kept. After the first, later
          // recovery messages are kept only if consumed. Example: three recovery messages arriving
          // unconsumed, unconsumed, consumed keep the first and third.
          bool foundIronDonation = false;

          foreach (GSData gsData in msgList)
          {
            // A null entry, or one lacking "_id" or "form", is skipped and the loop moves on.
            if (gsData == null) continue;

            GSData insideData = gsData.GetGSData("_id");
            if (insideData == null) continue;
            string id = insideData.GetString("$oid");

            string gameSparksType = gsData.GetString("type");

            // Missing "seen" and "consumed" flags both default to false.
            bool? seen = gsData.GetBoolean("seen");
            bool seenRetVal = false;
            if (seen.HasValue)
            {
              seenRetVal = seen.Value;
            }

            bool? consumed = gsData.GetBoolean("consumed");

            bool consumedRetVal = consumed.HasValue && consumed.Value;


            T toAdd = null;

            GSData form = gsData.GetGSData("form");
            if (form == null) continue;

            string extra = form.GetString("extra");
            try
            {
              switch (gameSparksType)
              {
                case "OnlineMessage":
                  // The "extra" string holds the serialized message; the envelope's id, consumed
                  // and seen values then overwrite those fields.
                  OnlineMessage message = GFFSerializator<OnlineMessage>.Deserialize(extra);
                  message.id = id;
                  message.actionPerformed = consumedRetVal;
                  message.seen = seenRetVal;
                  toAdd = message as T;

                  if (message.messageType == OnlineMessageType.TYPE_RECOVERY_DATA)
                  {
                    if (foundIronDonation)
                    {
                      if (!message.actionPerformed)
                      {
                        toAdd = null;
                      }
                    }
                    else
                    {
                      foundIronDonation = true;
                    }
                  }

                  break;
                case "OrbDonation":
                  OrbDonation donation = new OrbDonation();
                  // Missing amount or timestamp fields become 0.
                  donation.amount = form.GetInt("orbsDonated") == null ? 0 : (int)form.GetInt("orbsDonated");
                  donation.timestamp = form.GetLong("timestamp") == null ? 0 : (long)form.GetLong("timestamp");
                  donation.id = id;

                  string orbColor = form.GetString("orbColor");
                  if (!string.IsNullOrEmpty(orbColor))
                  {
                    // The colour is uppercased before matching an enum name; an empty or unmatched
                    // colour leaves orbColor at its default.
                    orbColor = orbColor.ToUpper();
                    if (Enum.IsDefined(typeof(OrbManager.OrbColor), orbColor))
                    {
                      donation.orbColor = (OrbManager.OrbColor)Enum.Parse(typeof(OrbManager.OrbColor), orbColor);
                    }
                  }
                  // Consumed donations are dropped, whereas consumed OnlineMessages are kept with
                  // actionPerformed set.
                  if (!consumedRetVal)
                  {
                    toAdd = donation as T;
                  }
                  break;
                case "AdminChanges":
                  Dictionary<string, object> changesDict = new Dictionary<string, object>();
                  changesDict.Add("id", id);
                  // -1 marks a missing field, and only values of 0 or more are added, so an
                  // explicit negative is dropped as well. Example: a form with gems 5 and iron 0
                  // gives {"id", "gems": 5, "iron": 0}.
                  int gems = form.GetInt("gems") == null ? -1 : (int)form.GetInt("gems");
                  int fame = form.GetInt("fame") == null ? -1 : (int)form.GetInt("fame");
                  int wood = form.GetInt("wood") == null ? -1 : (int)form.GetInt("wood");
                  int gold = form.GetInt("gold") == null ? -1 : (int)form.GetInt("gold");
                  int stone = form.GetInt("stone") == null ? -1 : (int)form.GetInt("stone");
                  int iron = form.GetInt("iron") == null ? -1 : (int)form.GetInt("iron");
                  if (gems >= 0)
                    changesDict.Add("gems", gems);
                  if (fame >= 0)
                    changesDict.Add("fame", fame);
                  if (wood >= 0)
                    changesDict.Add("wood", wood);
                  if (gold >= 0)
                    changesDict.Add("gold", gold);
                  if (stone >= 0)
                    changesDict.Add("stone", stone);
                  if (iron >= 0)
                    changesDict.Add("iron", iron);
                  if (!consumedRetVal)
                  {
                    toAdd = changesDict as T;
                  }
                  break;
                default:
                  break;
              }
            }
            catch (Exception e)
            {
            }

            // Entries of an unknown type, ones that threw while parsing (the exception is
            // swallowed), consumed donations or admin changes, extra unconsumed recovery messages,
            // and items not of type T all reach here as null and are skipped.
            if (toAdd == null) continue;

            messages.Add(toAdd);
          }

          // This branch only runs when HasErrors is false, so the flag passed is true.
          if (callback != null)
            callback(messages, !response.HasErrors);
        }
        else
        {
          // A server error yields an empty list and false.
          if (callback != null)
            callback(messages, false);
        }
      });
    }
    catch (Exception e)
    {
      // An exception while building or sending the request yields a null list and false.
      callback(toRet, false);
    }
  }

  /// <summary>
  /// Forwards the raw response; a null callback is allowed.
  /// </summary>
  public void DismissMessage(string msgId, Action<DismissMessageResponse> _onComplete)
  {
    new DismissMessageRequest().SetMessageId(msgId).Send((response) =>
    {
      if (_onComplete != null)
      {
        _onComplete(response);
      }
    });
  }

  #endregion Messages & Inbox

  #region User

  public void FacebookConnect(string accessToken, Action<bool, AuthenticationResponse> callback)
  {
    try
    {
      // Force-link is set on and switch-if-possible off. The success flag mirrors HasErrors, and
      // the response is always passed for details.
      new FacebookConnectRequest().SetAccessToken(accessToken).SetForceLink(true).SetSwitchIfPossible(false).Send((response) =>
      {
        if (!response.HasErrors)
        {
          if (callback != null)
            callback(true, response);
        }
        else
        {
          if (callback != null)
            callback(false, response);
        }
      });
    }
    catch (Exception e)
    {
      // If an exception is thrown before any response, the callback gets false with a null
      // response.
      if (callback != null)
        callback(false, null);
    }
  }

  public void GetLastSeen(Action<DateTime, LogEventResponse> _onComplete)
  {
    // Starts as the default DateTime (zero ticks), which the callback receives on a server error.
    DateTime retVal = new DateTime();
    new LogEventRequest().SetEventKey("SM_GetLastSeen").Send((response) =>
    {
      if (!response.HasErrors)
      {
        // Missing "lastSeen" becomes 0, which is the epoch itself. Example: 86,400,000 gives one
        // day after the epoch.
        double timeInMilliSeconds = response.ScriptData.GetDouble("lastSeen") == null ? 0 : (double)response.ScriptData.GetDouble("lastSeen");
        retVal = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        retVal = retVal.AddMilliseconds(timeInMilliSeconds);
      }

      if (_onComplete != null)
      {
        _onComplete(retVal, response);
      }
    });
  }

  public void GetPlayerCreationDate(Action<DateTime, LogEventResponse> _onComplete)
  {
    DateTime dateTime = new DateTime();
    new LogEventRequest().SetEventKey("SM_GetCreationDate").Send((response) =>
    {
      if (!response.HasErrors)
      {
        // A missing "creationDate" becomes 0, which is the epoch.
        long? retrievedLong = response.ScriptData.GetLong("creationDate");
        long longTime = !retrievedLong.HasValue ? 0 : retrievedLong.Value;

        double timeInMilliSeconds = 0;
        // The long is formatted as text and parsed back to a double for AddMilliseconds.
        double.TryParse(longTime.ToString(), out timeInMilliSeconds);
        dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        dateTime = dateTime.AddMilliseconds(timeInMilliSeconds);
      }

      if (_onComplete != null)
      {
        _onComplete(dateTime, response);
      }
    });
  }

  public void UpdateLogoutTimestamp(Action<LogEventResponse> _onComplete)
  {
    try
    {
      // Sends the "SM_UpdateCooldown" event and forwards the response; an exception yields a null
      // response instead.
      new LogEventRequest().SetEventKey("SM_UpdateCooldown").Send((response) =>
      {
        if (_onComplete != null)
        {
          _onComplete(response);
        }
      });
    }
    catch (Exception e)
    {
      if (_onComplete != null)
      {
        _onComplete(null);
      }
    }
  }

  public void FixedUpdateFBituximab(Action<bool> callback)
  {
    new LogEventRequest().SetEventKey("SM_FixFBituximab").Send((response) =>
    {
      if (callback != null)
      {
        // True exactly when the response has no errors.
        callback(!response.HasErrors);
      }
    });
  }
  #endregion User

  #region Maintenance
  public void CheckIfMaintenanceMode(Action<bool, LogEventResponse> _OnComplete)
  {
    new LogEventRequest().SetEventKey("CheckForMaintenanceMode").Send((response) =>
    {
      // On error the callback reports false, i.e. not in maintenance.
      if (response.HasErrors)
      {
        if (_OnComplete != null)
        {
          _OnComplete(false, response);
        }
      }
      else
      {
        // A missing "maintenance" flag also reports false, so callers can tell it apart from an
        // explicit false only by inspecting the response.
        bool? maintenanceMode = response.ScriptData.GetBoolean("maintenance");
        if (maintenanceMode.HasValue)
        {
          if (_OnComplete != null)
          {
            _OnComplete(maintenanceMode.GetValueOrDefault(), response);
          }
        }
        else
        {
          if (_OnComplete != null)
          {
            _OnComplete(false, response);
          }
        }
      }
    });
  }
  #endregion Maintenance
}
