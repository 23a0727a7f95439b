/*
 * Connects the app to Firebase Cloud Messaging: Init hooks the message and token events and asks
 * for notification permission, and OnTokenReceived caches the token in a static field that
 * GetToken and every instance share.
 */
using System;
using Firebase.Messaging;
using UnityEngine;

[Serializable]
public class FireBaseMessage 
{
    private string m_topic;
    private static string m_token;

    public static string GetToken => m_token;

    public void Init()
    {
        // Automatic token registration at startup is turned off here.
        FirebaseMessaging.TokenRegistrationOnInitEnabled = false;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.RequestPermissionAsync();
    }
    void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        m_token = token.Token;
    }

    void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
    }
    
    /// <summary>
    /// If a token is already cached, the callback runs at once; otherwise it waits for the next
    /// TokenReceived event.
    /// </summary>
    public void Token(Action<string> onTokenReceived)
    {
        if (string.IsNullOrEmpty(m_token))
        {
            FirebaseMessaging.TokenReceived += (sender, token) => onTokenReceived(token.Token);
        }
        else
        {
            onTokenReceived(m_token);
        }
    }

}
