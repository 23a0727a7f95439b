/*
 * Holds one GameObject reference, m_check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventLives
{
    public GameObject m_check;
}
