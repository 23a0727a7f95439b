/*
 * Sends an OnlineMessage to players through server-side custom events. SendOnlineMessage checks
 * the connection and routes by messageTarget to a delivery method. Broadcast and direct delivery
 * serialize the whole message to text with GFFSerializator and pass a delay in seconds, computed
 * from deliveryDate when the message is scheduled. Each delivery method checks onlineActivated and
 * GS.Available again, so it can also be called directly. Each reports through the same
 * LogEventResponse callback, using logEventErrorResponse when nothing is sent.
 */
using System;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.RT;
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using Newtonsoft.Json;

public partial class GameSparksManager : MonoBehaviour {
    //ONLINE MESSAGES - Server Script
    public void SendOnlineMessage(OnlineMessage _message ,Action<LogEventResponse> _onComplete)
    {
        if (onlineActivated && GS.Available)
        {
            // A target value outside the four handled cases falls to the default branch and
            // reports logEventErrorResponse.
            switch (_message.messageTarget)
            {
                case OnlineMessageTarget.TARGET_BROADCAST:
                    DeliverBroadcastOnlineMessage(_message, _onComplete);
                    break;
                case OnlineMessageTarget.TARGET_GROUP:
                    DeliverGroupOnlineMessage(_message, _onComplete);
                    break;
                case OnlineMessageTarget.TARGET_INDIVIDUAL:
                    DeliverDirectMessage(_message, _onComplete);
                    break;
                case OnlineMessageTarget.TARGET_CUSTOM:
                    DeliverBroadcastToCustomQuery(_message, _onComplete);
                    break;
                default:
                    if (_onComplete != null)
                    {
                        _onComplete.Invoke(logEventErrorResponse);
                    }
                    break;
            }
        }
        else
        {
            if (_onComplete != null)
            {
                _onComplete.Invoke(logEventErrorResponse);
            }
        }
    }

    public void DeliverBroadcastOnlineMessage(OnlineMessage _message, Action<LogEventResponse> _onComplete)
    {
        if (onlineActivated && GS.Available)
        {
            // The message travels as one serialized string in messageText.
            string messageText = GFFSerializator<OnlineMessage>.Serialize(_message);
            long delay = 0;
            if (_message.isScheduled)
            {
                // The delay is the seconds from now until delivery, both taken in UTC and
                // truncated toward zero: a deliveryDate 90.6 s ahead gives 90, and a date already
                // past gives a negative value. Unscheduled messages keep 0.
                delay = (long)(_message.deliveryDate.ToUniversalTime() - DateTime.UtcNow).TotalSeconds;                
            }
            new LogEventRequest_BROADCAST_MESSAGE()
                .Set_messageText(messageText)
                .Set_delaySeconds(delay)
                .Send((response) =>
                {
                    // Unlike SendOnlineMessage, these delivery methods invoke _onComplete without
                    // a null check, so callers must pass a callback.
                    _onComplete.Invoke(response);
                });            
        }
        else
        {
            _onComplete.Invoke(logEventErrorResponse);
        }
    }

    public void DeliverGroupOnlineMessage(OnlineMessage _message, Action<LogEventResponse> _onComplete)
    {
        _onComplete.Invoke(logEventErrorResponse);
    }

    public void DeliverDirectMessage(OnlineMessage _message, Action<LogEventResponse> _onComplete)
    {        
        if (onlineActivated && GS.Available)
        {

            string messageText = GFFSerializator<OnlineMessage>.Serialize(_message);
            long delay = 0;
            if (_message.isScheduled)
            {
                delay = (long)(_message.deliveryDate.ToUniversalTime() - DateTime.UtcNow).TotalSeconds;
            }
            // Direct delivery also passes the message's targetPlayerIds; the delay is computed as
            // in the broadcast path.
            new LogEventRequest_DELIVER_DIRECT_MESSAGE()
                .Set_messageText(messageText)
                .Set_playerIDs(_message.targetPlayerIds)
                .Set_delaySeconds(delay)
                .Send((response) =>
                {
                    _onComplete.Invoke(response);
                });
        }
        else
        {
            _onComplete.Invoke(logEventErrorResponse);
        }
    }

    public void DeliverBroadcastToCustomQuery(OnlineMessage _message, Action<LogEventResponse> _onComplete)
    {
        
    }
}
