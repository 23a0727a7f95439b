/*
 * Holds one chat message's texts, background and name objects, its estimated height and received
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ChatSimpleMessage
{
    public GameObject bg;
    public int estimatedHeight;
    public Text message;
    /// <summary>
    /// A constant whose value is its own name.
    /// </summary>
    public const string MESSAGE_AGO_KEY = "MESSAGE_AGO_KEY";
    public GameObject nameGameObject;
    public Text playerName;
    public DateTime receivedTime;
    public Text timer;
}
