/*
 * Holds the SinglePlayerEventLives templates for this module.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventLivesModule
{
    public SinglePlayerEventLives[] m_templates;
}
