/*
 * Gives the nested SerializableContent an ID and a two-value unlock state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterTypeUnlockSO
{
    public partial class SerializableContent
    {
        /// <summary>
        /// Read-only and returns visualPrefab, so two contents with the same visualPrefab have the
        /// same ID.
        /// </summary>
        public string ID { get { return visualPrefab; } }
        public State state;
        public enum State { UNLOCKED, NOT_UNLOCKED }
    }
}
