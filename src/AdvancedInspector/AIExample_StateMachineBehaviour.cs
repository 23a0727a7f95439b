/*
 * State machine behaviour example holding one private float that Unity serializes through
 * SerializeField.
 */
using UnityEngine;

namespace AdvancedInspector
{
    public class AIExample_StateMachineBehaviour : AIStateMachineBehaviour
    {
        [SerializeField]
        private float value;
    }
}
