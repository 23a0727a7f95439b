/*
 * Scene references and values for editing one game offer: background and layout pickers, a
 * discount input with its number, three templates, and colours for valid, invalid and regular
 * states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferConfigurator
{
    public RebornButton backgroundButton;

    public GameObject bgGameObject;

    public Dropdown bgOffer;

    public string bgPath;

    /// <summary>
    /// Same layout type as the layout field each OfferConfiguratorTemplate holds.
    /// </summary>
    public GameOfferContent.GameOffersWindowLayout currentLayout;

    public InputField discount;

    public Image discountBg;

    public GameObject discountGameObject;

    public int discountValue;

    public Dropdown layout;

    public RebornButton layoutButton;

    public Color invalidColor;

    public GameOffer offer;

    public Color regularColor;

    public OfferConfiguratorSelectWindow selectWindow;

    public OfferConfiguratorTemplate template1;

    public OfferConfiguratorTemplate template2;

    public OfferConfiguratorTemplate template3;

    public Color validColor;
}
