/*
 * Holds a designer-filled list of multipliers; GetMultiplicator clamps the index into range, so
 * index 7 on a 3-entry table returns the last entry.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[CreateAssetMenu(menuName = "Table/StackTable", fileName = "StackTable")]
public class StackSkillMultiplicatorTable : ScriptableObject
{
    [SerializeField]
    private float[] multiplicatorStack;
    [MethodImpl(MethodImplOptions.NoInlining)]
    public float GetMultiplicator(int _index)
    {
        var index = Mathf.Clamp(_index, 0, multiplicatorStack.Length - 1);
        return multiplicatorStack[index];
    }
}
