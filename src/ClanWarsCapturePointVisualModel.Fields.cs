using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWarsCapturePointVisualModel
{
    public GameObject canBeAttacked;
    public CapturePointOwner owner;
    public GameObject targetObject;
}

partial class ClanWarsCapturePointVisualModel
{
    public Material canBeAttackedMaterial;
    public Material isMineMaterial;
}

partial class ClanWarsCapturePointVisualModel
{
    public MeshRenderer coloredMeshRenderer;
}
