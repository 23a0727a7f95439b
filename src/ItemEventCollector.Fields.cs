/*
 * Keeps one IItemEventListener in m_item, with the m_hasItem flag beside it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ItemEventCollector
{
    private bool m_hasItem;
    private IItemEventListener m_item;
}
