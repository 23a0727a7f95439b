/*
 * Holds one model for a capture point owner: its target object, a can-be-attacked object and the
 * mesh renderer to colour. It also keeps materials for the attackable state and the owned state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCapturePointVisualModel
{
    public GameObject canBeAttacked;
    public CapturePointOwner owner;
    public GameObject targetObject;
}

public partial class ClanWarsCapturePointVisualModel
{
    public Material canBeAttackedMaterial;
    public Material isMineMaterial;
}

public partial class ClanWarsCapturePointVisualModel
{
    public MeshRenderer coloredMeshRenderer;
}
