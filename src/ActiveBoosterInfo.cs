/*
 * Unity component whose public Init method receives an ActiveBoosterData for the object it is
 * attached to.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveBoosterInfo : MonoBehaviour
{
    #region Public Methods


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Init(ActiveBoosterData booster)
    {
        
    }

    #endregion

}
