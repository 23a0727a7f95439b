/*
 * Abstract component base that adds one float marked Inspect, inherited by the derived example
 * classes.
 */
using UnityEngine;

namespace AdvancedInspector
{
    [AdvancedInspector(true, true)]
    public abstract class AIExample_BaseClass : ComponentMonoBehaviour
    {
        #region Public Fields
        [Inspect]
        public float myFloat = 0.0f;
        #endregion
    }
}
