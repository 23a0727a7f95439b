/*
 * Adds two CSV settings, an integer start index and the keysAreRows flag, to FileBundle's
 * serializable fields; nothing here reads them.
 */
using UnityEngine;
using AssetBundles;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using System.Runtime.CompilerServices;

[System.Serializable]
public class CSVBundle : FileBundle {
    public int startIndexCSV;
    public bool keysAreRows;

    //
    // ─── CONSTRUCTOR ────────────────────────────────────────────────────────────────
    //
    [MethodImpl(MethodImplOptions.NoInlining)]
    public CSVBundle() { }
}
