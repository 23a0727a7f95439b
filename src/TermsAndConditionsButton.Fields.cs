/*
 * A button and a string field named TERMS_AND_CONDITIONS_ID. It is not const, so each instance can
 * set it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class TermsAndConditionsButton
{
    public RebornButton rebornButton;
    public string TERMS_AND_CONDITIONS_ID;
}
