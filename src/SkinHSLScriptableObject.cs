/*
 * Declares another ScriptableObject asset type whose public constructor takes no arguments and
 * does nothing.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class SkinHSLScriptableObject : ScriptableObject
{
  [MethodImpl(MethodImplOptions.NoInlining)]
  public SkinHSLScriptableObject()
  {
  }
}
