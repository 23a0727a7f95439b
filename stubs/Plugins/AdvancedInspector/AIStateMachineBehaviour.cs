// Stand-in for Advanced Inspector: AIStateMachineBehaviour, the base that lets the inspector draw an animator state's script.
using UnityEngine;

namespace AdvancedInspector
{
    public abstract class AIStateMachineBehaviour : StateMachineBehaviour
    {
    }
}
