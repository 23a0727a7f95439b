/*
 * Generic item manager base: CSV sources, item definitions keyed by string, and per-rarity colours
 * and sounds; every subclass must implement LoadCSVs.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract partial class ItemManager<T, E, F, G>
{
    public List<CSVDictionary> csvs;

    protected Dictionary<string, G> itemDefinitions;

    public Color[] colorsByRarity;

    public AudioClip[] soundsByRarity;

    public abstract void LoadCSVs();
}
