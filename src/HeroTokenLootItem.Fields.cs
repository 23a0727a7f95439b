/*
 * Token kind of a hero token loot item; ANY_TOKEN is the zero default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HeroTokenLootItem
{
    public enum type
    {
        ANY_TOKEN,
        MINOTAUR_TOKEN,
        XENA_TOKEN
    }

    public type tokenType;
}
