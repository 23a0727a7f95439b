/*
 * Holds an orb request's data, its message id, and first-refresh and own-request flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIOrbRequest
{
    public bool firstRefresh;
    public bool isYourRequest;
    public string messageId;
    public OrbRequest requestData;
}
