/*
 * Declares public fields for GameOfferWindowHighlightedItems: a current scroll and two alternative
 * scroll transforms, a gems prefab and label, a statue template, a minimum rarity and a garbage
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowHighlightedItems
{
    public Transform currentScroll;

    public GameObject gemsPrefab;

    public Text gemsQuantity;

    public int cont;

    public List<GameObject> garbage = new List<GameObject>();

    public GameOfferWindowHighlightedStatueCentralStatue statueTemplate;

    public Rarity minRarity;

    public Transform scroll2ItemsOrLess;

    public Transform scroll3ItemsOrMore;
}
