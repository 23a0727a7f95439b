/*
 * Holds an error object, a not-selectable object and the owning window of a forge item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeItemBase
{
    public GameObject forgeError;
    public GameObject notSelectable;
    public GFFForgeItemBaseWindow window;
}
