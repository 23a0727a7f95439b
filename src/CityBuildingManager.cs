/*
 * Swaps materials on groups of renderers between a default set and a swap set, matched by material
 * name, and declares a serializable holder for one Transform. SetState(true) replaces each shared
 * material whose name equals one of up to three default materials with the paired swap material.
 * SetState(false) does the reverse by matching the swap names. Each slot is tested against the
 * first, second and third pair in that order, so the first name match wins. Working through
 * sharedMaterials avoids creating per-renderer material instances.
 */
using System;
using UnityEngine;

[Serializable]
public class CityMaterialSwapGroup {
    public Material defaultMaterial;
    public Material defaultMaterial2;
    public Material defaultMaterial3;
    public Material swapMaterial;
    public Material swapMaterial2;
    public Material swapMaterial3;
    public Renderer[] targets;

    /// <summary>
    /// Last value passed to SetState; it is only read inside SetState.
    /// </summary>
    private bool state;
    public void SetState(bool _state) {

        state = _state;
        // targets itself must not be null; null entries in it are skipped.
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i] != null)
            {
                // Matching is by name, so any material with the same name as a default counts, not
                // only the same asset.
                for (int j = 0; j < targets[i].sharedMaterials.Length; j++)
                {
                    if (state)
                    {
                        if (defaultMaterial != null && targets[i].sharedMaterials[j].name == defaultMaterial.name)
                        {
                            // The getter returns a copy of the array, so the changed array must be
                            // assigned back for the renderer to update.
                            Material[] _materials = targets[i].sharedMaterials;
                            _materials[j] = swapMaterial;
                            targets[i].sharedMaterials = _materials;
                        }
                        else if (defaultMaterial2 != null && targets[i].sharedMaterials[j].name == defaultMaterial2.name)
                        {
                            Material[] _materials = targets[i].sharedMaterials;
                            _materials[j] = swapMaterial2;
                            targets[i].sharedMaterials = _materials;
                        }
                        else if (defaultMaterial3 != null && targets[i].sharedMaterials[j].name == defaultMaterial3.name)
                        {
                            Material[] _materials = targets[i].sharedMaterials;
                            _materials[j] = swapMaterial3;
                            targets[i].sharedMaterials = _materials;
                        }
                    }
                    else
                    {
                        // Reverse direction: a slot whose material name matches a swap material
                        // gets the paired default material back.
                        if (swapMaterial != null && targets[i].sharedMaterials[j].name == swapMaterial.name)
                        {
                            Material[] _materials = targets[i].sharedMaterials;
                            _materials[j] = defaultMaterial;
                            targets[i].sharedMaterials = _materials;
                        }
                        else if (swapMaterial2 != null && targets[i].sharedMaterials[j].name == swapMaterial2.name)
                        {
                            Material[] _materials = targets[i].sharedMaterials;
                            _materials[j] = defaultMaterial2;
                            targets[i].sharedMaterials = _materials;
                        }
                        else if (swapMaterial3 != null && targets[i].sharedMaterials[j].name == swapMaterial3.name)
                        {
                            Material[] _materials = targets[i].sharedMaterials;
                            _materials[j] = defaultMaterial3;
                            targets[i].sharedMaterials = _materials;
                        }
                    }
                }
            }
        }
    }
}

/// <summary>
/// Serializable wrapper holding a single Transform reference.
/// </summary>
[Serializable]
public class SpecialsBuildingToBuildAutomactlyAtTheBeginning
{
    public Transform positioToBuild;

}
