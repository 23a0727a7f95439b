/*
 * References for showing a request result: success and error objects with messages, an id label,
 * and separate delete success and failure objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferConfiguratorResponseWindow
{
    public RebornButton acceptButton;

    public Text deleteErrorMsg;

    public GameObject deleteFailed;

    public GameObject deleteSucces;

    public GameObject error;

    public Text errorMsg;

    public Text id;

    public GameObject succes;
}
