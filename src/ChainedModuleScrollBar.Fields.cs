/*
 * Gives ChainedModuleScrollBar two Image references, arrow and blueBgprev.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ChainedModuleScrollBar
{
    public Image arrow;

    public Image blueBgprev;
}
